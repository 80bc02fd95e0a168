/*
 * Control whose constructor only loads its XAML layout, giving it no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Browser;

namespace rbnr
{
	public partial class icon_click : UserControl
	{
		public icon_click()
		{
			InitializeComponent();
		}
	}
}
