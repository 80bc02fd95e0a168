using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace rbnr {
    public partial class bnr_solo : System.Windows.Controls.UserControl {
        
        private string set_source;
        
        private string set_url;
        
        private string window_flg;
        
        private int retry_limit = 10;
        
        private int change_flg = 0;
        
        private int check_timer_count;

        private int bnr_width;

        private int bnr_height;

        private DispatcherTimer check_timer;

        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.TextBlock tb_load_img;
        
        internal System.Windows.Controls.Image img_bnr_test;
        
        internal System.Windows.Controls.Image img_bnr;
        
        internal System.Windows.Controls.Canvas can_err;
        
        internal System.Windows.Shapes.Rectangle rect_err;
        
        internal System.Windows.Controls.TextBlock tb_err;
        
        internal System.Windows.Controls.Button btn_bnr;

        internal System.Windows.Controls.ContextMenu cm_solo_rightmenu;
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/rbnr;component/bnr_solo.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.tb_load_img = ((System.Windows.Controls.TextBlock)(this.FindName("tb_load_img")));
            this.img_bnr_test = ((System.Windows.Controls.Image)(this.FindName("img_bnr_test")));
            this.img_bnr = ((System.Windows.Controls.Image)(this.FindName("img_bnr")));
            this.can_err = ((System.Windows.Controls.Canvas)(this.FindName("can_err")));
            this.rect_err = ((System.Windows.Shapes.Rectangle)(this.FindName("rect_err")));
            this.tb_err = ((System.Windows.Controls.TextBlock)(this.FindName("tb_err")));
            this.btn_bnr = ((System.Windows.Controls.Button)(this.FindName("btn_bnr")));
            this.cm_solo_rightmenu = ((System.Windows.Controls.ContextMenu)(this.FindName("cm_solo_rightmenu")));
        }
    }
}
