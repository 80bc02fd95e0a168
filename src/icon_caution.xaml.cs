/*
 * A warning icon control with no behaviour beyond loading its markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace rbnr
{
    public partial class icon_caution : UserControl
    {
        public icon_caution()
        {
            InitializeComponent();
        }
    }
}
