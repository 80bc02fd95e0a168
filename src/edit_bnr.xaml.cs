/*
 * Edits one banner: text boxes for the image URL, title and link feed public string fields that a
 * host can read, and an optional fixed position is checked against bnr_rows and bnr_cols. Each
 * set_*_main method copies its box into a bnr_* field and updates the preview (image, tooltips,
 * link button), and a mouse entering the image calls all three so the fields catch up. The fixed
 * position is held in bnr_static only while its checkbox is enabled and ticked. Enabling it raises
 * change_group_count_set and reruns check_input, which leaves the error count in num_check and the
 * message in err_static.
 */
using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Browser;

namespace rbnr
{
    public partial class edit_bnr : UserControl
    {
        /// <summary>
        /// Placeholder for the image box; set_image toggles between this text and an empty box.
        /// </summary>
        string default_tb = "JPG/PNG画像のURLを設定してください";
        public string bnr_source = "";
        public string bnr_title = "";
        public string bnr_url = "";
        /// <summary>
        /// "1" to open the link in a new window, "0" otherwise, following the check_window
        /// checkbox.
        /// </summary>
        public string bnr_newwindow = "";
        /// <summary>
        /// Fixed position as the first and second box joined by "_", e.g. "3_5"; empty while the
        /// option is off.
        /// </summary>
        public string bnr_static="";
        /// <summary>
        /// Message supplied by a caller for set_static_error to show.
        /// </summary>
        public string err_static_msg = "";

        CheckBox temp_check;


        /// <summary>
        /// Upper limits for the fixed position: the first box is checked against bnr_rows and the
        /// second against bnr_cols.
        /// </summary>
        public int bnr_cols = 10;
        public int bnr_rows = 10;

        /// <summary>
        /// Number of failing fixed-position boxes after the last check_input, from 0 to 2; it stays
        /// 0 when the option is unchecked.
        /// </summary>
        public int num_check;

        /// <summary>
        /// One row per fixed-position box: control name, label used in error text, and "1" if a
        /// decimal point is allowed; both rows hold "0".
        /// </summary>
        string[,] textbox_list_bnr = new String[,] { { "tb_static1", "位置固定「縦」", "0" }, { "tb_static2", "位置固定「横」", "0" } };


        public edit_bnr()
        {
            InitializeComponent();
        }


        public delegate void edit_bnrEventHandler();
        public event edit_bnrEventHandler change_group_count_set;


        private void set_image(object sender, RoutedEventArgs e)
        {
            TextBox tb = sender as TextBox;

            // The placeholder is cleared when present and restored when the box is empty, then the
            // preview is refreshed.
            if (tb.Text == default_tb)
            {
                tb.Text = "";
            }
            else if (tb.Text == "")
            {
                tb.Text = default_tb;
            }

            set_image_main();
        }

        public void set_image_main()
        {
            if (tb_source.Text.Length > 0)
            {
                try
                {
                    // A string that Uri rejects, such as the placeholder, throws here and falls
                    // into the catch, which hides the preview.
                    img_main.Source = new BitmapImage(new Uri( tb_source.Text));
                    img_main.Opacity = 1;
                    tb_img.Text = "";
                }
                catch (Exception)
                {
                    img_main.Opacity = 0;
                    tb_img.Text = "画像が読み込めません";
                }
                // Only the extension is checked, ignoring case; any other ending shows a caution,
                // but the image is still tried.
                if (tb_source.Text.ToLower().EndsWith(".png") || tb_source.Text.ToLower().EndsWith(".jpg") || tb_source.Text.ToLower().EndsWith(".jpe"))
                {
                    hide_img_caution();
                }
                else
                {
                    display_img_caution();
                }
                // The missing-URL error clears as soon as any text is present.
                hide_img_err();
            }
            else
            {
                img_main.Opacity = 0;
                tb_img.Text = "ここに画像が表示されます";
            }
            // Copied even when empty or unloadable, so bnr_source mirrors the box.
            bnr_source = tb_source.Text;
        }

        private void set_title(object sender, RoutedEventArgs e)
        {
            set_title_main();
        }
        public void set_title_main()
        {
            // The title becomes the hover text of both the image and the link button.
            ToolTipService.SetToolTip(img_main, tb_title.Text);
            ToolTipService.SetToolTip(btn_main, tb_title.Text);

            bnr_title = tb_title.Text;
        }

