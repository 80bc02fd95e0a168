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
    
    
    public partial class MainPage : System.Windows.Controls.UserControl {
        
        internal System.Windows.Media.Animation.Storyboard a_rtol;
        
        internal System.Windows.Media.Animation.DoubleAnimationUsingKeyFrames kf_rtol_1;
        
        internal System.Windows.Media.Animation.EasingDoubleKeyFrame kf_rtol_1_1;
        
        internal System.Windows.Media.Animation.EasingDoubleKeyFrame kf_rtol_1_2;
        
        internal System.Windows.Media.Animation.DoubleAnimationUsingKeyFrames kf_rtol_2;
        
        internal System.Windows.Media.Animation.EasingDoubleKeyFrame kf_rtol_2_1;
        
        internal System.Windows.Media.Animation.EasingDoubleKeyFrame kf_rtol_2_2;
        
        internal System.Windows.Media.Animation.Storyboard a_utod;
        
        internal System.Windows.Media.Animation.DoubleAnimationUsingKeyFrames kf_utod_1;
        
        internal System.Windows.Media.Animation.EasingDoubleKeyFrame kf_utod_1_1;
        
        internal System.Windows.Media.Animation.EasingDoubleKeyFrame kf_utod_1_2;
        
        internal System.Windows.Media.Animation.DoubleAnimationUsingKeyFrames kf_utod_2;
        
        internal System.Windows.Media.Animation.EasingDoubleKeyFrame kf_utod_2_1;
        
        internal System.Windows.Media.Animation.EasingDoubleKeyFrame kf_utod_2_2;
        
        internal System.Windows.Media.Animation.Storyboard a_fade;
        
        internal System.Windows.Media.Animation.DoubleAnimationUsingKeyFrames kf_fade_1;
        
        internal System.Windows.Media.Animation.EasingDoubleKeyFrame kf_fade_1_1;
        
        internal System.Windows.Media.Animation.EasingDoubleKeyFrame kf_fade_1_2;
        
        internal System.Windows.Media.Animation.DoubleAnimationUsingKeyFrames kf_fade_2;
        
        internal System.Windows.Media.Animation.EasingDoubleKeyFrame kf_fade_2_1;
        
        internal System.Windows.Media.Animation.EasingDoubleKeyFrame kf_fade_2_2;
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.Canvas can_solo;
        
        internal System.Windows.Controls.Canvas can_group;
        
        internal System.Windows.Controls.Canvas can_edit;
        
        internal System.Windows.Controls.TextBlock tb_err;
        
        internal System.Windows.Controls.TextBlock tb_temp;
        
        private bool _contentLoaded;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/rbnr;component/MainPage.xaml", System.UriKind.Relative));
            this.a_rtol = ((System.Windows.Media.Animation.Storyboard)(this.FindName("a_rtol")));
            this.kf_rtol_1 = ((System.Windows.Media.Animation.DoubleAnimationUsingKeyFrames)(this.FindName("kf_rtol_1")));
            this.kf_rtol_1_1 = ((System.Windows.Media.Animation.EasingDoubleKeyFrame)(this.FindName("kf_rtol_1_1")));
            this.kf_rtol_1_2 = ((System.Windows.Media.Animation.EasingDoubleKeyFrame)(this.FindName("kf_rtol_1_2")));
            this.kf_rtol_2 = ((System.Windows.Media.Animation.DoubleAnimationUsingKeyFrames)(this.FindName("kf_rtol_2")));
            this.kf_rtol_2_1 = ((System.Windows.Media.Animation.EasingDoubleKeyFrame)(this.FindName("kf_rtol_2_1")));
            this.kf_rtol_2_2 = ((System.Windows.Media.Animation.EasingDoubleKeyFrame)(this.FindName("kf_rtol_2_2")));
            this.a_utod = ((System.Windows.Media.Animation.Storyboard)(this.FindName("a_utod")));
            this.kf_utod_1 = ((System.Windows.Media.Animation.DoubleAnimationUsingKeyFrames)(this.FindName("kf_utod_1")));
            this.kf_utod_1_1 = ((System.Windows.Media.Animation.EasingDoubleKeyFrame)(this.FindName("kf_utod_1_1")));
            this.kf_utod_1_2 = ((System.Windows.Media.Animation.EasingDoubleKeyFrame)(this.FindName("kf_utod_1_2")));
            this.kf_utod_2 = ((System.Windows.Media.Animation.DoubleAnimationUsingKeyFrames)(this.FindName("kf_utod_2")));
            this.kf_utod_2_1 = ((System.Windows.Media.Animation.EasingDoubleKeyFrame)(this.FindName("kf_utod_2_1")));
            this.kf_utod_2_2 = ((System.Windows.Media.Animation.EasingDoubleKeyFrame)(this.FindName("kf_utod_2_2")));
            this.a_fade = ((System.Windows.Media.Animation.Storyboard)(this.FindName("a_fade")));
            this.kf_fade_1 = ((System.Windows.Media.Animation.DoubleAnimationUsingKeyFrames)(this.FindName("kf_fade_1")));
            this.kf_fade_1_1 = ((System.Windows.Media.Animation.EasingDoubleKeyFrame)(this.FindName("kf_fade_1_1")));
            this.kf_fade_1_2 = ((System.Windows.Media.Animation.EasingDoubleKeyFrame)(this.FindName("kf_fade_1_2")));
            this.kf_fade_2 = ((System.Windows.Media.Animation.DoubleAnimationUsingKeyFrames)(this.FindName("kf_fade_2")));
            this.kf_fade_2_1 = ((System.Windows.Media.Animation.EasingDoubleKeyFrame)(this.FindName("kf_fade_2_1")));
            this.kf_fade_2_2 = ((System.Windows.Media.Animation.EasingDoubleKeyFrame)(this.FindName("kf_fade_2_2")));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.can_solo = ((System.Windows.Controls.Canvas)(this.FindName("can_solo")));
            this.can_group = ((System.Windows.Controls.Canvas)(this.FindName("can_group")));
            this.can_edit = ((System.Windows.Controls.Canvas)(this.FindName("can_edit")));
            this.tb_err = ((System.Windows.Controls.TextBlock)(this.FindName("tb_err")));
            this.tb_temp = ((System.Windows.Controls.TextBlock)(this.FindName("tb_temp")));
        }
    }
}

#pragma warning restore 1591
