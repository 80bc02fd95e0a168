using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Browser;

namespace rbnr
{
    public partial class App : Application
    {

        public App()
        {
            // Handlers are attached before InitializeComponent so startup, exit and unhandled
            // errors are all routed here.
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            MainPage mp = new MainPage();
            // Host init parameters are handed to the page before it becomes the root visual, so
            // the page can read them from its own load handlers.
            mp.args = (Dictionary<string, string>)e.InitParams;
            this.RootVisual = mp;
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // If the app is running outside of the debugger then report the exception using
            // the browser's exception mechanism. On IE this will display it a yellow alert 
            // icon in the status bar and Firefox will display a script error.
            if (!System.Diagnostics.Debugger.IsAttached)
            {

                // NOTE: This will allow the application to continue running after an exception has been thrown
                // but not handled. 
                e.Handled = true;
                // Reporting is queued on the dispatcher so it runs after the current handler
                // returns, not inside the failing call stack.
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }

        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {

                // Escapes backslashes, swaps double quotes for single quotes and turns line breaks
                // into \n so the text stays inside one double-quoted JavaScript string literal.
                string errorMsg = (e.ExceptionObject.Message + e.ExceptionObject.StackTrace).Replace("\\", "\\\\").Replace('"', '\'').Replace("\r\n", @"\n").Replace("\n", @"\n");
                
                // Throwing from script makes the browser show a script error, and any failure of
                // that call is swallowed.
                HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
