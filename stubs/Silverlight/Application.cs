// Stand-in for the Silverlight 4 runtime: Application with its start, resources, views and
// unhandled errors, Deployment's dispatcher, and the host's address (System.Windows.Interop).
using System;
using System.Collections.Generic;
using System.Windows.Interop;
using System.Windows.Markup;

namespace System.Windows {
    public class Application {
        public Application() {
            Current = this;
        }

        public static Application Current { get; private set; }

        public ResourceDictionary Resources { get; } = new ResourceDictionary();
        public UIElement RootVisual { get; set; }
        public SilverlightHost Host { get; } = new SilverlightHost();

        public event StartupEventHandler Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public static void LoadComponent(object component, Uri resourceLocator) {
            XamlView.Load(component, resourceLocator);
        }

        internal void Start(IDictionary<string, string> initParams) {
            Startup?.Invoke(this, new StartupEventArgs { InitParams = initParams });
        }

        // Runs what the plug-in hands the application (an input, a tick, a queued call); an
        // exception from it goes to UnhandledException, as in the plug-in.
        internal static void Guard(Action action) {
            try {
                action();
            } catch (Exception ex) {
                ApplicationUnhandledExceptionEventArgs e = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = ex };
                Current?.UnhandledException?.Invoke(Current, e);
                if (!e.Handled) {
                    Console.Error.WriteLine("unhandled error: " + ex);
                }
            }
        }
    }

    public sealed class StartupEventArgs : EventArgs {
        public IDictionary<string, string> InitParams { get; internal set; }
    }

    public sealed class ApplicationUnhandledExceptionEventArgs : EventArgs {
        public Exception ExceptionObject { get; internal set; }
        public bool Handled { get; set; }
    }

    public sealed class Deployment : DependencyObject {
        public static Deployment Current { get; } = new Deployment();
    }
}

namespace System.Windows.Interop {
    public sealed class SilverlightHost {
        public Uri Source { get; internal set; }
    }
}
