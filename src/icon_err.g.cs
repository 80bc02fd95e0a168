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
    
    
    public partial class icon_err : System.Windows.Controls.UserControl {
        
        internal System.Windows.Media.Animation.Storyboard a_caution;
        
        internal System.Windows.Controls.Canvas can_err;
        
        internal System.Windows.Controls.Button btn_err;
        
        private bool _contentLoaded;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/rbnr;component/icon_err.xaml", System.UriKind.Relative));
            this.a_caution = ((System.Windows.Media.Animation.Storyboard)(this.FindName("a_caution")));
            this.can_err = ((System.Windows.Controls.Canvas)(this.FindName("can_err")));
            this.btn_err = ((System.Windows.Controls.Button)(this.FindName("btn_err")));
        }
    }
}

#pragma warning restore 1591
