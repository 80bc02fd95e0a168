/*
 * Drives the editor's save and load dialogs through Plugin actions, and each test first calls
 * Pages.EmptyStore so saves from earlier tests are not listed. Editor runs OneRow before the given
 * actions, so every run starts with one banner row holding a 40 x 20 picture. Persistence is
 * checked by opening a new Plugin on the same page and store and reading what the dialogs list.
 * Listed reads those lists for the assertions.
 */
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using Xunit;

// The save and load dialogs over isolated storage, across restarts of the plug-in.
public class DialogTests {
    /// <summary>
    /// Adds a row and types a generated PNG address into its source box; a name with a slash, such
    /// as bnr0/tb_source, reaches a box inside row 0.
    /// </summary>
    private static readonly string[] OneRow = { "click btn_add", "type bnr0/tb_source " + Pages.Picture("a.png", 40, 20) };

    private static Plugin Editor(params string[] actions) {
        return EditorTests.Editor(OneRow.Concat(actions).ToArray());
    }

    // Each listed setup's first line: "データ N　time 更新".
    private static string[] Listed(Plugin plugin) {
        // Each row of can_recent_dat must be a Panel whose first child is a TextBlock, or the
        // casts throw; with no setups listed this gives an empty array.
        return ((Panel)plugin.Find("can_recent_dat")).Children.Select(row => ((TextBlock)((Panel)row).Children[0]).Text).ToArray();
    }

    [Fact]
    public void SaveAddsNewestFirstOverwritesRenamesDeletesAndKeepsThemAcrossRestarts() {
        Pages.EmptyStore();
        // In grid mode an empty box stops the save before any dialog opens.
        Plugin plugin = Editor("click radio_display_2", "type tb_cols", "click btn_save");
        // tb_new_title belongs to the save dialog, so a null from Find shows the dialog never
        // opened, and no "script " line in the log shows the stop raised no script error.
        Assert.Null(plugin.Find("tb_new_title"));
        Assert.DoesNotContain("script ", plugin.Show());
        // Filling the column box again and going back to one-at-a-time mode lets the save dialog
        // open, and with the store emptied it shows the no-data notice.
        EditorTests.Do(plugin, "type tb_cols 2", "click radio_display_1", "click btn_save");
        Assert.True(EditorTests.Shown(plugin, "can_nodata"));
        EditorTests.Do(plugin, "type tb_new_title first", "click btn_add_save");
        Assert.Equal("データを保存しました。", EditorTests.Text(plugin, "tb_msg"));
        EditorTests.Do(plugin, "click OKButton", "type tb_size_width 200", "click btn_save", "type tb_new_title second", "click btn_add_save", "click OKButton", "click btn_save");
        Assert.False(EditorTests.Shown(plugin, "can_nodata"));
        // The list is newest first, so index 0 holds the later save, "second".
        Assert.Equal(("second", "first"), (EditorTests.Text(plugin, "title0"), EditorTests.Text(plugin, "title1")));
        Thread.Sleep(1100);
        // Typing into title1 and clicking submit1 overwrites the older setup with a new title, and
        // it keeps its place as the second row.
        EditorTests.Do(plugin, "click CancelButton", "type tb_size_width 300", "click btn_save", "type title1 first again", "click submit1", "click OKButton", "click btn_save");
        Assert.Equal("first again", EditorTests.Text(plugin, "title1"));
        Assert.NotEqual(Listed(plugin)[0].Substring(6), Listed(plugin)[1].Substring(6));
        // "renamed" is followed by OKButton, but "gone" is typed with no OK after it before
        // delete1 removes the other setup. The restart below keeps "renamed" only.
        EditorTests.Do(plugin, "type title0 renamed", "click OKButton", "click btn_save", "type title0 gone", "click delete1");
        Assert.Equal("データを削除しました。", EditorTests.Text(plugin, "tb_msg"));
        // A new Plugin reads the same store, which stands for a restart of the plug-in.
        plugin = Editor("click btn_save");
        Assert.Equal(new[] { "renamed" }, new[] { EditorTests.Text(plugin, "title0") });
        Assert.Single(Listed(plugin));
    }

    [Fact]
    public void LoadListsTheSetupsAndRebuildsTheEditorFromOne() {
        Pages.EmptyStore();
        Plugin plugin = Editor("click btn_load");
        Assert.True(EditorTests.Shown(plugin, "can_nodata"));
        // Saves one untitled setup in grid mode with three columns, the second order choice and a
        // link. It then turns the editor back to one-at-a-time mode and adds a row, so the load
        // must undo every one of these changes.
        EditorTests.Do(plugin, "click CancelButton", "type bnr0/tb_url http://a.example/", "click radio_display_2", "type tb_cols 3", "click radio_rnd_2",
            "click btn_save", "click btn_add_save", "click OKButton", "click radio_display_1", "click radio_rnd_1", "click btn_add", "click btn_load");
        // No title was typed before saving, so the row's third text shows the placeholder asking
        // for one.
        Assert.Equal("（任意のタイトルを設定してください）", ((TextBlock)((Panel)((Panel)plugin.Find("can_recent_dat")).Children[0]).Children[2]).Text);
        EditorTests.Do(plugin, "click submit0");
        Assert.Equal(("データを読み込みました。", "データを復元しました"), (EditorTests.Text(plugin, "tb_msg"), EditorTests.Text(plugin, "tb_source")));
        Assert.Equal((true, true, "3"), (((RadioButton)plugin.Find("radio_display_2")).IsChecked == true, ((RadioButton)plugin.Find("radio_rnd_2")).IsChecked == true, EditorTests.Text(plugin, "tb_cols")));
        Assert.Equal("http://a.example/", EditorTests.Text(plugin, "bnr0/tb_url"));
        // can1 is the row added after the save; loading rebuilds only the saved row.
        Assert.Null(plugin.Find("can1"));
        // Six setups lie inside a list six rows high, in both dialogs.
        EditorTests.Do(plugin, Enumerable.Repeat(new[] { "click btn_save", "click btn_add_save", "click OKButton" }, 5).SelectMany(actions => actions).Append("click btn_load").ToArray());
        // The list height is rows times 50, so 6 x 50 = 300. The same holds below after the dialog
        // is reopened as the save dialog.
        Assert.Equal(6 * 50, plugin.Find("can_recent_dat").Height);
        EditorTests.Do(plugin, "click CancelButton", "click btn_save");
        Assert.Equal(6 * 50, plugin.Find("can_recent_dat").Height);
    }

    [Fact]
    public void DeletingTheLastSetupLeavesTheNoDataNotice() {
        Pages.EmptyStore();
        // Saves one setup, reopens the save dialog, deletes it with delete0 and reopens the
        // dialog, so the store now holds nothing.
        Plugin plugin = Editor("click btn_save", "click btn_add_save", "click OKButton", "click btn_save", "click delete0", "click OKButton", "click btn_save");
        Assert.True(EditorTests.Shown(plugin, "can_nodata"));
        EditorTests.Do(plugin, "click CancelButton", "click btn_load");
        Assert.True(EditorTests.Shown(plugin, "can_nodata"));
        Assert.Empty(Listed(plugin));
    }
}
