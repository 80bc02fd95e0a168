/*
 * Opens the plug-in on three kinds of page and checks what it builds. On the editor page, every
 * x:Name found in edit.xaml must be findable. A default viewer page of two banners comes from
 * Pages.Viewer, and viewer pages with one broken setting come from its changes.
 */
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using Xunit;

// The plug-in starts App with the page's initparams; MainPage shows the editor, the
// banners, or the settings error.
public class StartTests {
    [Fact]
    public void EditorOpensFromItsPageWithEveryNamedElement() {
        Plugin plugin = new Plugin(Pages.Editor);
        string view = File.ReadAllText(Path.Combine(Path.GetDirectoryName(Pages.Editor), "edit.xaml"));
        // The pattern matches only names made of word characters.
        foreach (Match name in Regex.Matches(view, "x:Name=\"(\\w+)\"")) {
            Assert.NotNull(plugin.Find(name.Groups[1].Value));
        }
        Assert.Equal("", ((TextBlock)plugin.Find("tb_err")).Text);
    }

    [Fact]
    public void ViewerShowsTheFirstBannerAndParksTheOthers() {
        Plugin plugin = new Plugin(Pages.Viewer());
        FrameworkElement first = plugin.Find("bnr0"), second = plugin.Find("bnr1");
        Assert.Equal((0.0, 0.0), (Canvas.GetLeft(first), Canvas.GetTop(first)));
        // The second banner is parked at minus twice the banner size: -200 and -100 for 100 x 50.
        Assert.Equal((-200.0, -100.0), (Canvas.GetLeft(second), Canvas.GetTop(second)));
        Assert.Equal("", ((TextBlock)plugin.Find("tb_err")).Text);
    }

    [Theory]
    [InlineData("-Url")]
    [InlineData("Window=0x")]
    [InlineData("Width=abc")]
    [InlineData("Height=0")]
    [InlineData("Spd=1.2.3_3")]
    [InlineData("Spd=3")]
    [InlineData("Ptn=1_a_1")]
    [InlineData("Ptn=1_1")]
    [InlineData("Ptn=3_0_1")]
    [InlineData("Title=A")]
    [InlineData("Ptn=2_0_1", "Static=-")]
    [InlineData("Ptn=2_0_1", "Group=2_1_0")]
    [InlineData("Ptn=2_0_1", "Group=2_1_0", "Static=")]
    [InlineData("Ptn=2_0_1", "Group=2_1_0", "Static=1-")]
    public void BadSettingShowsTheSettingsErrorAndBuildsNoBanner(params string[] changes) {
        // A settings error must stop before any banner is built in either canvas.
        Plugin plugin = new Plugin(Pages.Viewer(changes));
        Assert.Equal("エラー：設定情報に誤りがあります", ((TextBlock)plugin.Find("tb_err")).Text);
        Assert.Empty(((Panel)plugin.Find("can_solo")).Children);
        Assert.Empty(((Panel)plugin.Find("can_group")).Children);
    }
}
