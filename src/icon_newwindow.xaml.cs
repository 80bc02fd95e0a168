/*
 * Icon control with no behaviour of its own beyond loading its markup when created.
 */
using System.Windows.Controls;

namespace rbnr {
    
    
    public partial class icon_newwindow : System.Windows.Controls.UserControl {
        
        public icon_newwindow() {
            InitializeComponent();
        }
    }
}