        private void set_url(object sender, RoutedEventArgs e)
        {
            set_url_main();
        }
        public void set_url_main()
        {
            // The link button is shown only while a URL is entered.
            if (tb_url.Text.Length > 0)
            {
                btn_main.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                btn_main.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Re-reads the checkbox so bnr_newwindow is updated together with bnr_url.
            check_newwindow();
            bnr_url = tb_url.Text;
        }

        private void click_url(object sender, RoutedEventArgs e)
        {
            // 絶対URLでないリンク先は開かない
            Uri url;
            if (Uri.TryCreate(tb_url.Text, UriKind.Absolute, out url))
            {
                // Opens in a new browser window.
                HtmlPage.Window.Navigate(url, "_blank");
            }
        }

        private void enter_image(object sender, MouseEventArgs e)
        {
            // Pulls all three boxes into the bnr_* fields and the preview.
            set_image_main();
            set_title_main();
            set_url_main();
        }

        private void check_newwindow()
        {
            temp_check = this.FindName("check_window") as CheckBox;
            if (temp_check.IsChecked == true)
            {
                bnr_newwindow = "1";
            }
            else
            {
                bnr_newwindow = "0";
            }
        }
        /// <summary>
        /// Checkbox handlers, so bnr_newwindow follows the box without waiting for set_url_main.
        /// </summary>
        private void check_newwindow0(object sender, RoutedEventArgs e)
        {
            bnr_newwindow = "0";
        }
        private void check_newwindow1(object sender, RoutedEventArgs e)
        {
            bnr_newwindow = "1";
        }



        public void display_group()
        {
            // Revalidates on show so the error icon matches the current boxes.
            can_static.Visibility = System.Windows.Visibility.Visible;
            check_input();
        }
        public void hide_group()
        {
            can_static.Visibility = System.Windows.Visibility.Collapsed;
            // Hides the error icon as well, leaving num_check unchanged.
            err_static.Visibility = System.Windows.Visibility.Collapsed;
        }
        public void enable_static_check()
        {
            check_static.IsEnabled = true;

            // Re-applies the fixed position only if the box was already ticked.
            if (check_static.IsChecked == true)
            {
                enable_static_main();
            }
        }
        public void disable_static_check()
        {
            check_static.IsEnabled = false;

            // Always clears bnr_static, even if the checkbox stays ticked.
            disable_static_main();
        }

        private void enable_static(object sender, RoutedEventArgs e)
        {
            enable_static_main();
        }

        private void enable_static_main()
        {
            tb_static1.IsEnabled = true;
            tb_static2.IsEnabled = true;

            // bnr_static is built before the event so handlers see the new value, and validation
            // follows.
            set_static_main();
            change_group_count_set();
            check_input();
        }

        private void disable_static(object sender, RoutedEventArgs e)
        {
            disable_static_main();
        }

        private void disable_static_main()
        {
            tb_static1.IsEnabled = false;
            tb_static2.IsEnabled = false;

            bnr_static = "";
            err_static.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void set_static(object sender, RoutedEventArgs e)
        {
            set_static_main();
        }

        private void set_static_main()
        {
            // Not validated here; check_input reports bad values separately, so bnr_static can
            // hold e.g. "0_abc".
            bnr_static = tb_static1.Text + "_" + tb_static2.Text;
        }

        private void static_changed(object sender, TextChangedEventArgs e)
        {
            // Runs on every text change; bnr_static itself updates only through set_static.
            check_input();
        }



        public void check_input()
        {
            // Reset on each call so the count reflects only this run.
            num_check = 0;

            string err_msg = "";

            // Row limit for the first box; switched to bnr_cols for the second.
            int limit = bnr_rows;
            if (check_static.IsChecked == true)
            {
                for (int i = 0; i < textbox_list_bnr.GetLength(0); i++)
                {
                    string err = "";



                    TextBox tb = this.FindName(textbox_list_bnr[i, 0]) as TextBox;
                    string tb_val = tb.Text;

                    if (i == 1)
                    {
                        limit = bnr_cols;
                    }


                    // When decimals are allowed, more than one point is an error; otherwise the
                    // parts are joined without the point, with empty parts as "0", before the
                    // digit check.
                    if (textbox_list_bnr[i, 2] == "1")
                    {
                        string[] tb_val2 = tb_val.Split('.');
                        tb_val = "";

                        if (tb_val2.Length > 2)
                        {
                            err = "エラー：" + textbox_list_bnr[i, 1] + "は0より大きい半角数字で記入してください（小数点以下設定可能）";
                            num_check++;
                        }
                        else
                        {
                            for (int i2 = 0; i2 < tb_val2.Length; i2++)
                            {
                                if (tb_val2[i2] == "")
                                {
                                    tb_val2[i2] = "0";
                                }
                                tb_val += tb_val2[i2];
                            }
                        }
                    }
                    // Digits only, so "", "-1" and "2.5" all fail; "11" with bnr_rows 10 passes
                    // the pattern but fails the range check.
                    if (System.Text.RegularExpressions.Regex.IsMatch(tb_val, "^[0-9]+$"))
                    {
                        if (double.Parse(tb_val) < 1 || double.Parse(tb_val) > limit)
                        {
                            err = "エラー：" + textbox_list_bnr[i, 1] + "は1以上、" + limit + "以下の数値で記入してください（整数のみ）";
                            num_check++;
                        }
                    }
                    else
                    {
                        err = "エラー：" + textbox_list_bnr[i, 1] + "は1以上、" + limit + "以下の数値で記入してください（整数のみ）";
                        num_check++;
                    }

                    // Errors are joined with newlines, one per failing box.
                    if (err_msg != "" && err != "")
                    {
                        err_msg += "\n";
                    }
                    err_msg += err;
                }
            }
            if (err_msg == "")
            {
                err_static.Visibility = System.Windows.Visibility.Collapsed;

            }
            else
            {
                err_static.err_msg = err_msg;
                err_static.set_msg();
                err_static.Visibility = System.Windows.Visibility.Visible;
            }
            // Stored even when empty, so err_static.err_msg is "" after a check with no errors.
            err_static.err_msg = err_msg;
        }

        public void display_img_err()
        {
            // Public so a caller can flag a missing image URL; set_image_main hides it again once
            // any text is entered.
            err_img.err_msg = "エラー：画像のURLを設定してください";
            err_img.set_msg();
            err_img.Visibility = System.Windows.Visibility.Visible;
        }
        public void hide_img_err()
        {
            err_img.Visibility = System.Windows.Visibility.Collapsed;
        }


        private void display_img_caution()
        {
            caution_img.Visibility = System.Windows.Visibility.Visible;
        }
        private void hide_img_caution()
        {
            caution_img.Visibility = System.Windows.Visibility.Collapsed;
        }


        /// <summary>
        /// Shows the message in err_static_msg without rechecking the boxes, and hides the icon
        /// when that message is empty.
        /// </summary>
        public void set_static_error()
        {
            if (err_static_msg == "")
            {
                err_static.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                err_static.err_msg = err_static_msg;
                err_static.set_msg();
                err_static.Visibility = System.Windows.Visibility.Visible;
            }

        }
    }
}
