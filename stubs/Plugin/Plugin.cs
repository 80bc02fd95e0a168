// Stand-in for the Silverlight browser plug-in. It reads the page's
// <object type="application/x-silverlight-2">, starts rbnr.App with the object's initparams and
// source, shows the root visual, and then does what a person does: click, type, focus, check,
// select, point, right-click, wait on the plug-in's clock, show. The same class serves the tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

public sealed class Plugin {
    private readonly Application app;
    private FrameworkElement[] pointed = new FrameworkElement[0];
    private ContextMenu menu;

    public Plugin(string pagePath) {
        // The culture is fixed to invariant here, unlike the plug-in, which takes the culture of
        // the user's system, so number and date text may differ.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Uri page = new Uri(Path.GetFullPath(pagePath));
        string html = File.ReadAllText(pagePath);
        Clock.Reset();
        ChildWindow.Open.Clear();
        Control.Focused = null;
        Clipboard.Text = null;
        IsolatedStorageSettings.Restart();
        HtmlPage.Window = new HtmlWindow();
        HtmlPage.Document = new HtmlDocument { Address = page };
        foreach (Match element in Regex.Matches(html, "<\\w+[^>]*\\sid=\"([^\"]*)\"")) {
            HtmlPage.Document.Elements[element.Groups[1].Value] = new HtmlElement();
        }

        // initparams entries are split on ',', key and value on the first '=', each trimmed.
        Dictionary<string, string> initParams = new Dictionary<string, string>();
        Uri source = null;
        string plugin = Regex.Match(html, "<object[^>]*type=\"application/x-silverlight-2\"[^>]*>(.*?)</object>", RegexOptions.Singleline).Groups[1].Value;
        // Only param tags with a double-quoted name attribute followed by a double-quoted value
        // attribute are read, and only in the first such object; a browser also accepts single
        // quotes and either attribute order.
        foreach (Match param in Regex.Matches(plugin, "<param\\s+name=\"([^\"]*)\"\\s+value=\"([^\"]*)\"")) {
            string value = WebUtility.HtmlDecode(param.Groups[2].Value);
            if (param.Groups[1].Value == "source") {
                source = new Uri(page, value);
            } else if (param.Groups[1].Value == "initparams") {
                foreach (string entry in value.Split(',')) {
                    int equals = entry.IndexOf('=');
                    if (equals >= 0) {
                        initParams[entry.Substring(0, equals).Trim()] = entry.Substring(equals + 1).Trim();
                    }
                }
            }
        }

        app = new rbnr.App();
        app.Host.Source = source;
        Application.Guard(() => app.Start(initParams));
        Application.Guard(() => ((FrameworkElement)app.RootVisual).Join());
        Clock.RunUntil(Clock.Now);
    }

    // One action a line: "click NAME", "type NAME TEXT", "focus NAME", "check NAME",
    // "uncheck NAME", "select NAME INDEX", "point NAME", "rightclick NAME", "wait SECONDS", "show".
    public string Do(string line) {
        string[] words = line.TrimStart().Split(new[] { ' ' }, 3);
        if (words[0] == "" || words[0].StartsWith("#")) {
            return "";
        }
        if (words[0] == "show") {
            return Show();
        }
        if (words[0] == "wait" && words.Length > 1) {
            Clock.RunUntil(Clock.Now + TimeSpan.FromSeconds(double.Parse(words[1], CultureInfo.InvariantCulture)));
            return "";
        }
        FrameworkElement element = words.Length > 1 ? Find(words[1]) : null;
        if (element == null) {
            return "! no element " + (words.Length > 1 ? words[1] : "named") + "\n";
        }
        if (!Usable(element)) {
            return "! " + words[1] + " is hidden or disabled\n";
        }
        Action act = Act(words[0], element, words.Length > 2 ? words[2] : "");
        if (act == null) {
            return "! cannot " + words[0] + " " + words[1] + "\n";
        }
        Application.Guard(delegate {
            if (words[0] != "focus") {
                Point(element);
            }
            act();
        });
        Clock.RunUntil(Clock.Now);
        return "";
    }

