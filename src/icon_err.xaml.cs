/*
 * An error icon that starts a_caution when its canvas loads, and shows err_msg as the button's
 * tooltip once set_msg is called.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace rbnr
{
    public partial class icon_err : UserControl
    {
        public string err_msg = "";
        public icon_err()
        {
            InitializeComponent();
        }

        private void can_err_Loaded(object sender, RoutedEventArgs e)
        {
            a_caution.Begin();
        }

        public void set_msg()
        {
            ToolTipService.SetToolTip(btn_err, err_msg);
        }
    }
}
