using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace rbnr {
    public partial class cw_save : System.Windows.Controls.ChildWindow {
        
        private string dat_load_o;
        
        private string[] dat_load;
        
        public string current_data;
        
        private string tb_default_txt = "（任意のタイトルを設定してください）";

        private string time_now;

        System.DateTime today = System.DateTime.Now;

        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.Canvas can_recent_dat;
        
        internal System.Windows.Controls.Canvas can_nodata;
        
        internal System.Windows.Controls.TextBox tb_new_title;
        
        internal System.Windows.Controls.TextBlock tb_temp;
        
        internal System.Windows.Controls.Button CancelButton;
        
        internal System.Windows.Controls.Button OKButton;
        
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
            System.Windows.Application.LoadComponent(this, new System.Uri("/rbnr;component/cw_save.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.can_recent_dat = ((System.Windows.Controls.Canvas)(this.FindName("can_recent_dat")));
            this.can_nodata = ((System.Windows.Controls.Canvas)(this.FindName("can_nodata")));
            this.tb_new_title = ((System.Windows.Controls.TextBox)(this.FindName("tb_new_title")));
            this.tb_temp = ((System.Windows.Controls.TextBlock)(this.FindName("tb_temp")));
            this.CancelButton = ((System.Windows.Controls.Button)(this.FindName("CancelButton")));
            this.OKButton = ((System.Windows.Controls.Button)(this.FindName("OKButton")));
        }
    }
}