    private Action Act(string verb, FrameworkElement element, string text) {
        int index;
        switch (verb) {
            case "point":
                return delegate { };
            case "click":
                if (element is ButtonBase) {
                    // A click calls OnClick directly, so no mouse-down or mouse-up events are
                    // raised on the button, unlike a real press with the pointer.
                    return delegate { ((Control)element).Focus(); ((ButtonBase)element).OnClick(); };
                }
                return element is MenuItem ? ((MenuItem)element).OnClick : (Action)null;
            case "type":
                // The whole text is set in one assignment, so text-changed handlers see a single
                // change; a person typing raises key events and one text change per keystroke.
                return element is TextBox ? delegate { ((TextBox)element).Focus(); ((TextBox)element).Text = text; } : (Action)null;
            case "focus":
                return element is Control ? delegate { ((Control)element).Focus(); } : (Action)null;
            case "check":
            case "uncheck":
                if (element is ToggleButton && !(element is RadioButton && verb == "uncheck")) {
                    return delegate { ((Control)element).Focus(); ((ToggleButton)element).IsChecked = verb == "check"; };
                }
                return null;
            case "select":
                if (element is ComboBox && int.TryParse(text, out index) && index >= 0 && index < ((ComboBox)element).Items.Count) {
                    return delegate { ((Control)element).Focus(); ((ComboBox)element).SelectedIndex = index; };
                }
                return null;
            case "rightclick":
                return delegate {
                    element.RaiseMouseRightButtonDown();
                    for (FrameworkElement owner = element; owner != null; owner = owner.Parent) {
                        ContextMenu found = ContextMenuService.GetContextMenu(owner);
                        if (found != null) {
                            menu = found;
                            found.IsOpen = true;
                            found.RaiseMouseRightButtonDown();
                            break;
                        }
                    }
                };
        }
        return null;
    }

    // The pointer enters the element and each of its ancestors that it was not over before.
    private void Point(FrameworkElement element) {
        List<FrameworkElement> chain = new List<FrameworkElement>();
        for (FrameworkElement over = element; over != null; over = over.Parent) {
            chain.Insert(0, over);
        }
        FrameworkElement[] before = pointed;
        pointed = chain.ToArray();
        foreach (FrameworkElement over in chain.Where(over => !before.Contains(over))) {
            over.RaiseMouseEnter();
        }
    }

    private static bool Usable(FrameworkElement element) {
        for (FrameworkElement over = element; over != null; over = over.Parent) {
            // Only collapsed or disabled elements are refused; unlike the plug-in's hit testing,
            // an element with IsHitTestVisible false, or one covered by another element, still
            // takes the action.
            if (over.Visibility == Visibility.Collapsed || (over is Control && !((Control)over).IsEnabled)) {
                return false;
            }
        }
        return true;
    }

    // An open menu, the open child windows from the topmost, then the root visual.
    private IEnumerable<FrameworkElement> Tops() {
        List<FrameworkElement> tops = new List<FrameworkElement>();
        if (menu != null && menu.IsOpen) {
            tops.Add(menu);
        }
        tops.AddRange(Enumerable.Reverse(ChildWindow.Open));
        tops.Add((FrameworkElement)app.RootVisual);
        return tops.Where(top => top != null);
    }

    private static IEnumerable<FrameworkElement> Below(FrameworkElement element) {
        ContextMenu attached = ContextMenuService.GetContextMenu(element);
        return attached != null && attached.IsOpen ? element.Logical.Concat(new[] { attached }) : element.Logical;
    }

