using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SkiaSharp;
using Xunit;

// The plug-in and its stand-in keep one page's state at a time, so tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Pages and pictures that the tests start the plug-in with, in a folder of their own.
static class Pages {
    public static readonly string Folder = Directory.CreateTempSubdirectory("rbnr-tests").FullName;

    // The user's isolated store lies in the tests' folder, not in the user's own.
    static Pages() {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Folder, "store"));
    }

    public static void EmptyStore() {
        if (Directory.Exists(Path.Combine(Folder, "store"))) {
            Directory.Delete(Path.Combine(Folder, "store"), true);
        }
    }

    public static string Editor {
        get {
            string folder = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(folder, "src", "rbnr.html"))) {
                folder = Path.GetDirectoryName(folder);
            }
            return Path.Combine(folder, "src", "rbnr.html");
        }
    }

    // A PNG picture of the given size; its file: address.
    public static string Picture(string name, int width, int height) {
        string path = Path.Combine(Folder, name);
        using (SKBitmap bitmap = new SKBitmap(width, height))
        using (SKData data = SKImage.FromBitmap(bitmap).Encode(SKEncodedImageFormat.Png, 100)) {
            File.WriteAllBytes(path, data.ToArray());
        }
        return new Uri(path).AbsoluteUri;
    }

    public static string Encode(params string[] entries) {
        return string.Join("%0D%0A", entries.Select(Uri.EscapeDataString));
    }

    // A viewer page of two banners, 100 x 50, one at a time without a transition; each change
    // "Key=value" replaces or adds that key's entry, and "-Key" leaves it out.
    public static string Viewer(params string[] changes) {
        Dictionary<string, string> initParams = new Dictionary<string, string> {
            ["Source"] = Encode(Picture("a.png", 40, 20), Picture("b.png", 100, 50)),
            ["Url"] = Encode("http://a.example/", ""),
            ["Title"] = Encode("A", "B"),
            ["Window"] = "01", ["Width"] = "100", ["Height"] = "50", ["Spd"] = "0.5_3", ["Ptn"] = "1_0_1"
        };
        foreach (string change in changes) {
            if (change.StartsWith("-")) {
                initParams.Remove(change.Substring(1));
            } else {
                initParams[change.Split('=')[0]] = change.Substring(change.IndexOf('=') + 1);
            }
        }
        return Page(string.Join(",\n\t", initParams.Select(pair => pair.Key + "=" + pair.Value)));
    }

    public static string Page(string initParams) {
        string path = Path.Combine(Folder, "page" + Guid.NewGuid().ToString("N") + ".html");
        File.WriteAllText(path, "<html><body><object data=\"data:application/x-silverlight-2,\" type=\"application/x-silverlight-2\">\n"
            + "<param name=\"source\" value=\"rbnr.xap\"/>\n<param name=\"initparams\" value=\"" + initParams + "\" />\n</object>\n"
            + "<div id=\"div_preview\"></div></body></html>");
        return path;
    }
}
