/*
 * Shows one banner image and reports when it cannot be loaded. set_bnr stores the source, link,
 * window flag and box size, then loads the picture into the probe image img_bnr_test and the
 * visible image img_bnr. It then starts a two-second timer that watches the probe's rendered size.
 * Once the probe has a size, the loading text is cleared and the timer stops. If it still has none
 * after retry_limit ticks, the error canvas is shown. img_change_size shrinks the visible image to
 * the picture's own size, at most once. The click and menu handlers open the stored link, open the
 * edit page or copy the link.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace rbnr {
    
    
    public partial class bnr_solo : System.Windows.Controls.UserControl {
        
        public bnr_solo() {
            InitializeComponent();
        }
        
        public void set_bnr(string get_source, string get_url, string get_title, int get_width, int get_height, string win_flg) {
            // An empty source leaves the control untouched: no fields are set, no handler is
            // attached and no timer starts.
            if (get_source != "") {
                int err_count = 0;
                set_source = get_source;
                set_url = get_url;
                window_flg = win_flg;
                // Chained assignment: the image, the button and bnr_width all get the same width,
                // so the button covers the whole banner.
                img_bnr.Width = btn_bnr.Width = bnr_width = get_width;
                img_bnr.Height = btn_bnr.Height = bnr_height = get_height;
                tb_err.Width = get_width;
                rect_err.Width = get_width;
                // The error box takes the error text's current rendered height plus 5 pixels.
                rect_err.Height = tb_err.ActualHeight + 5;
                try {
                    // The probe image is loaded first. new Uri throws for a malformed or relative
                    // string, and that path shows the error text instead of starting the timer.
                    img_bnr_test.Source = new BitmapImage(new Uri(get_source));
                } catch (Exception) {
                    err_count++;
                    can_err.Opacity = 1;
                    tb_err.Text = "エラー：画像が読み込めません\n設定URL[" + set_source + "]";
                }
                if (err_count == 0) {
                    img_bnr.Source = new BitmapImage(new Uri(get_source));
                    img_check_timer();
                }
                // With no link the button shows a plain arrow instead of its usual cursor.
                if (set_url == "") {
                    btn_bnr.Cursor = Cursors.Arrow;
                }
                btn_bnr.Click += new RoutedEventHandler(click_url);
                if (get_title != "") {
                    ToolTipService.SetToolTip(btn_bnr, get_title);
                }
            }
        }
        
        /// <summary>
        /// Tries a resize at once, in case the picture is already laid out. The count then starts
        /// at 1 and goes up each tick, so the error check passes on the tenth tick, about 20
        /// seconds in.
        /// </summary>
        private void img_check_timer() {
            img_change_size();
            check_timer_count = 1;
            check_timer = new DispatcherTimer();
            check_timer.Interval = new TimeSpan(0, 0, 0, 2, 0);
            check_timer.Tick += new EventHandler(check_timer_img);
            check_timer.Start();
        }
        
        private void check_timer_img(object sender, EventArgs e) {
            check_timer_count++;
            // A picture that has loaded by the last tick shows no error.
            if (check_timer_count > retry_limit && !(img_bnr_test.ActualWidth > 0 && img_bnr_test.ActualHeight > 0)) {
                can_err.Opacity = 1;
                tb_err.Text = "エラー：画像が読み込めません\n設定URL[" + set_source + "]";
                tb_load_img.Text = "";
                check_timer.Stop();
            }
            if (img_bnr_test.ActualWidth > 0 && img_bnr_test.ActualHeight > 0) {
                tb_load_img.Text = "";
                check_timer.Stop();
            }
            img_change_size();
        }
        
        private void click_url(object sender, RoutedEventArgs e) {
            string target = "_blank";
            // Only the flag "0" opens the link in the same window; any other value, null included,
            // opens a new one.
            if (window_flg == "0") {
                target = "_self";
            }
            if (set_url != "") {
                try {
                    HtmlPage.Window.Navigate(new Uri(set_url), target);
                } catch (Exception) {
                    can_err.Opacity = 1;
                    tb_err.Text = "エラー：リンク先URL設定が正しくありません\n設定URL[" + set_url + "]";
                }
            }
        }
        
        /// <summary>
        /// Menu variant of click_url that always opens a new window, whatever window_flg holds.
        /// </summary>
        private void goto_url_new(object sender, RoutedEventArgs e) {
            string target = "_blank";
            if (set_url != "") {
                try {
                    HtmlPage.Window.Navigate(new Uri(set_url), target);
                } catch (Exception) {
                    can_err.Opacity = 1;
                    tb_err.Text = "エラー：リンク先URL設定が正しくありません\n設定URL[" + set_url + "]";
                }
            }
        }
        
        /// <summary>
        /// A size change means the picture has arrived, so polling ends and the resize is tried.
        /// </summary>
        private void img_changed(object sender, SizeChangedEventArgs e) {
            tb_load_img.Text = "";
            check_timer.Stop();
            img_change_size();
        }
        
        private void img_change_size() {
            // change_flg keeps the resize to one time. Example: with a 468x60 box, a 234x30
            // picture sets the visible image to 234x30. A 500x30 picture stays 468x60 because its
            // width is not smaller.
            if (change_flg == 0) {
                if (img_bnr_test.ActualHeight < bnr_height && img_bnr_test.ActualWidth < bnr_width && img_bnr_test.ActualHeight > 0 && img_bnr_test.ActualWidth > 0) {
                    img_bnr.Width = img_bnr_test.ActualWidth;
                    img_bnr.Height = img_bnr_test.ActualHeight;
                    change_flg++;
                }
            }
        }
        
        private void right_menu(object sender, MouseButtonEventArgs e) {
            // The handler expects its sender to be the context menu itself and opens it.
            ContextMenu menu = sender as ContextMenu;
            menu.IsOpen = true;
        }
        
        private void goto_edit(object sender, RoutedEventArgs e) {
            // The relative page name is resolved against the hosting page's address.
            HtmlPage.Window.Navigate(new Uri("rbnr.html", UriKind.Relative), "_blank");
        }
        
        private void copy_url(object sender, RoutedEventArgs e) {
            if (set_url != "") {
                Clipboard.SetText(set_url);
            } else {
                Clipboard.SetText("リンクが設定されていません");
            }
        }
    }
}
