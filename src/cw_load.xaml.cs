/*
 * Lists saved records from isolated storage and lets the user load one. The stored "rbnr" setting
 * is one string of newline-separated records, and each record is tab-split into a title, a data
 * payload and a label. build_dat draws a 50-high row per record with a load button whose name
 * carries the record index. Clicking that button has load_save copy the record's payload into
 * current_data, raise load_replace so a listener can pick it up, show a confirmation and close
 * this window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.IO.IsolatedStorage;
using System.Windows.Browser;


namespace rbnr
{
    public partial class cw_load : ChildWindow
    {
        /// <summary>
        /// Shown as the title when a record's first tab field is empty.
        /// </summary>
        string tb_default_txt = "（任意のタイトルを設定してください）";
        string dat_load_o;
        /// <summary>
        /// Records from the last read; build_dat and load_save both index into this array, so a
        /// button's index refers to the read that built its row.
        /// </summary>
        string[] dat_load;

        /// <summary>
        /// Payload (second tab field) of the record the user chose; it is set just before
        /// load_replace is raised.
        /// </summary>
        public string current_data;

        public cw_load()
        {
            InitializeComponent();
        }


        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        public delegate void cw_loadEventHandler();
        /// <summary>
        /// Raised by load_save after current_data is set, so handlers read the chosen payload from
        /// that field.
        /// </summary>
        public event cw_loadEventHandler load_replace;
        private void load_save_dat(object sender, RoutedEventArgs e)
        {
            // Cleared first so a repeated read rebuilds the list instead of stacking a second copy
            // of the rows.
            can_recent_dat.Children.Clear();
            try
            {
                // A missing key makes the settings indexer throw, which lands in the catch below.
                dat_load_o = IsolatedStorageSettings.ApplicationSettings["rbnr"].ToString();
                dat_load = dat_load_o.Split('\n');

                if (dat_load.Length > 5)
                {
                    // Rows are 50 high; past five records the list grows, e.g. 7 records give 7 * 50
                    // = 350.
                    can_recent_dat.Height = dat_load.Length * 50;
                }

                // An empty store lists nothing and shows the notice.
                can_nodata.Visibility = dat_load_o == "" ? Visibility.Visible : Visibility.Collapsed;


                if (dat_load.Length > 0)
                {
                    build_dat();
                }
            }
            catch (Exception)
            {
                // dat_load_o keeps the value of any earlier read, so the notice appears here only
                // when nothing non-empty has been read.
                if(dat_load_o == null || dat_load_o == "")
                {
                    can_nodata.Visibility = Visibility.Visible;
                }
            }
        }

        private void build_dat()
        {
            for (int i = 0; i < dat_load.Length; i++)
            {
                // Each record needs at least three tab fields; a shorter line gets no row.
                string[] dat_set = dat_load[i].Split('\t');
                if (dat_set.Length < 3)
                {
                    continue;
                }

                // One row per record: a caption with its number and third field, a title strip,
                // and a load button layered over its own rectangle, icon and label.
                Canvas can_dat = new Canvas();

                TextBlock tb_dat = new TextBlock();
                tb_dat.Style = Application.Current.Resources["tbNormal_cw"] as Style;

                Rectangle rect_dat = new Rectangle();

                TextBlock tb_title = new TextBlock();

                Rectangle rect_load = new Rectangle();
                rect_load.Style = Application.Current.Resources["rectBtn_submit"] as Style;
                TextBlock tb_load = new TextBlock();

                icon_click ic_load = new icon_click();

                Button btn_submit = new Button();
                btn_submit.Style = Application.Current.Resources["btn_clear"] as Style;
                // The name encodes the record index i, which load_save parses back; i also counts
                // skipped lines, so it matches the record's position in dat_load.
                btn_submit.Name = "submit" + i;
                btn_submit.Click += (sender1, e1) =>
                {
                    load_save(btn_submit);
                };

                tb_dat.Text = "データ " + (i+1) + "　" + dat_set[2];

                rect_dat.SetValue(Canvas.TopProperty, 20.0);
                rect_dat.SetValue(Canvas.LeftProperty, 0.0);
                rect_dat.Width = 346;
                rect_dat.Height = 20;
                // Alpha 221 of 255 keeps the white strip slightly see-through.
                rect_dat.Fill = new SolidColorBrush(Color.FromArgb(221, 255, 255, 255));

                tb_title.SetValue(Canvas.TopProperty, 22.0);
                tb_title.SetValue(Canvas.LeftProperty, 2.0);
                tb_title.Width = 343;
                tb_title.Padding = new Thickness(0);
                if (dat_set[0] == "")
                {
                    tb_title.Text = tb_default_txt;
                }
                else
                {
                    tb_title.Text = dat_set[0];
                }

                rect_load.SetValue(Canvas.TopProperty, 2.0);
                rect_load.SetValue(Canvas.LeftProperty, 350.0);
                rect_load.Height = 40;
                rect_load.Width = 100;

                ic_load.SetValue(Canvas.TopProperty, 12.0);
                ic_load.SetValue(Canvas.LeftProperty, 358.0);

                tb_load.Text = "読み込む";
                tb_load.SetValue(Canvas.TopProperty, 12.0);
                tb_load.SetValue(Canvas.LeftProperty, 350.0);
                tb_load.Width = 100;
                tb_load.Foreground = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
                tb_load.FontWeight = FontWeights.Bold;
                tb_load.FontSize = 13;
                tb_load.TextAlignment = TextAlignment.Center;


                btn_submit.SetValue(Canvas.LeftProperty, 350.0);
                btn_submit.SetValue(Canvas.TopProperty, 2.0);
                btn_submit.Width = 100;
                btn_submit.Height = 40;
                ToolTipService.SetToolTip(btn_submit, "読み込む");


                can_dat.Children.Add(tb_dat);
                can_dat.Children.Add(rect_dat);
                can_dat.Children.Add(tb_title);
                can_dat.Children.Add(rect_load);
                can_dat.Children.Add(ic_load);
                can_dat.Children.Add(tb_load);
                can_dat.Children.Add(btn_submit);

                // Placed by record index, so a skipped line leaves an empty 50-high slot; record
                // index 2 sits at top 100.
                can_dat.SetValue(Canvas.TopProperty, i * 50.0);

                can_recent_dat.Children.Add(can_dat);
            }
        }

        private void load_save(Button btn)
        {
            // Turning "submit3" into "\n3" and splitting gives { "", "3" }, so element 1 holds the
            // index.
            string[] name_parts = btn.Name.Replace("submit", "\n").Split('\n');
            string[] dat_set = dat_load[int.Parse(name_parts[1])].Split('\t');
            current_data = dat_set[1];
            // Handlers run synchronously here, before the confirmation window is created.
            load_replace();
            cw_msg msg_window = new cw_msg();
            msg_window.msg = "データを読み込みました。";
            msg_window.set_msg();
            msg_window.Show();
            this.DialogResult = false;
        }

    }
}
