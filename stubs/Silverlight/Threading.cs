// Stand-in for the Silverlight 4 runtime, System.Windows.Threading: the dispatcher's queue and
// its timers run on the plug-in's own clock, which the plug-in moves on without real waiting.
using System;
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Threading {
    public sealed class Dispatcher {
        internal static readonly Dispatcher Main = new Dispatcher();

        public void BeginInvoke(Action a) {
            Clock.At(TimeSpan.Zero, a);
        }
    }

    public class DispatcherTimer {
        private int started;

        public TimeSpan Interval { get; set; }
        public bool IsEnabled { get; private set; }

        public event EventHandler Tick;

        public void Start() {
            IsEnabled = true;
            Next(++started);
        }

        public void Stop() {
            IsEnabled = false;
            started++;
        }

        // A zero interval ticks once a frame, as in the plug-in.
        private void Next(int run) {
            Clock.At(Interval > TimeSpan.Zero ? Interval : TimeSpan.FromMilliseconds(16), delegate {
                if (IsEnabled && run == started) {
                    Next(run);
                    Tick?.Invoke(this, EventArgs.Empty);
                }
            });
        }
    }

    // The plug-in's clock: what is due runs in time order, then in the order it was asked for.
    internal static class Clock {
        private static readonly SortedDictionary<(TimeSpan, long), Action> due = new SortedDictionary<(TimeSpan, long), Action>();
        private static long asked;

        internal static TimeSpan Now { get; private set; }

        internal static void At(TimeSpan delay, Action a) {
            due.Add((Now + delay, asked++), a);
        }

        internal static void Reset() {
            due.Clear();
            Now = TimeSpan.Zero;
        }

        internal static void RunUntil(TimeSpan until) {
            while (due.Count > 0) {
                KeyValuePair<(TimeSpan, long), Action> next = due.First();
                if (next.Key.Item1 > until) {
                    break;
                }
                due.Remove(next.Key);
                if (next.Key.Item1 > Now) {
                    Now = next.Key.Item1;
                }
                Application.Guard(next.Value);
            }
            if (until > Now) {
                Now = until;
            }
        }
    }
}
