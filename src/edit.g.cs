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
    
    
    public partial class edit : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.RadioButton radio_display_1;
        
        internal System.Windows.Controls.RadioButton radio_display_2;
        
        internal System.Windows.Controls.TextBox tb_size_height;
        
        internal System.Windows.Controls.TextBox tb_size_width;
        
        internal rbnr.icon_err err_size;
        
        internal System.Windows.Controls.Canvas can_solo1;
        
        internal System.Windows.Controls.ComboBox cb_a;
        
        internal System.Windows.Controls.Canvas can_solo2;
        
        internal System.Windows.Controls.TextBox tb_spd_move;
        
        internal System.Windows.Controls.TextBox tb_spd_stay;
        
        internal rbnr.icon_err err_solo2;
        
        internal System.Windows.Controls.Canvas can_group1;
        
        internal System.Windows.Controls.TextBox tb_rows;
        
        internal System.Windows.Controls.TextBox tb_cols;
        
        internal rbnr.icon_err err_group1;
        
        internal System.Windows.Controls.Canvas can_group2;
        
        internal System.Windows.Controls.TextBox tb_padding;
        
        internal rbnr.icon_err err_group2;
        
        internal System.Windows.Controls.TextBlock tb_group_size1;
        
        internal System.Windows.Controls.TextBlock tb_group_size2;
        
        internal System.Windows.Controls.Canvas can_order;
        
        internal System.Windows.Controls.RadioButton radio_rnd_1;
        
        internal System.Windows.Controls.RadioButton radio_rnd_2;
        
        internal System.Windows.Controls.TextBlock tb_group_rnd;
        
        internal System.Windows.Controls.Button btn_delete;
        
        internal System.Windows.Controls.Button btn_change;
        
        internal rbnr.icon_err err_bnr;
        
        internal System.Windows.Controls.Canvas can_bnr_list;
        
        internal System.Windows.Controls.TextBox tb_source;
        
        private bool _contentLoaded;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/rbnr;component/edit.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.radio_display_1 = ((System.Windows.Controls.RadioButton)(this.FindName("radio_display_1")));
            this.radio_display_2 = ((System.Windows.Controls.RadioButton)(this.FindName("radio_display_2")));
            this.tb_size_height = ((System.Windows.Controls.TextBox)(this.FindName("tb_size_height")));
            this.tb_size_width = ((System.Windows.Controls.TextBox)(this.FindName("tb_size_width")));
            this.err_size = ((rbnr.icon_err)(this.FindName("err_size")));
            this.can_solo1 = ((System.Windows.Controls.Canvas)(this.FindName("can_solo1")));
            this.cb_a = ((System.Windows.Controls.ComboBox)(this.FindName("cb_a")));
            this.can_solo2 = ((System.Windows.Controls.Canvas)(this.FindName("can_solo2")));
            this.tb_spd_move = ((System.Windows.Controls.TextBox)(this.FindName("tb_spd_move")));
            this.tb_spd_stay = ((System.Windows.Controls.TextBox)(this.FindName("tb_spd_stay")));
            this.err_solo2 = ((rbnr.icon_err)(this.FindName("err_solo2")));
            this.can_group1 = ((System.Windows.Controls.Canvas)(this.FindName("can_group1")));
            this.tb_rows = ((System.Windows.Controls.TextBox)(this.FindName("tb_rows")));
            this.tb_cols = ((System.Windows.Controls.TextBox)(this.FindName("tb_cols")));
            this.err_group1 = ((rbnr.icon_err)(this.FindName("err_group1")));
            this.can_group2 = ((System.Windows.Controls.Canvas)(this.FindName("can_group2")));
            this.tb_padding = ((System.Windows.Controls.TextBox)(this.FindName("tb_padding")));
            this.err_group2 = ((rbnr.icon_err)(this.FindName("err_group2")));
            this.tb_group_size1 = ((System.Windows.Controls.TextBlock)(this.FindName("tb_group_size1")));
            this.tb_group_size2 = ((System.Windows.Controls.TextBlock)(this.FindName("tb_group_size2")));
            this.can_order = ((System.Windows.Controls.Canvas)(this.FindName("can_order")));
            this.radio_rnd_1 = ((System.Windows.Controls.RadioButton)(this.FindName("radio_rnd_1")));
            this.radio_rnd_2 = ((System.Windows.Controls.RadioButton)(this.FindName("radio_rnd_2")));
            this.tb_group_rnd = ((System.Windows.Controls.TextBlock)(this.FindName("tb_group_rnd")));
            this.btn_delete = ((System.Windows.Controls.Button)(this.FindName("btn_delete")));
            this.btn_change = ((System.Windows.Controls.Button)(this.FindName("btn_change")));
            this.err_bnr = ((rbnr.icon_err)(this.FindName("err_bnr")));
            this.can_bnr_list = ((System.Windows.Controls.Canvas)(this.FindName("can_bnr_list")));
            this.tb_source = ((System.Windows.Controls.TextBox)(this.FindName("tb_source")));
        }
    }
}

#pragma warning restore 1591
