// Stand-in for the Silverlight 4 runtime, System.Windows.Controls and .Controls.Primitives: the
// panels, the controls with their input events (focus, text, checks, radio groups, clicks),
// images that load on a later dispatcher turn, tooltips and child windows.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace System.Windows.Controls {
    /// <summary>
    /// Parent links follow the panels' children, the items and Content through
    /// FrameworkElement.Adopt, and Focus swaps one static focused control. Toggle buttons raise
    /// their events as IsChecked changes. An Image gets its size from its BitmapImage once a later
    /// dispatcher turn has opened it. Nothing here lays out or draws anything.
    /// </summary>
    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);

    public class TextChangedEventArgs : RoutedEventArgs {
    }

    // Adding or removing a child hands it to its parent, or takes it back.
    public sealed class UIElementCollection : Collection<UIElement> {
        private readonly FrameworkElement owner;

        internal UIElementCollection(FrameworkElement owner) {
            this.owner = owner;
        }

        protected override void InsertItem(int index, UIElement item) {
            base.InsertItem(index, item);
            owner.Adopt(item, true);
        }

        protected override void RemoveItem(int index) {
            owner.Adopt(this[index], false);
            base.RemoveItem(index);
        }

        protected override void ClearItems() {
            foreach (UIElement item in this) {
                owner.Adopt(item, false);
            }
            base.ClearItems();
        }
    }

    public sealed class ItemCollection : Collection<object> {
        private readonly FrameworkElement owner;

        internal ItemCollection(FrameworkElement owner) {
            this.owner = owner;
        }

        protected override void InsertItem(int index, object item) {
            base.InsertItem(index, item);
            owner.Adopt(item, true);
        }
    }

    [ContentProperty("Children")]
    public class Panel : FrameworkElement {
        public Panel() {
            Children = new UIElementCollection(this);
        }

        public UIElementCollection Children { get; }

        internal override IEnumerable<FrameworkElement> Logical {
            get { return Children.Cast<FrameworkElement>(); }
        }
    }

    public class Canvas : Panel {
        public static readonly DependencyProperty LeftProperty = new DependencyProperty(typeof(double), 0.0);
        public static readonly DependencyProperty TopProperty = new DependencyProperty(typeof(double), 0.0);

        public static double GetLeft(UIElement element) {
            return (double)element.GetValue(LeftProperty);
        }

        public static double GetTop(UIElement element) {
            return (double)element.GetValue(TopProperty);
        }
    }

    public class Grid : Panel {
    }

    public class Control : FrameworkElement {
        internal static Control Focused;

        public bool IsEnabled { get; set; } = true;
        public Thickness Padding { get; set; }

        // The focused element loses focus first, then this one gets it.
        public bool Focus() {
            // Focus always succeeds and returns true here, even for a disabled control;
            // Silverlight's Control.Focus returns false when the control cannot take focus, for
            // instance when IsEnabled is false.
            if (Focused != this) {
                Control left = Focused;
                Focused = this;
                left?.RaiseFocus(false);
                RaiseFocus(true);
            }
            return true;
        }
    }

    [ContentProperty("Content")]
    public class ContentControl : Control {
        private object content;

        public object Content {
            get { return content; }
            set { Adopt(content, false); content = value; Adopt(value, true); }
        }

        internal override IEnumerable<FrameworkElement> Logical {
            get { return content is FrameworkElement ? new[] { (FrameworkElement)content } : Enumerable.Empty<FrameworkElement>(); }
        }
    }

    public class UserControl : ContentControl {
    }

    // Show opens the window over the page; setting DialogResult closes it.
    public class ChildWindow : ContentControl {
        internal static readonly List<ChildWindow> Open = new List<ChildWindow>();
        private bool? dialogResult;

        public object Title { get; set; }

        public bool? DialogResult {
            get { return dialogResult; }
            set {
                dialogResult = value;
                if (Open.Remove(this)) {
                    Leave();
                }
            }
        }

        public void Show() {
            if (!Open.Contains(this)) {
                Open.Add(this);
                Join();
            }
        }
    }

    public class Button : ButtonBase {
    }

    public class CheckBox : ToggleButton {
        internal override void OnClick() {
            IsChecked = IsChecked != true;
            base.OnClick();
        }
    }

    // Checking one button of a group (its GroupName, else its parent) unchecks the others.
    public class RadioButton : ToggleButton {
        public string GroupName { get; set; }

        internal override void OnClick() {
            IsChecked = true;
            base.OnClick();
        }

        internal override void OnChecking() {
            FrameworkElement scope = this;
            while (GroupName != null && scope.Parent != null) {
                scope = scope.Parent;
            }
            IEnumerable<FrameworkElement> group = GroupName != null ? Descendants(scope) : Parent != null ? Parent.Logical : Enumerable.Empty<FrameworkElement>();
            foreach (RadioButton other in group.OfType<RadioButton>().ToList()) {
                if (other != this && other.GroupName == GroupName) {
                    other.IsChecked = false;
                }
            }
        }

        private static IEnumerable<FrameworkElement> Descendants(FrameworkElement element) {
            return element.Logical.SelectMany(child => new[] { child }.Concat(Descendants(child)));
        }
    }

    public class TextBox : Control {
        private string text = "";

        public string Text {
            get { return text; }
            set {
                if (text != value) {
                    text = value;
                    TextChanged?.Invoke(this, new TextChangedEventArgs());
                }
            }
        }

        public event TextChangedEventHandler TextChanged;
    }

    public sealed class TextBlock : FrameworkElement {
        public string Text { get; set; } = "";
        public Brush Foreground { get; set; }
        public double FontSize { get; set; }
        public FontWeight FontWeight { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public Thickness Padding { get; set; }
    }

    [ContentProperty("Items")]
    public class ItemsControl : Control {
        public ItemsControl() {
            Items = new ItemCollection(this);
        }

        public ItemCollection Items { get; }

        internal override IEnumerable<FrameworkElement> Logical {
            get { return Items.OfType<FrameworkElement>(); }
        }
    }

    public class ComboBox : ItemsControl {
        /// <summary>
        /// SelectedIndex only stores the number here and selects nothing; in Silverlight, setting
        /// it also changes the selected item.
        /// </summary>
        public int SelectedIndex { get; set; } = -1;
    }

    public class ComboBoxItem : ContentControl {
    }

    // A new source loads on a later turn of the dispatcher, never inside the assignment; a loaded
    // image is as large as it is set to be, else as large as its picture, and one that fails
    // stays 0 x 0.
    public sealed class Image : FrameworkElement {
        private ImageSource source;

        public ImageSource Source {
            get { return source; }
            set {
                source = value;
                SizeMayChange();
                BitmapImage bitmap = value as BitmapImage;
                if (bitmap != null) {
                    // No ImageOpened or ImageFailed event is raised here, unlike Silverlight's
                    // Image; a caller learns the result only through SizeChanged and the actual
                    // size.
                    Dispatcher.BeginInvoke(delegate {
                        if (source == bitmap && bitmap.Open()) {
                            SizeMayChange();
                        }
                    });
                }
            }
        }

        internal override double Actual(double set, int side) {
            BitmapImage bitmap = source as BitmapImage;
            if (bitmap == null || !bitmap.IsOpen) {
                return 0;
            }
            return double.IsNaN(set) ? (side == 0 ? bitmap.PixelWidth : bitmap.PixelHeight) : set;
        }
    }

    public static class ToolTipService {
        public static readonly DependencyProperty ToolTipProperty = new DependencyProperty(typeof(object), null);

        public static object GetToolTip(DependencyObject element) {
            return element.GetValue(ToolTipProperty);
        }

        public static void SetToolTip(DependencyObject element, object value) {
            element.SetValue(ToolTipProperty, value);
        }
    }
}

namespace System.Windows.Controls.Primitives {
    public abstract class ButtonBase : ContentControl {
        public event RoutedEventHandler Click;

        internal virtual void OnClick() {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class ToggleButton : ButtonBase {
        private bool? isChecked = false;

        public bool? IsChecked {
            get { return isChecked; }
            set {
                if (isChecked != value) {
                    isChecked = value;
                    if (value == true) {
                        OnChecking();
                        Checked?.Invoke(this, new RoutedEventArgs());
                    } else {
                        // A null IsChecked raises Unchecked here; Silverlight's ToggleButton
                        // raises its Indeterminate event for null instead.
                        Unchecked?.Invoke(this, new RoutedEventArgs());
                    }
                }
            }
        }

        public event RoutedEventHandler Checked;
        public event RoutedEventHandler Unchecked;

        internal virtual void OnChecking() {
        }
    }
}
