// Stand-in for the Silverlight 4 runtime, System.Windows: dependency properties with animated
// values over base values, the element tree with its names, Loaded and SizeChanged, and the
// small value types that rbnr and its views use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;

namespace System.Windows {
    /// <summary>
    /// Each object keeps an animated layer of values over its set values. Elements link to their
    /// parents through Adopt and are loaded by Join. Because no layout pass runs, they report size
    /// changes straight from their Width and Height setters.
    /// </summary>
    public sealed class DependencyProperty {
        internal readonly Type Type;
        internal readonly object Default;

        internal DependencyProperty(Type type, object defaultValue) {
            Type = type;
            Default = defaultValue;
        }
    }

    public class DependencyObject {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();
        private readonly Dictionary<DependencyProperty, object> animated = new Dictionary<DependencyProperty, object>();

        public Dispatcher Dispatcher {
            get { return Dispatcher.Main; }
        }

        // An animation's value, where one is held, shows over the base value.
        public object GetValue(DependencyProperty dp) {
            object value;
            if (animated.TryGetValue(dp, out value) || values.TryGetValue(dp, out value)) {
                return value;
            }
            return dp.Default;
        }

        public void SetValue(DependencyProperty dp, object value) {
            // Any value is stored, whatever the property's Type; Silverlight's SetValue throws
            // ArgumentException for a value of the wrong type.
            values[dp] = value;
        }

        // null drops the animation's value, so the base value shows again.
        internal void Animate(DependencyProperty dp, object value) {
            if (value == null) {
                animated.Remove(dp);
            } else {
                animated[dp] = value;
            }
        }
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
    public delegate void SizeChangedEventHandler(object sender, SizeChangedEventArgs e);
    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class RoutedEventArgs : EventArgs {
    }

    public class SizeChangedEventArgs : RoutedEventArgs {
    }

    public enum Visibility {
        Visible,
        Collapsed
    }

    public enum TextAlignment {
        Center,
        Left,
        Right
    }

    public struct Thickness {
        public double Left, Top, Right, Bottom;

        public Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength) {
        }

        public Thickness(double left, double top, double right, double bottom) {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    public struct FontWeight {
        internal int Weight;
    }

    public static class FontWeights {
        public static FontWeight Bold {
            get { return new FontWeight { Weight = 700 }; }
        }
    }

    public class UIElement : DependencyObject {
        public static readonly DependencyProperty OpacityProperty = new DependencyProperty(typeof(double), 1.0);

        public double Opacity {
            get { return (double)GetValue(OpacityProperty); }
            set { SetValue(OpacityProperty, value); }
        }

        /// <summary>
        /// Visibility is a plain property here and changes neither ActualWidth nor ActualHeight; in
        /// Silverlight a collapsed element takes no space in layout.
        /// </summary>
        public Visibility Visibility { get; set; }

        public event RoutedEventHandler GotFocus;
        public event RoutedEventHandler LostFocus;
        public event MouseEventHandler MouseEnter;
        public event MouseButtonEventHandler MouseRightButtonDown;

        internal void RaiseFocus(bool got) {
            (got ? GotFocus : LostFocus)?.Invoke(this, new RoutedEventArgs());
        }

        internal void RaiseMouseEnter() {
            MouseEnter?.Invoke(this, new MouseEventArgs());
        }

        internal void RaiseMouseRightButtonDown() {
            MouseRightButtonDown?.Invoke(this, new MouseButtonEventArgs());
        }
    }

    public class FrameworkElement : UIElement {
        private double width = double.NaN, height = double.NaN, shownWidth, shownHeight;
        private bool loaded;

        // The names of the view that LoadComponent built into this element, if it is a component.
        internal Dictionary<string, object> Names;

        public string Name { get; set; }
        public Thickness Margin { get; set; }
        public Cursor Cursor { get; set; }
        public Style Style { get; set; }
        public ResourceDictionary Resources { get; } = new ResourceDictionary();
        public FrameworkElement Parent { get; internal set; }

        public double Width {
            get { return width; }
            set { width = value; SizeMayChange(); }
        }

        public double Height {
            get { return height; }
            set { height = value; SizeMayChange(); }
        }

        public double ActualWidth {
            get { return Actual(Width, 0); }
        }

        public double ActualHeight {
            get { return Actual(Height, 1); }
        }

        public event RoutedEventHandler Loaded;
        public event SizeChangedEventHandler SizeChanged;

        // Without a layout pass, an element is as large as it is set to be.
        internal virtual double Actual(double set, int side) {
            return double.IsNaN(set) ? 0 : set;
        }

        internal void SizeMayChange() {
            if (ActualWidth != shownWidth || ActualHeight != shownHeight) {
                shownWidth = ActualWidth;
                shownHeight = ActualHeight;
                // SizeChanged is raised inside the Width, Height or Source setter here, whereas
                // Silverlight raises it after a layout pass.
                SizeChanged?.Invoke(this, new SizeChangedEventArgs());
            }
        }

        internal virtual IEnumerable<FrameworkElement> Logical {
            get { return Enumerable.Empty<FrameworkElement>(); }
        }

        // The names of the view this element belongs to, then the elements named at run time
        // below that view, without entering another control's own view.
        public object FindName(string name) {
            FrameworkElement owner = this;
            while (owner.Names == null && owner.Parent != null) {
                owner = owner.Parent;
            }
            object found;
            if (owner.Names != null && owner.Names.TryGetValue(name, out found)) {
                return found;
            }
            return owner.FindBelow(name);
        }

        private FrameworkElement FindBelow(string name) {
            foreach (FrameworkElement child in Logical) {
                if (child.Name == name) {
                    return child;
                }
                FrameworkElement found = child.Names == null ? child.FindBelow(name) : null;
                if (found != null) {
                    return found;
                }
            }
            return null;
        }

        // Joining the shown tree raises Loaded, the element's own first, then its children's.
        internal void Join() {
            if (!loaded) {
                loaded = true;
                Loaded?.Invoke(this, new RoutedEventArgs());
                foreach (FrameworkElement child in Logical.ToList()) {
                    child.Join();
                }
            }
        }

        internal void Leave() {
            loaded = false;
            foreach (FrameworkElement child in Logical) {
                child.Leave();
            }
        }

        // Hands a child to this parent, or takes it back, as collections and Content change.
        internal void Adopt(object child, bool adopt) {
            FrameworkElement element = child as FrameworkElement;
            if (element != null) {
                // An element that already has a parent is silently moved here; Silverlight throws
                // InvalidOperationException when an element is added as the child of a second
                // parent.
                element.Parent = adopt ? this : null;
                if (!adopt) {
                    element.Leave();
                } else if (loaded) {
                    element.Join();
                }
            }
        }
    }

    public sealed class Style {
        public Type TargetType { get; set; }
    }

    public sealed class ResourceDictionary {
        private readonly Dictionary<object, object> items = new Dictionary<object, object>();

        public object this[object key] {
            get { object value; return items.TryGetValue(key, out value) ? value : null; }
        }

        public void Add(object key, object value) {
            items.Add(key, value);
        }
    }

    public static class Clipboard {
        internal static string Text;

        /// <summary>
        /// Any call may set the text here; Silverlight allows clipboard access only during a
        /// user-initiated action and otherwise throws SecurityException.
        /// </summary>
        public static void SetText(string text) {
            Text = text;
        }

        public static string GetText() {
            return Text ?? "";
        }

        public static bool ContainsText() {
            return !string.IsNullOrEmpty(Text);
        }
    }
}
