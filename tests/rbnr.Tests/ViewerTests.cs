/*
 * Drives the banner viewer through the Plugin harness with text commands such as "wait", "click"
 * and "rightclick", then checks element positions, opacities, tooltips and the harness log. Each
 * test builds a page from the Pages helpers, starts a fresh Plugin on it and reads state back by
 * element path such as "bnr0/btn_bnr". Random order is tested by restarting the plugin on the same
 * page many times.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Xunit;

// The viewer: rotation, the grid, the banner image, clicks and context menus.
public class ViewerTests {
    /// <summary>
    /// Builds a page with four pictures of distinct sizes, empty links, titles A to D, window flags
    /// all 0 and the given Ptn. Settings in changes are appended after these defaults, and the
    /// click test relies on a repeated Url and Window taking effect.
    /// </summary>
    private static string Banners(string ptn, params string[] changes) {
        return Pages.Viewer(new[] {
            "Source=" + Pages.Encode(Pages.Picture("a.png", 40, 20), Pages.Picture("b.png", 100, 50), Pages.Picture("c.png", 200, 100), Pages.Picture("d.png", 10, 10)),
            "Url=" + Pages.Encode("", "", "", ""), "Title=" + Pages.Encode("A", "B", "C", "D"), "Window=0000", "Ptn=" + ptn
        }.Concat(changes).ToArray());
    }

    /// <summary>
    /// Returns canvas left, top and opacity as one tuple, so a single Assert.Equal checks a
    /// banner's visible state; (0, 0, 1) is the shown position.
    /// </summary>
    private static (double, double, double) At(Plugin plugin, string name) {
        FrameworkElement element = plugin.Find(name);
        return (Canvas.GetLeft(element), Canvas.GetTop(element), element.Opacity);
    }

    /// <summary>
    /// The button's tooltip is the banner's title, which tells the tests which picture landed in
    /// which slot.
    /// </summary>
    private static object Title(Plugin plugin, string banner) {
        return ToolTipService.GetToolTip(plugin.Find(banner + "/btn_bnr"));
    }

    /// <summary>
    /// The middle part of Ptn picks the transition: with 1 the old banner ends at (-100, 0), with 2
    /// at (0, 50), with 3 at (-200, 0) faded out. The switch must fall between 2.9 and 4 seconds.
    /// </summary>
    [Theory]
    [InlineData("1_1_1", -100, 0, 1)]
    [InlineData("1_2_1", 0, 50, 1)]
    [InlineData("1_3_1", -200, 0, 0)]
    public void NextBannerComesInEveryIntervalByItsTransition(string ptn, double left, double top, double opacity) {
        Plugin plugin = new Plugin(Banners(ptn));
        plugin.Do("wait 2.9");
        Assert.Equal((0.0, 0.0, 1.0), At(plugin, "bnr0"));
        plugin.Do("wait 1.1");
        Assert.Equal((left, top, opacity), At(plugin, "bnr0"));
        Assert.Equal((0.0, 0.0, 1.0), At(plugin, "bnr1"));
    }

    [Theory]
    [InlineData("1_1_1")]
    [InlineData("1_3_1")]
    public void RotationWrapsBackToTheFirstAfterTheLast(string ptn) {
        Plugin plugin = new Plugin(Banners(ptn));
        // With that interval, 10 seconds reach the fourth banner and 3 more wrap round to the
        // first.
        plugin.Do("wait 10");
        Assert.Equal((0.0, 0.0, 1.0), At(plugin, "bnr3"));
        plugin.Do("wait 3");
        Assert.Equal((0.0, 0.0, 1.0), At(plugin, "bnr0"));
        Assert.NotEqual((0.0, 0.0, 1.0), At(plugin, "bnr3"));
    }

    [Fact]
    public void WithoutTransitionTheFirstBannerStays() {
        // Middle part 0 means no transition, so bnr1 stays parked at (-200, -100).
        Plugin plugin = new Plugin(Banners("1_0_1"));
        plugin.Do("wait 10");
        Assert.Equal((0.0, 0.0, 1.0), At(plugin, "bnr0"));
        Assert.Equal((-200.0, -100.0, 1.0), At(plugin, "bnr1"));
    }

    [Fact]
    public void ShuffledOrderChangesAcrossStarts() {
        string page = Banners("1_1_2");
        object first = Title(new Plugin(page), "bnr0");
        // A last part of 2 shuffles; the first title must differ in at least one of 30 fresh
        // starts.
        Assert.Contains(Enumerable.Range(0, 30), start => !Title(new Plugin(page), "bnr0").Equals(first));
    }

    [Fact]
    public void GridPlacesBannersInCellsAndKeepsFixedOnesWhileTheOthersShuffle() {
        // Cells step by banner size plus gap: 100 + 10 = 110 across and 50 + 10 = 60 down. Static
        // pins the third entry, so C stays in bnr2.
        Plugin plugin = new Plugin(Banners("2_1_1", "Group=2_2_10", "Static=--2_1-"));
        Assert.Equal(new object[] { (0.0, 0.0), (110.0, 0.0), (0.0, 60.0), (110.0, 60.0) },
            Enumerable.Range(0, 4).Select(i => (object)(Canvas.GetLeft(plugin.Find("bnr" + i)), Canvas.GetTop(plugin.Find("bnr" + i)))));
        Assert.Equal("C", Title(plugin, "bnr2"));
        string page = Banners("2_1_2", "Group=2_2_10", "Static=--2_1-");
        for (int start = 0; start < 10; start++) {
            plugin = new Plugin(page);
            Assert.Equal("C", Title(plugin, "bnr2"));
            // With shuffling, A, B and D may only swap among the unpinned cells.
            Assert.Equal(new[] { "A", "B", "D" }, new[] { "bnr0", "bnr1", "bnr3" }.Select(b => (string)Title(plugin, b)).OrderBy(t => t));
        }
    }

    [Theory]
    [InlineData(40, 20, 40, 20)]
    [InlineData(40, 100, 100, 50)]
    [InlineData(200, 20, 100, 50)]
    public void PictureSmallerThanTheBannerShrinksItOnceLoaded(int width, int height, double shownWidth, double shownHeight) {
        Plugin plugin = new Plugin(Pages.Viewer("Source=" + Pages.Encode(Pages.Picture("p" + width + "x" + height + ".png", width, height)), "Url=", "Title=", "Window=0"));
        Image image = (Image)plugin.Find("bnr0/img_bnr");
        Assert.Equal((shownWidth, shownHeight), (image.ActualWidth, image.ActualHeight));
        Assert.Equal("", ((TextBlock)plugin.Find("bnr0/tb_load_img")).Text);
        Assert.Equal(0, plugin.Find("bnr0/can_err").Opacity);
    }

    [Fact]
    public void AddressThatIsNoUrlFailsAtOnceAndAMissingPictureAfterTwentySeconds() {
        // Same address as a real picture but with a file name no Picture call used.
        string missing = Pages.Picture("gone.png", 1, 1).Replace("gone.png", "missing.png");
        Plugin plugin = new Plugin(Pages.Viewer("Source=" + Pages.Encode("no url", missing), "Ptn=2_0_1", "Group=2_1_0", "Static=-"));
        Assert.Equal(1, plugin.Find("bnr0/can_err").Opacity);
        Assert.Equal("エラー：画像が読み込めません\n設定URL[no url]", ((TextBlock)plugin.Find("bnr0/tb_err")).Text);
        // At 19 seconds the missing picture still shows the loading text; by 21 it shows the
        // error, bracketing a twenty-second timeout.
        plugin.Do("wait 19");
        Assert.Equal(0, plugin.Find("bnr1/can_err").Opacity);
        Assert.Equal("読み込み中...", ((TextBlock)plugin.Find("bnr1/tb_load_img")).Text);
        plugin.Do("wait 2");
        Assert.Equal(1, plugin.Find("bnr1/can_err").Opacity);
        Assert.Equal("エラー：画像が読み込めません\n設定URL[" + missing + "]", ((TextBlock)plugin.Find("bnr1/tb_err")).Text);
        Assert.Equal("", ((TextBlock)plugin.Find("bnr1/tb_load_img")).Text);
    }

    [Fact]
    public void ClickGoesToTheLinkInTheWindowThatItsFlagSays() {
        // Flag 0 opens the link with _self and 1 with _blank. The empty link navigates nowhere and
        // shows no error, while "no url" shows the bad-link error.
        Plugin plugin = new Plugin(Banners("2_1_1", "Group=4_1_0", "Static=---", "Url=" + Pages.Encode("http://a.example/", "http://b.example/", "", "no url"), "Window=0100"));
        foreach (string banner in new[] { "bnr0", "bnr1", "bnr2", "bnr3" }) {
            plugin.Do("click " + banner + "/btn_bnr");
        }
        Assert.Equal(new[] { "navigate http://a.example/ _self", "navigate http://b.example/ _blank" }, plugin.Show().Split('\n').Where(line => line.StartsWith("navigate")));
        Assert.Equal(0, plugin.Find("bnr2/can_err").Opacity);
        Assert.Equal("エラー：リンク先URL設定が正しくありません\n設定URL[no url]", ((TextBlock)plugin.Find("bnr3/tb_err")).Text);
    }

    [Fact]
    public void ContextMenusOpenTheLinkCopyItAndOpenTheEditor() {
        Plugin plugin = new Plugin(Pages.Viewer("Ptn=2_0_1", "Group=2_1_0", "Static=-"));
        string[] actions = { "rightclick bnr0/btn_bnr", "click mi_url_new", "rightclick bnr0/btn_bnr", "click mi_copy_url" };
        // An empty reply means the action found its element.
        Assert.All(actions, action => Assert.Equal("", plugin.Do(action)));
        Assert.EndsWith("navigate http://a.example/ _blank\nclipboard http://a.example/\n", plugin.Show());
        // bnr0's menu offers no editor entry.
        Assert.Equal("! no element mi_edit\n", plugin.Do("click mi_edit"));
        plugin.Do("rightclick bnr1/btn_bnr");
        plugin.Do("click mi_copy_url");
        plugin.Do("rightclick bnr1/btn_bnr");
        plugin.Do("click mi_edit");
        plugin.Do("rightclick can_group");
        plugin.Do("click mi_page_edit");
        // Both the banner editor and the page editor open rbnr.html from the pages folder in a new
        // window.
        string edit = "navigate " + new System.Uri(System.IO.Path.Combine(Pages.Folder, "rbnr.html")) + " _blank\n";
        Assert.EndsWith(edit + edit + "clipboard リンクが設定されていません\n", plugin.Show());
    }
}
