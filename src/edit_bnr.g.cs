#pragma warning disable 1591

namespace rbnr {
    using System;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Automation.Peers;
    using System.Windows.Automation.Provider;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Interop;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Resources;
    using System.Windows.Threading;
    
    
    public partial class edit_bnr : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.Image img_main;
        
        internal System.Windows.Controls.TextBlock tb_img;
        
        internal System.Windows.Controls.Button btn_main;
        
        internal System.Windows.Controls.TextBox tb_source;
        
        internal rbnr.icon_caution caution_img;
        
        internal rbnr.icon_err err_img;
        
        internal System.Windows.Controls.TextBox tb_title;
        
        internal System.Windows.Controls.TextBox tb_url;
        
        internal System.Windows.Controls.CheckBox check_window;
        
        internal System.Windows.Controls.Canvas can_static;
        
        internal System.Windows.Controls.CheckBox check_static;
        
        internal System.Windows.Controls.TextBox tb_static1;
        
        internal System.Windows.Controls.TextBox tb_static2;
        
        internal rbnr.icon_err err_static;
        
        private bool _contentLoaded;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/rbnr;component/edit_bnr.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.img_main = ((System.Windows.Controls.Image)(this.FindName("img_main")));
            this.tb_img = ((System.Windows.Controls.TextBlock)(this.FindName("tb_img")));
            this.btn_main = ((System.Windows.Controls.Button)(this.FindName("btn_main")));
            this.tb_source = ((System.Windows.Controls.TextBox)(this.FindName("tb_source")));
            this.caution_img = ((rbnr.icon_caution)(this.FindName("caution_img")));
            this.err_img = ((rbnr.icon_err)(this.FindName("err_img")));
            this.tb_title = ((System.Windows.Controls.TextBox)(this.FindName("tb_title")));
            this.tb_url = ((System.Windows.Controls.TextBox)(this.FindName("tb_url")));
            this.check_window = ((System.Windows.Controls.CheckBox)(this.FindName("check_window")));
            this.can_static = ((System.Windows.Controls.Canvas)(this.FindName("can_static")));
            this.check_static = ((System.Windows.Controls.CheckBox)(this.FindName("check_static")));
            this.tb_static1 = ((System.Windows.Controls.TextBox)(this.FindName("tb_static1")));
            this.tb_static2 = ((System.Windows.Controls.TextBox)(this.FindName("tb_static2")));
            this.err_static = ((rbnr.icon_err)(this.FindName("err_static")));
        }
    }
}

#pragma warning restore 1591
