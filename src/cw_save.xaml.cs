/*
 * Lists the saved records and lets the user add, retitle, overwrite or delete them. All records
 * live in one string under the key "rbnr" in the application's isolated storage settings. Records
 * are separated by newlines; each holds a title, settings and a time, separated by tabs.
 * load_save_dat splits the string into dat_load, and build_dat makes one row per record with
 * controls named by line index. Each save method rebuilds the whole string from dat_load and
 * passes it to write_data. current_data must be set before a record is added or overwritten, since
 * it becomes the stored settings.
 */
using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace rbnr {
    
    
    public partial class cw_save : System.Windows.Controls.ChildWindow {
        
        public cw_save() {
            InitializeComponent();
        }
        
        /// <summary>
        /// Stores any edited row titles first, then closes the window.
        /// </summary>
        private void OKButton_Click(object sender, RoutedEventArgs e) {
            name_save();
            this.DialogResult = false;
        }
        
        private void CancelButton_Click(object sender, RoutedEventArgs e) {
            this.DialogResult = false;
        }
        
        /// <summary>
        /// Hour, minute and second are padded to two digits, so 9:05:03 becomes 09:05:03, while
        /// month and day are not padded. today is read once when the window is created, so every
        /// save from one opening carries that time.
        /// </summary>
        private void set_time_now() {
            string hour = today.Hour.ToString();
            if (today.Hour < 10) {
                hour = "0" + today.Hour.ToString();
            }
            string minute = today.Minute.ToString();
            if (today.Minute < 10) {
                minute = "0" + today.Minute.ToString();
            }
            string second = today.Second.ToString();
            if (today.Second < 10) {
                second = "0" + today.Second.ToString();
            }
            time_now = today.Year.ToString() + "/" + today.Month.ToString() + "/" + today.Day.ToString() + " " + hour + ":" + minute + ":" + second + " 更新";
        }
        
        /// <summary>
        /// Old rows are cleared first so loading again does not stack them. With no "rbnr" key the
        /// settings indexer throws, and the catch shows the no-data notice.
        /// </summary>
        private void load_save_dat(object sender, RoutedEventArgs e) {
            can_recent_dat.Children.Clear();
            try {
                dat_load_o = IsolatedStorageSettings.ApplicationSettings["rbnr"].ToString();
                dat_load = dat_load_o.Split('\n');
                // Rows are 50 pixels high, so the canvas grows once there are five or more
                // records; 6 records give 300.
                if (dat_load.Length > 4) {
                    can_recent_dat.Height = dat_load.Length * 50;
                }
                // An empty store lists nothing and shows the notice.
                can_nodata.Visibility = dat_load_o == "" ? Visibility.Visible : Visibility.Collapsed;
                if (dat_load.Length > 0) {
                    build_dat();
                }
            } catch (Exception) {
                // dat_load_o is still null when the key was missing, which leads to the notice.
                if (dat_load_o == null || dat_load_o == "") {
                    can_nodata.Visibility = Visibility.Visible;
                }
            }
        }
        
        /// <summary>
        /// Row names and positions use the line index i, skipped lines included, so title3, submit3
        /// and delete3 always refer to dat_load[3].
        /// </summary>
        private void build_dat() {
            for (int i = 0; i < dat_load.Length; i++) {
                string[] items = dat_load[i].Split('\t');
                // A line without title, settings and time (an empty last line) gets no row.
                if (items.Length < 3) {
                    continue;
                }
                Canvas can_row = new Canvas();
                Canvas can_delete = new Canvas();
                TextBlock tb_data_name = new TextBlock();
                tb_data_name.Style = Application.Current.Resources["tbNormal_cw"] as Style;
                Rectangle rect_delete = new Rectangle();
                rect_delete.Style = Application.Current.Resources["rectBtn_submit_gray2"] as Style;
                TextBlock tb_delete = new TextBlock();
                tb_delete.Style = Application.Current.Resources["tbNormal_cw"] as Style;
                icon_click icon_delete = new icon_click();
                Button btn_delete = new Button();
                btn_delete.Style = Application.Current.Resources["btn_clear"] as Style;
                btn_delete.Name = "delete" + i.ToString();
                // btn_delete is declared inside the loop body, so each lambda captures its own
                // row's button.
                btn_delete.Click += (sender1, e1) => delete_save(btn_delete);
                TextBox tb_title = new TextBox();
                tb_title.Name = "title" + i.ToString();
                // These focus handlers clear and restore the placeholder, as the window's own
                // title box does.
                tb_title.GotFocus += (sender1, e1) => got_check_title_main((TextBox)sender1);
                tb_title.LostFocus += (sender1, e1) => lost_check_title_main((TextBox)sender1);
                Rectangle rect_submit = new Rectangle();
                rect_submit.Style = Application.Current.Resources["rectBtn_submit"] as Style;
                TextBlock tb_submit = new TextBlock();
                icon_click icon_submit = new icon_click();
                Button btn_submit = new Button();
                btn_submit.Style = Application.Current.Resources["btn_clear"] as Style;
                btn_submit.Name = "submit" + i.ToString();
                btn_submit.Click += (sender1, e1) => edit_save(btn_submit);

                // items[2] is the time.
                tb_data_name.Text = "データ " + (i + 1).ToString() + "\u3000" + items[2];
                rect_delete.Height = 19;
                rect_delete.Width = 115;
                icon_delete.SetValue(Canvas.TopProperty, 1d);
                icon_delete.SetValue(Canvas.LeftProperty, 2d);
                tb_delete.Text = "データを削除する";
                tb_delete.SetValue(Canvas.TopProperty, 2d);
                tb_delete.SetValue(Canvas.LeftProperty, 20d);
                tb_delete.FontSize = 11;
                tb_delete.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                btn_delete.Width = 115;
                btn_delete.Height = 17;
                ToolTipService.SetToolTip(btn_delete, "データを削除する");
                can_delete.Children.Add(rect_delete);
                can_delete.Children.Add(icon_delete);
                can_delete.Children.Add(tb_delete);
                can_delete.Children.Add(btn_delete);
                can_delete.SetValue(Canvas.LeftProperty, 230d);
                can_delete.SetValue(Canvas.TopProperty, 2d);

                tb_title.SetValue(Canvas.TopProperty, 22d);
                tb_title.SetValue(Canvas.LeftProperty, 2d);
                tb_title.Width = 343;
                tb_title.Padding = new Thickness(0);
                // A record stored with an empty title shows the placeholder text.
                if (items[0] == "") {
                    tb_title.Text = tb_default_txt;
                } else {
                    tb_title.Text = items[0];
                }

                rect_submit.SetValue(Canvas.TopProperty, 2d);
                rect_submit.SetValue(Canvas.LeftProperty, 350d);
                rect_submit.Height = 40;
                rect_submit.Width = 100;
                icon_submit.SetValue(Canvas.TopProperty, 12d);
                icon_submit.SetValue(Canvas.LeftProperty, 358d);
                tb_submit.Text = "保存する";
                tb_submit.SetValue(Canvas.TopProperty, 12d);
                tb_submit.SetValue(Canvas.LeftProperty, 350d);
                tb_submit.Width = 100;
                tb_submit.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                tb_submit.FontWeight = FontWeights.Bold;
                tb_submit.FontSize = 13;
                tb_submit.TextAlignment = TextAlignment.Center;
                btn_submit.SetValue(Canvas.LeftProperty, 350d);
                btn_submit.SetValue(Canvas.TopProperty, 2d);
                btn_submit.Width = 100;
                btn_submit.Height = 40;
                ToolTipService.SetToolTip(btn_submit, "保存する");

                can_row.Children.Add(tb_data_name);
                can_row.Children.Add(can_delete);
                can_row.Children.Add(tb_title);
                can_row.Children.Add(rect_submit);
                can_row.Children.Add(icon_submit);
                can_row.Children.Add(tb_submit);
                can_row.Children.Add(btn_submit);
                // The 50-pixel step matches the canvas height set in load_save_dat.
                can_row.SetValue(Canvas.TopProperty, i * 50d);
                can_recent_dat.Children.Add(can_row);
            }
        }
        
        /// <summary>
        /// Event-handler wrapper around got_check_title_main.
        /// </summary>
        private void got_check_title(object sender, RoutedEventArgs e) {
            TextBox tb = sender as TextBox;
            got_check_title_main(tb);
        }
        
        private void got_check_title_main(TextBox tb) {
            if (tb.Text == tb_default_txt) {
                tb.Text = "";
            }
        }
        
        /// <summary>
        /// Event-handler wrapper around lost_check_title_main.
        /// </summary>
        private void lost_check_title(object sender, RoutedEventArgs e) {
            TextBox tb = sender as TextBox;
            lost_check_title_main(tb);
        }
        
        private void lost_check_title_main(TextBox tb) {
            if (tb.Text == "") {
                tb.Text = tb_default_txt;
            }
        }
        
        // The title to store: the placeholder is no title.
        private string title_text(TextBox tb) {
            return tb.Text == tb_default_txt ? "" : tb.Text;
        }
        
        private void add_save(object sender, RoutedEventArgs e) {
            set_time_now();
            // A new record goes first, so the newest is listed at the top; a newline is added only
            // when older data exists.
            // The record is built apart from current_data, so a second try after a failed write
            // holds the settings once.
            string record = title_text(tb_new_title) + "\t" + current_data + "\t" + time_now;
            if (dat_load_o != null && dat_load_o != "") {
                record += "\n";
            }
            string data = record + dat_load_o;
            write_data(data, 1);
        }
        
        /// <summary>
        /// The index comes from the button name: "submit3" becomes "\n3", which splits into "" and
        /// "3", giving 3. Every line is copied back unchanged except that one. It gets the title
        /// from its box, current_data and the new time. A newline goes after every line but the
        /// last, so the record count stays the same.
        /// </summary>
        private void edit_save(Button btn) {
            set_time_now();
            string[] name_parts = btn.Name.Replace("submit", "\n").Split('\n');
            int index = int.Parse(name_parts[1]);
            string data = "";
            for (int i = 0; i < dat_load.Length; i++) {
                if (i == index) {
                    TextBox tb = (TextBox)FindName("title" + i.ToString());
                    data = data + title_text(tb) + "\t" + current_data + "\t" + time_now;
                } else {
                    data += dat_load[i];
                }
                if (i < dat_load.Length - 1) {
                    data += "\n";
                }
            }
            write_data(data, 1);
        }
        
        /// <summary>
        /// The index is taken from "delete2" the same way. That line is left out of the rebuilt
        /// string, so of "a\nb\nc", deleting 1 gives "a\nc".
        /// </summary>
        private void delete_save(Button btn) {
            set_time_now();
            string[] name_parts = btn.Name.Replace("delete", "\n").Split('\n');
            int index = int.Parse(name_parts[1]);
            string data = "";
            for (int i = 0; i < dat_load.Length; i++) {
                if (i != index) {
                    data += dat_load[i];
                    if (i < dat_load.Length - 1) {
                        data += "\n";
                    }
                }
            }
            write_data(data, 2);
        }
        
        /// <summary>
        /// Nothing is written if the list was never loaded. Only titles change: each record keeps
        /// its stored settings and time. Flag 0 writes without a message.
        /// </summary>
        private void name_save() {
            if (dat_load == null) {
                return;
            }
            string data = "";
            for (int i = 0; i < dat_load.Length; i++) {
                string[] items = dat_load[i].Split('\t');
                TextBox tb = (TextBox)FindName("title" + i.ToString());
                // Lines without a row (an empty last line) are kept as they are, with their
                // separator, so the line count stays the same.
                if (tb != null) {
                    data = data + title_text(tb) + "\t" + items[1] + "\t" + items[2];
                } else {
                    data += dat_load[i];
                }
                if (i < dat_load.Length - 1) {
                    data += "\n";
                }
            }
            write_data(data, 0);
        }
        
        /// <summary>
        /// msg_flg picks the success message: 0 shows none, 1 shows saved, 2 shows deleted. The
        /// window closes only on a successful write, so after a failure it stays open.
        /// </summary>
        private void write_data(string data, int msg_flg) {
            string msg = "";
            switch (msg_flg) {
                case 0:
                    msg = "";
                    break;
                case 1:
                    msg = "データを保存しました。";
                    break;
                case 2:
                    msg = "データを削除しました。";
                    break;
                default:
                    msg = "";
                    break;
            }
            cw_msg msg_window = new cw_msg();
            try {
                using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication()) {
                    IsolatedStorageSettings.ApplicationSettings["rbnr"] = data;
                    // Save persists the settings. Without it, the new value would stay only in
                    // memory.
                    IsolatedStorageSettings.ApplicationSettings.Save();
                }
                msg_window.msg = msg;
                this.DialogResult = false;
            } catch (Exception) {
                msg_window.msg = "データの保存に失敗しました。";
            }
            // Flag 0 writes show no message window even when the write fails.
            if (msg_flg > 0) {
                msg_window.set_msg();
                msg_window.Show();
            }
        }
    }
}
