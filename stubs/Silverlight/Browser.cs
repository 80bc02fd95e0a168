// Stand-in for the Silverlight 4 runtime, System.Windows.Browser: the page around the plug-in.
// Navigations and scripts are kept for the plug-in to print; the page's elements keep the
// properties set on them; HttpUtility hands on to System.Net.WebUtility.
using System;
using System.Collections.Generic;
using System.Net;

namespace System.Windows.Browser {
    public static class HtmlPage {
        public static HtmlWindow Window { get; internal set; } = new HtmlWindow();
        public static HtmlDocument Document { get; internal set; } = new HtmlDocument();
    }

    public sealed class HtmlWindow {
        // What the application asked of the browser, in order.
        internal readonly List<string> Asked = new List<string>();

        // A relative address is resolved against the page's own.
        public void Navigate(Uri navigateToUri, string target) {
            Uri address = HtmlPage.Document.Address != null ? new Uri(HtmlPage.Document.Address, navigateToUri) : navigateToUri;
            Asked.Add("navigate " + address + " " + target);
        }

        public object Eval(string code) {
            Asked.Add("script " + code);
            return null;
        }
    }

    public sealed class HtmlDocument {
        internal Uri Address;
        internal readonly Dictionary<string, HtmlElement> Elements = new Dictionary<string, HtmlElement>();

        public HtmlElement GetElementById(string id) {
            HtmlElement element;
            return Elements.TryGetValue(id, out element) ? element : null;
        }
    }

    public sealed class HtmlElement {
        internal readonly Dictionary<string, object> Properties = new Dictionary<string, object>();

        public void SetProperty(string name, object value) {
            Properties[name] = value;
        }

        public object GetProperty(string name) {
            object value;
            return Properties.TryGetValue(name, out value) ? value : null;
        }
    }

    public static class HttpUtility {
        public static string UrlEncode(string url) {
            return WebUtility.UrlEncode(url);
        }

        public static string UrlDecode(string url) {
            return WebUtility.UrlDecode(url);
        }

        public static string HtmlEncode(string html) {
            return WebUtility.HtmlEncode(html);
        }
    }
}
