// Stand-in for the Silverlight Toolkit's ContextMenu (System.Windows.Controls): a menu attached to
// an element, which the plug-in opens on a right-click; an item's click runs its handler and
// closes the menu.
using System;

namespace System.Windows.Controls {
    public static class ContextMenuService {
        public static readonly DependencyProperty ContextMenuProperty = new DependencyProperty(typeof(ContextMenu), null);

        public static ContextMenu GetContextMenu(DependencyObject element) {
            return (ContextMenu)element.GetValue(ContextMenuProperty);
        }
    }

    public class ContextMenu : ItemsControl {
        private bool isOpen;

        public bool IsOpen {
            get { return isOpen; }
            set {
                bool closing = isOpen && !value;
                isOpen = value;
                if (closing) {
                    Closed?.Invoke(this, new RoutedEventArgs());
                }
            }
        }

        public event RoutedEventHandler Closed;
    }

    public class MenuItem : ItemsControl {
        public object Header { get; set; }

        public event RoutedEventHandler Click;

        internal void OnClick() {
            Click?.Invoke(this, new RoutedEventArgs());
            ContextMenu menu = Parent as ContextMenu;
            if (menu != null) {
                menu.IsOpen = false;
            }
        }
    }
}
