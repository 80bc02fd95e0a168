/*
 * A child window that shows one message: callers set msg, then call set_msg to copy it into the
 * text block before Show, and either button closes it.
 */
using System.Windows;
using System.Windows.Controls;

namespace rbnr
{
    public partial class cw_msg : ChildWindow
    {
        public cw_msg()
        {
            InitializeComponent();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }



        public string msg;

        public void set_msg()
        {
            tb_msg.Text = msg;
        }
    }
}
