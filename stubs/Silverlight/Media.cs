// Stand-in for the Silverlight 4 runtime: System.Windows.Media (colours, brushes), .Media.Imaging
// (pictures sized by SkiaSharp), .Media.Animation (storyboards of key frames on the plug-in's
// clock), .Shapes and .Input (mouse events, cursors).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net.Http;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;
using SkiaSharp;

namespace System.Windows.Media {
    /// <summary>
    /// Colours and brushes only hold their values. A BitmapImage reads its bytes in one blocking
    /// call and measures them with SkiaSharp. A Storyboard schedules every key frame on the shared
    /// clock and keeps a run counter, so that Stop or a new Begin voids whatever is still due.
    /// </summary>
    public struct Color {
        public byte A, R, G, B;

        public static Color FromArgb(byte a, byte r, byte g, byte b) {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }

    public abstract class Brush : DependencyObject {
    }

    public sealed class SolidColorBrush : Brush {
        public SolidColorBrush(Color color) {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public abstract class ImageSource : DependencyObject {
    }
}

namespace System.Windows.Media.Imaging {
    public abstract class BitmapSource : ImageSource {
        public int PixelWidth { get; private protected set; }
        public int PixelHeight { get; private protected set; }
    }

    // Reads a file: or http: address and takes the picture's size from SkiaSharp.
    public sealed class BitmapImage : BitmapSource {
        private static readonly HttpClient web = new HttpClient();

        public BitmapImage(Uri uriSource) {
            UriSource = uriSource;
        }

        public Uri UriSource { get; set; }

        internal bool IsOpen { get; private set; }

        internal bool Open() {
            try {
                byte[] data = UriSource.IsFile ? File.ReadAllBytes(UriSource.LocalPath) : web.GetByteArrayAsync(UriSource).Result;
                using (SKCodec codec = SKCodec.Create(new MemoryStream(data))) {
                    PixelWidth = codec.Info.Width;
                    PixelHeight = codec.Info.Height;
                }
                return IsOpen = true;
            } catch (Exception) {
                return false;
            }
        }
    }
}

namespace System.Windows.Shapes {
    using System.Windows.Media;

    public abstract class Shape : FrameworkElement {
        public Brush Fill { get; set; }
    }

    public sealed class Rectangle : Shape {
    }
}

namespace System.Windows.Input {
    public delegate void MouseEventHandler(object sender, MouseEventArgs e);
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public class MouseEventArgs : RoutedEventArgs {
    }

    public class MouseButtonEventArgs : MouseEventArgs {
    }

    public sealed class Cursor {
    }

    public static class Cursors {
        public static Cursor Arrow { get; } = new Cursor();
    }
}

namespace System.Windows.Media.Animation {
    public struct KeyTime {
        public TimeSpan TimeSpan { get; private set; }

        public static implicit operator KeyTime(TimeSpan timeSpan) {
            return new KeyTime { TimeSpan = timeSpan };
        }
    }

    public abstract class Timeline : DependencyObject {
    }

    public enum ClockState {
        Active,
        Filling,
        Stopped
    }

    public abstract class DoubleKeyFrame : DependencyObject {
        public double Value { get; set; }
        public KeyTime KeyTime { get; set; }
    }

    public sealed class EasingDoubleKeyFrame : DoubleKeyFrame {
    }

    [ContentProperty("KeyFrames")]
    public sealed class DoubleAnimationUsingKeyFrames : Timeline {
        public Collection<DoubleKeyFrame> KeyFrames { get; } = new Collection<DoubleKeyFrame>();
    }

    // Begin gives each child's target the key frames' values as the clock reaches their KeyTime
    // and raises Completed at the last one; the values hold until Stop drops them, which also
    // cancels what is still due.
    [ContentProperty("Children")]
    public sealed class Storyboard : Timeline {
        public static readonly DependencyProperty TargetNameProperty = new DependencyProperty(typeof(string), null);
        public static readonly DependencyProperty TargetPropertyProperty = new DependencyProperty(typeof(string), null);

        private readonly List<(DependencyObject, DependencyProperty)> held = new List<(DependencyObject, DependencyProperty)>();
        private int begun;
        private bool active;

        // The control whose view holds the storyboard; target names are found from it.
        internal FrameworkElement Scope;

        public Collection<Timeline> Children { get; } = new Collection<Timeline>();

        public event EventHandler Completed;

        public void Begin() {
            Stop();
            active = true;
            int run = begun;
            TimeSpan end = TimeSpan.Zero;
            foreach (DoubleAnimationUsingKeyFrames animation in Children) {
                DependencyObject target = (DependencyObject)Scope.FindName((string)animation.GetValue(TargetNameProperty));
                DependencyProperty property = XamlView.Property((string)animation.GetValue(TargetPropertyProperty));
                held.Add((target, property));
                foreach (DoubleKeyFrame frame in animation.KeyFrames) {
                    double value = frame.Value;
                    end = frame.KeyTime.TimeSpan > end ? frame.KeyTime.TimeSpan : end;
                    // Each key frame sets its value at once when its KeyTime comes; Silverlight's
                    // EasingDoubleKeyFrame interpolates towards it from the previous value.
                    Clock.At(frame.KeyTime.TimeSpan, delegate {
                        if (run == begun) {
                            target.Animate(property, value);
                        }
                    });
                }
            }
            Clock.At(end, delegate {
                if (run == begun) {
                    active = false;
                    Completed?.Invoke(this, EventArgs.Empty);
                }
            });
        }

        // Active from Begin until Completed, then Filling while the values hold, Stopped after Stop.
        public ClockState GetCurrentState() {
            return active ? ClockState.Active : held.Count > 0 ? ClockState.Filling : ClockState.Stopped;
        }

        public void Stop() {
            begun++;
            active = false;
            foreach ((DependencyObject target, DependencyProperty property) in held) {
                target.Animate(property, null);
            }
            held.Clear();
        }
    }
}