    // "bnr0/tb_source" is the nearest tb_source below the nearest bnr0, entering every view.
    public FrameworkElement Find(string path) {
        IEnumerable<FrameworkElement> from = Tops();
        FrameworkElement found = null;
        foreach (string name in path.Split('/')) {
            found = from.Select(top => Search(top, name)).FirstOrDefault(element => element != null);
            if (found == null) {
                return null;
            }
            from = new[] { found };
        }
        return found;
    }

    private static FrameworkElement Search(FrameworkElement top, string name) {
        Queue<FrameworkElement> queue = new Queue<FrameworkElement>(new[] { top });
        while (queue.Count > 0) {
            FrameworkElement element = queue.Dequeue();
            if (element.Name == name) {
                return element;
            }
            foreach (FrameworkElement child in Below(element)) {
                queue.Enqueue(child);
            }
        }
        return null;
    }

    // The root visual and each open child window, an element a line, then what the application
    // asked of the browser, the page elements' properties and the clipboard's text.
    public string Show() {
        StringBuilder text = new StringBuilder();
        Print(text, (FrameworkElement)app.RootVisual, 0);
        foreach (ChildWindow window in ChildWindow.Open) {
            Print(text, window, 0);
        }
        foreach (string asked in HtmlPage.Window.Asked) {
            text.AppendLine(asked);
        }
        foreach (KeyValuePair<string, HtmlElement> element in HtmlPage.Document.Elements) {
            foreach (KeyValuePair<string, object> property in element.Value.Properties) {
                text.AppendLine("page " + element.Key + "." + property.Key + " = " + property.Value);
            }
        }
        if (Clipboard.Text != null) {
            text.AppendLine("clipboard " + Clipboard.Text);
        }
        return text.ToString();
    }

    private static void Print(StringBuilder text, FrameworkElement element, int depth) {
        if (element == null) {
            return;
        }
        text.Append(' ', depth * 2).Append(element.GetType().Name);
        if (element.Name != null) {
            text.Append(' ').Append(element.Name);
        }
        if (element.Parent is Canvas) {
            text.Append(" at ").Append(Canvas.GetLeft(element)).Append(',').Append(Canvas.GetTop(element));
        }
        if (element.ActualWidth > 0 || element.ActualHeight > 0) {
            text.Append(" size ").Append(element.ActualWidth).Append('x').Append(element.ActualHeight);
        }
        if (element.Opacity != 1) {
            text.Append(" opacity ").Append(element.Opacity);
        }
        if (element.Visibility == Visibility.Collapsed) {
            text.Append(" collapsed");
        }
        Quote(text, "title", (element as ChildWindow)?.Title);
        Quote(text, "text", (element as TextBlock)?.Text ?? (element as TextBox)?.Text);
        Quote(text, "content", (element as ContentControl)?.Content as string);
        Quote(text, "header", (element as MenuItem)?.Header);
        if (element is ToggleButton) {
            text.Append(((ToggleButton)element).IsChecked == true ? " checked" : " unchecked");
        }
        if (element is ComboBox) {
            text.Append(" selected ").Append(((ComboBox)element).SelectedIndex);
        }
        if (element is Control && !((Control)element).IsEnabled) {
            text.Append(" disabled");
        }
        Quote(text, "tooltip", ToolTipService.GetToolTip(element));
        BitmapImage picture = (element as Image)?.Source as BitmapImage;
        if (picture != null) {
            text.Append(" image ").Append(picture.UriSource).Append(picture.IsOpen ? " loaded " + picture.PixelWidth + "x" + picture.PixelHeight : " not loaded");
        }
        text.AppendLine();
        if (element.Visibility != Visibility.Collapsed) {
            foreach (FrameworkElement child in Below(element)) {
                Print(text, child, depth + 1);
            }
        }
    }

    private static void Quote(StringBuilder text, string label, object value) {
        if (value != null) {
            text.Append(' ').Append(label).Append(" \"").Append(value.ToString().Replace("\n", "\\n")).Append('"');
        }
    }
}
