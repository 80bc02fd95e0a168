/*
 * Drives the editor page through Plugin with text actions ("click", "type", "check", "focus",
 * "select", "wait") and checks the named elements and the plug-in's log from Show. Editor and Do
 * fail a test as soon as an action returns anything but an empty string, so a test that expects a
 * refusal calls plugin.Do itself. The preview tests take the embed HTML from tb_source, write it
 * into a page and open that page in a second Plugin, so what the editor produces is checked by the
 * viewer that reads it.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Xunit;

// The editor opened from src/rbnr.html, driven as a person would, and an error in a handler.
public class EditorTests {
    /// <summary>
    /// Each call opens a new Plugin on the editor page; only the isolated store carries anything
    /// from one call to the next.
    /// </summary>
    internal static Plugin Editor(params string[] actions) {
        Plugin plugin = new Plugin(Pages.Editor);
        Do(plugin, actions);
        return plugin;
    }

    internal static void Do(Plugin plugin, params string[] actions) {
        // Plugin.Do returns "" on success and a message otherwise, such as "! bnr0/check_static is
        // hidden or disabled\n". Assert.All checks every action and reports each one that fails.
        Assert.All(actions, action => Assert.Equal("", plugin.Do(action)));
    }

    internal static string Text(Plugin plugin, string name) {
        FrameworkElement element = plugin.Find(name);
        // An element that is neither a TextBox nor a TextBlock makes the cast throw.
        return element is TextBox ? ((TextBox)element).Text : ((TextBlock)element).Text;
    }

    // The message of an error icon, or null while it is hidden.
    private static object Error(Plugin plugin, string icon) {
        FrameworkElement shown = plugin.Find(icon);
        // The btn_err child is looked up only for a visible icon, so a hidden icon gives null
        // whatever its tooltip holds.
        return shown.Visibility == Visibility.Visible ? ToolTipService.GetToolTip(plugin.Find(icon + "/btn_err")) : null;
    }

    internal static bool Shown(Plugin plugin, string name) {
        return plugin.Find(name).Visibility == Visibility.Visible;
    }

    private static double Top(Plugin plugin, string name) {
        return Canvas.GetTop(plugin.Find(name));
    }

    /// <summary>
    /// Row 0 has a 40 x 20 picture and a title and link holding a comma, quotes and an ampersand,
    /// which the viewer tests below read back unchanged. Row 1 has a 100 x 50 picture and its
    /// window box checked. The banner size is 100 x 50.
    /// </summary>
    private static readonly string[] TwoRows = {
        "click btn_add", "click btn_add",
        "type bnr0/tb_source " + Pages.Picture("a.png", 40, 20), "type bnr0/tb_title A, \"a\"", "type bnr0/tb_url http://a.example/?x=1&y=2",
        "type bnr1/tb_source " + Pages.Picture("b.png", 100, 50), "type bnr1/tb_title B", "type bnr1/tb_url http://b.example/", "check bnr1/check_window",
        "type tb_size_width 100", "type tb_size_height 50"
    };

    /// <summary>
    /// Adds grid mode, padding 10 and the second order choice, and fixes row 1 at position 2, 1;
    /// the last action moves focus onto tb_padding.
    /// </summary>
    private static readonly string[] GridWithFixedSecondRow = TwoRows.Concat(new[] {
        "click radio_display_2", "type tb_padding 10", "click radio_rnd_2",
        "check bnr1/check_static", "type bnr1/tb_static1 2", "type bnr1/tb_static2 1", "focus tb_padding"
    }).ToArray();

    [Fact]
    public void RowsAreAddedCheckedSwappedAndDeleted() {
        // With three rows and only row 0 checked, btn_change stays disabled until a second row is
        // checked.
        Plugin plugin = Editor("click btn_add", "click btn_add", "click btn_add", "check check0");
        Assert.False(((Control)plugin.Find("btn_change")).IsEnabled);
        Do(plugin, "check check2", "click btn_change");
        // Rows stand 110 apart, so top = place x 110. Swapping rows 0 and 2 puts can0 at 220 and
        // can2 at 0.
        Assert.Equal((220.0, 110.0, 0.0), (Top(plugin, "can0"), Top(plugin, "can1"), Top(plugin, "can2")));
        Do(plugin, "check check1", "click btn_delete");
        // Deleting row 1 hides can1 and moves can0 up one place, from 220 to 110; can2 stays at 0.
        Assert.Equal((110.0, 0.0), (Top(plugin, "can0"), Top(plugin, "can2")));
        Assert.False(Shown(plugin, "can1"));
        Assert.Null(Error(plugin, "err_bnr"));
        Do(plugin, "check check0", "check check2", "click btn_delete");
        // Deleting the last two rows leaves no banner, which shows the err_bnr error.
        Assert.Equal("エラー：バナーを追加してください", Error(plugin, "err_bnr"));
    }

    [Fact]
    public void RowFieldsShowTheImageTheCautionTheTooltipAndTheLink() {
        string picture = Pages.Picture("a.png", 40, 20);
        Plugin plugin = Editor("click btn_add", "focus bnr0/tb_source");
        // While the source box has focus it is empty, not showing its hint, and tb_img shows the
        // placeholder text.
        Assert.Equal(("", "ここに画像が表示されます"), (Text(plugin, "bnr0/tb_source"), Text(plugin, "bnr0/tb_img")));
        Do(plugin, "type bnr0/tb_source " + picture, "type bnr0/tb_title A", "type bnr0/tb_url http://a.example/", "focus tb_size_width");
        Image image = (Image)plugin.Find("bnr0/img_main");
        // A picture that loads is shown at full opacity, and the placeholder text is cleared.
        Assert.Equal((picture, 1.0, ""), (((System.Windows.Media.Imaging.BitmapImage)image.Source).UriSource.AbsoluteUri, image.Opacity, Text(plugin, "bnr0/tb_img")));
        // The row's title becomes the tooltip of both the image and its button.
        Assert.Equal(("A", "A"), (ToolTipService.GetToolTip(image), ToolTipService.GetToolTip(plugin.Find("bnr0/btn_main"))));
        Assert.False(Shown(plugin, "bnr0/caution_img"));
        // The first click on the button follows the link. Once the link is "no url", the second
        // click logs no navigation, so the log still ends with the first one. An address ending in
        // .gif makes the caution mark show.
        Do(plugin, "click bnr0/btn_main", "type bnr0/tb_url no url", "click bnr0/btn_main", "type bnr0/tb_source " + picture.Replace(".png", ".gif"), "focus tb_size_width");
        Assert.EndsWith("navigate http://a.example/ _blank\n", plugin.Show());
        Assert.True(Shown(plugin, "bnr0/caution_img"));
        Do(plugin, "type bnr0/tb_source no address", "focus tb_size_width");
        // An address that loads no picture hides the image with opacity 0 and says the image can't
        // be read.
        Assert.Equal((0.0, "画像が読み込めません"), (image.Opacity, Text(plugin, "bnr0/tb_img")));
        Do(plugin, "type bnr0/tb_source", "type bnr0/tb_url", "focus tb_size_width");
        // With focus gone, the empty source box shows its hint text in place of an address.
        Assert.Equal("JPG/PNG画像のURLを設定してください", Text(plugin, "bnr0/tb_source"));
        // With both the source and the link empty, the row's button is hidden.
        Assert.False(Shown(plugin, "bnr0/btn_main"));
    }

    [Theory]
    [InlineData("tb_size_width", "abc", "err_size", "エラー：バナーサイズ「横」は1以上の半角数字で記入してください（整数のみ）")]
    [InlineData("tb_size_height", "0", "err_size", "エラー：バナーサイズ「縦」は1以上の半角数字で記入してください（整数のみ）")]
    [InlineData("tb_cols", "0", "err_group1", "エラー：バナー掲載数「横」は1以上の半角数字で記入してください（整数のみ）")]
    [InlineData("tb_padding", "-1", "err_group2", "エラー：バナーの間隔は0以上の半角数字で記入してください（整数のみ）")]
    [InlineData("tb_spd_move", "1.2.3", "err_solo2", "エラー：移動速度は0より大きい半角数字で記入してください（小数点以下設定可能）")]
    [InlineData("tb_spd_stay", ".", "err_solo2", "エラー：静止時間は0より大きい半角数字で記入してください（小数点以下設定可能）")]
    [InlineData("tb_spd_stay", "x", "err_solo2", "エラー：静止時間は0より大きい半角数字で記入してください（小数点以下設定可能）")]
    [InlineData("tb_padding", "0", "err_group2", null)]
    [InlineData("tb_spd_move", "5.", "err_solo2", null)]
    [InlineData("tb_spd_stay", ".5", "err_solo2", null)]
    public void SettingsAreCheckedAsTyped(string box, string typed, string icon, string message) {
        // Boxes with an err_group icon are shown only in grid mode and the others only in
        // one-at-a-time mode, and Do refuses a hidden box. The cases show the ranges: padding
        // accepts 0 but not -1, and a speed accepts "5." and ".5" but not "." or "1.2.3".
        Plugin plugin = Editor(icon.StartsWith("err_group") ? "click radio_display_2" : "click radio_display_1");
        Do(plugin, "type " + box + " " + typed);
        // A null message means the icon stays hidden.
        Assert.Equal(message, Error(plugin, icon));
    }

    [Fact]
    public void ValueOverItsLimitIsCutAndTheGridShowsItsSize() {
        // Values past a box's limit are capped: 100000 and 12345678901 become 9999 and 100 rows
        // become 99, while 1.25 stays as typed.
        Plugin plugin = Editor("type tb_size_width 100000", "type tb_size_height 12345678901", "type tb_spd_move 1.25", "click radio_display_2", "type tb_rows 100", "type tb_cols 3", "type tb_padding 10");
        Assert.Equal(("9999", "9999", "1.25", "99"), (Text(plugin, "tb_size_width"), Text(plugin, "tb_size_height"), Text(plugin, "tb_spd_move"), Text(plugin, "tb_rows")));
        Do(plugin, "type tb_size_width 100", "type tb_size_height 50", "type tb_rows 2");
        // With 2 rows, 3 columns, 100 x 50 banners and padding 10, the height is 2 x 50 + 10 = 110
        // and the width is 3 x 100 + 2 x 10 = 320.
        Assert.Equal(("縦 110 ピクセル", "横 320 ピクセルです"), (Text(plugin, "tb_group_size1"), Text(plugin, "tb_group_size2")));
    }

    [Fact]
    public void ModesShowTheirSettingsAndOrderEnablesFixedPositions() {
        Plugin plugin = Editor("click btn_add", "click radio_display_2");
        // Grid mode shows the group settings, the random-order text and the row's fixed-position
        // panel.
        Assert.Equal(new[] { true, true, true, false, false, true }, new[] { "can_group1", "can_group2", "tb_group_rnd", "can_solo1", "can_solo2", "bnr0/can_static" }.Select(name => Shown(plugin, name)));
        Assert.Equal(263, Top(plugin, "can_order"));
        // With the first order choice the fixed-position box is off, so Do returns the refusal
        // instead of "".
        Assert.Equal("! bnr0/check_static is hidden or disabled\n", plugin.Do("check bnr0/check_static"));
        Do(plugin, "click radio_rnd_2", "check bnr0/check_static", "type bnr0/tb_static1 3", "type bnr0/tb_static2 2");
        // Row 3 lies outside the range that the message gives, 1 to 2.
        Assert.Equal("エラー：位置固定「縦」は1以上、2以下の数値で記入してください（整数のみ）", Error(plugin, "bnr0/err_static"));
        // An over-long entry also fails the range check; it is not accepted as a large row.
        Do(plugin, "type bnr0/tb_static1 1", "type bnr0/tb_static1 12345678901");
        Assert.Equal("エラー：位置固定「縦」は1以上、2以下の数値で記入してください（整数のみ）", Error(plugin, "bnr0/err_static"));
        Do(plugin, "click radio_rnd_1");
        // Going back to the first order choice disables the fixed-position boxes again.
        Assert.False(((Control)plugin.Find("bnr0/tb_static1")).IsEnabled);
        Do(plugin, "click radio_display_1");
        // One-at-a-time mode hides the group settings and the fixed-position panel and shows the
        // solo settings.
        Assert.Equal(new[] { false, false, true, true, false }, new[] { "can_group1", "tb_group_rnd", "can_solo1", "can_solo2", "bnr0/can_static" }.Select(name => Shown(plugin, name)));
    }

    [Fact]
    public void PreviewGivesTheEmbedHtmlThatTheViewerShows() {
        Plugin plugin = Editor(TwoRows.Concat(new[] { "click btn_preview" }).ToArray());
        string html = Text(plugin, "tb_source");
        // The preview writes the same HTML into the page's div_preview, as the log shows.
        Assert.Contains("page div_preview.innerHTML = " + html, plugin.Show());
        // Window=01 matches row 1 alone having its window box checked.
        Assert.Contains("Window=01,Width=100,Height=50,Spd=0.5_3,Ptn=1_1_1\" />", html);
        string page = Path.Combine(Pages.Folder, "preview.html");
        File.WriteAllText(page, "<html><body>" + html + "</body></html>");
        Plugin viewer = new Plugin(page);
        // After banner 0 is clicked, "wait 4" lets banner 1 come in at 0,0. At start-up,
        // StartTests shows that banner parked off the canvas.
        Do(viewer, "click bnr0/btn_bnr", "wait 4", "click bnr1/btn_bnr");
        Assert.Equal((0.0, 0.0), (Canvas.GetLeft(viewer.Find("bnr1")), Canvas.GetTop(viewer.Find("bnr1"))));
        Assert.Equal(("A, \"a\"", "B"), (ToolTipService.GetToolTip(viewer.Find("bnr0/btn_bnr")), ToolTipService.GetToolTip(viewer.Find("bnr1/btn_bnr"))));
        // Row 0 opens its link in the same window (_self) and row 1 in a new one (_blank). The
        // link's query reaches the viewer as typed.
        Assert.EndsWith("navigate http://a.example/?x=1&y=2 _self\nnavigate http://b.example/ _blank\n", viewer.Show());
    }

    [Fact]
    public void GridPreviewFillsTheFreeCellsFromTheLastAndTheViewerKeepsTheFixedOne() {
        Plugin plugin = Editor(GridWithFixedSecondRow.Concat(new[] { "click btn_preview" }).ToArray());
        string html = Text(plugin, "tb_source");
        // Window holds one entry per cell of the 2 x 2 grid, so there are four entries where
        // TwoRows gives two.
        Assert.Contains("Window=0111,Width=100,Height=50,Spd=0.5_3,Group=2_2_10,Static=-2_1-2_2-1_2,Ptn=2_1_2\" />", html);
        string page = Path.Combine(Pages.Folder, "grid.html");
        File.WriteAllText(page, "<html><body>" + html + "</body></html>");
        Plugin viewer = new Plugin(page);
        // The third banner shows B, row 1's title.
        Assert.Equal("B", ToolTipService.GetToolTip(viewer.Find("bnr2/btn_bnr")));
        // bnr2 stands at left 0 and top 50 + 10 = 60, the second grid row and first column with
        // padding 10.
        Assert.Equal((0.0, 60.0), (Canvas.GetLeft(viewer.Find("bnr2")), Canvas.GetTop(viewer.Find("bnr2"))));
    }

    [Fact]
    public void PreviewIsRefusedForARowWithoutImageOrTwoRowsOnOnePositionUntilMended() {
        const string refused = "（設定が正しくないため、プレビューを作成できません）";
        Plugin plugin = Editor("click btn_add", "click btn_preview");
        Assert.Equal(refused, Text(plugin, "tb_source"));
        // A row with no image address stops the preview and shows the row's image error.
        Assert.Equal("エラー：画像のURLを設定してください", Error(plugin, "bnr0/err_img"));
        plugin = Editor(GridWithFixedSecondRow.Concat(new[] { "check bnr0/check_static", "type bnr0/tb_static1 2", "type bnr0/tb_static2 1", "click btn_preview" }).ToArray());
        Assert.Equal(refused, Text(plugin, "tb_source"));
        // Both rows are now fixed at 2, 1, so the preview is refused and the clash is shown on row
        // 1.
        Assert.Equal("エラー：「位置設定」が同じものがあります", Error(plugin, "bnr1/err_static"));
        // Row 3 lies outside the grid, so the preview is still refused; only row 1 gives a
        // preview.
        Do(plugin, "type bnr0/tb_static1 3", "click btn_preview");
        Assert.Equal(refused, Text(plugin, "tb_source"));
        Do(plugin, "type bnr0/tb_static1 1", "click btn_preview");
        Assert.StartsWith("<object", Text(plugin, "tb_source"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CopyAndPasteRestoresEverySettingAndRow(bool grid) {
        // The solo case also sets cb_a and the stay time, so the paste must bring them back.
        Plugin plugin = Editor((grid ? GridWithFixedSecondRow : TwoRows.Concat(new[] { "select cb_a 3", "type tb_spd_stay 5" })).Concat(new[] { "click btn_preview", "click btn_copy" }).ToArray());
        // Copy puts tb_source's text on the clipboard, which the log records.
        Assert.EndsWith("clipboard " + Text(plugin, "tb_source") + "\n", plugin.Show());
        // Every setting is changed and a third row added before pasting, so each value checked
        // below differs from what was set last.
        Do(plugin, "click radio_display_1", "select cb_a 1", "type tb_spd_stay 3", "type tb_size_width 300", "click radio_display_2", "type tb_rows 3",
            "click radio_rnd_" + (grid ? 1 : 2), "click radio_display_" + (grid ? 1 : 2), "click btn_add", "click btn_paste");
        Assert.Equal("データを復元しました", Text(plugin, "tb_source"));
        // Grid mode brings back 2 rows. The solo preview HTML carries no Group entry, so the 3
        // typed before the paste remains.
        Assert.Equal(new[] { "100", "50", grid ? "2" : "3" }, new[] { "tb_size_width", "tb_size_height", "tb_rows" }.Select(name => Text(plugin, name)));
        Assert.Equal(new bool?[] { !grid, grid, !grid, grid }, new[] { "radio_display_1", "radio_display_2", "radio_rnd_1", "radio_rnd_2" }.Select(name => ((ToggleButton)plugin.Find(name)).IsChecked));
        if (!grid) {
            Assert.Equal((3, "5"), (((ComboBox)plugin.Find("cb_a")).SelectedIndex, Text(plugin, "tb_spd_stay")));
        }
        // The paste rebuilds two rows and drops the third.
        Assert.Null(plugin.Find("can2"));
        Assert.Equal(new[] { "http://a.example/?x=1&y=2", "A, \"a\"", "http://b.example/", "B" }, new[] { "bnr0/tb_url", "bnr0/tb_title", "bnr1/tb_url", "bnr1/tb_title" }.Select(name => Text(plugin, name)));
        Assert.Equal(new bool?[] { false, true, false, grid }, new[] { "bnr0/check_window", "bnr1/check_window", "bnr0/check_static", "bnr1/check_static" }.Select(name => ((ToggleButton)plugin.Find(name)).IsChecked));
        Assert.Equal(grid ? "2_1" : "_", Text(plugin, "bnr1/tb_static1") + "_" + Text(plugin, "bnr1/tb_static2"));
        Do(plugin, "type tb_source hello", "click btn_copy", "click btn_paste");
        // Text that holds no setup is refused with this message in tb_source.
        Assert.Equal("データ形式が正しくないため、データを読み込めませんでした", Text(plugin, "tb_source"));
    }

    [Fact]
    public void AboutOpensTheMakersPageInANewWindow() {
        Assert.EndsWith("navigate http://www.maker.example/rbnr/ _blank\n", Editor("click btn_about").Show());
    }

    [Fact]
    public void ErrorInAHandlerReachesThePageAsAScriptErrorAndTheEditorGoesOn() {
        // A param whose value holds only Source=a makes the paste throw a null reference, and the
        // plug-in hands that to the page as a single script line.
        Plugin plugin = Editor("type tb_source <param name=\"initparams\" value=\"Source=a\" />", "click btn_copy", "click btn_paste");
        string script = plugin.Show().Split('\n').Single(line => line.StartsWith("script "));
        Assert.StartsWith("script throw new Error(\"Unhandled Error in Silverlight Application Object reference not set to an instance of an object.", script);
        // Substring(24, Length - 27) takes the text between the opening "script throw new Error("
        // plus its quote (24 characters) and the closing quote, bracket and semicolon (3). Any
        // quote inside the message would end the script string early.
        Assert.DoesNotContain("\"", script.Substring(24, script.Length - 27));
        Do(plugin, "click btn_add");
        // After the error the editor still adds a row.
        Assert.NotNull(plugin.Find("bnr0/tb_source"));
    }
}
