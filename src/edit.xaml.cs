/*
 * Manages a Silverlight editor for a list of banner rows, checks the shared settings, and turns
 * them into either an HTML object tag for preview or a shorter save string. Each row is a Canvas
 * holding a CheckBox and an edit_bnr, and all three are named with the same index suffix so later
 * code can find them again with FindName. Deleted rows are hidden rather than removed, so most
 * loops walk every index up to bnr_count and skip the hidden ones. Preview and save fill the
 * shared dat_* and get_* fields in a fixed order: check_input, preview_set_bnr, preview_sort,
 * preview_set_ptn, preview_set_number, then a build method. rebuild runs that format in reverse,
 * from pasted HTML or loaded save text, and recreates the rows.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Browser;

namespace rbnr
{
    public partial class edit : UserControl
    {
        // Width/Height/Row/Column/padding/Scroll Count/Move Count/stop（共通設定）
        private string[,] textbox_list_basic =
        {	// TextBox Name,エラー表示用のメッセージ,入力チェック１（０：数値のみ／１：小数点以下あり）,エラー表示位置,制限値
            {"tb_size_height","バナーサイズ「縦」","0","err_size","9999"},
	        {"tb_size_width","バナーサイズ「横」","0","err_size","9999"},
	        {"tb_rows","バナー掲載数「縦」","0","err_group1","99"},
	        {"tb_cols","バナー掲載数「横」","0","err_group1","99"},
            {"tb_padding","バナーの間隔","2","err_group2","99"},
            {"tb_spd_move","移動速度","1","err_solo2","99"},
            {"tb_spd_stay","静止時間","1","err_solo2","99"}
        };
	    /// <summary>
	    /// Counts every row created since the last rebuild, hidden ones included. It supplies the
	    /// name suffix for new rows and is the upper bound of every FindName loop.
	    /// </summary>
	    public int bnr_count = 0;			    // バナーの設置数
	    /// <summary>
	    /// Number of hidden rows, so bnr_count - total_delete is the visible count.
	    /// click_delete_bnr recounts it from scratch on each delete.
	    /// </summary>
	    public int total_delete = 0;		    // 削除したバナー数
        /// <summary>
        /// Kept up to date by the Checked/Unchecked handlers, including the unchecks that delete
        /// and swap perform in code. The Change button is enabled only when this is exactly 2.
        /// </summary>
        public int select_count = 0;            // 選択カウント

        /// <summary>
        /// Row size in pixels. Each visible row's Top is a multiple of bnr_height, and the delete
        /// and swap logic depends on that.
        /// </summary>
        private int bnr_width = 455;            // 入力欄のWidth
        private int bnr_height = 110;           // 入力欄のHeight

        /// <summary>
        /// Reset by check_input. preview_set_bnr then adds each banner's own num_check, so any
        /// banner-level error also stops the later preview steps.
        /// </summary>
        private int num_err = 0;			    // 入力チェックで見つかったエラーの数
        /// <summary>
        /// Visible row count at the start of preview or save. It sets the length of the get_*
        /// arrays and top_list.
        /// </summary>
        private int current_bnr_count = 0;      // 現在のバナー数（プレビュー作成時に使用）
        private int preview_count = 0;          // プレビュー作成時に使用
        private int preview_err = 0;            // プレビュー作成時に使用
        private string num_err_msg = "";        // 入力チェックのメッセージ格納
        private string dat_sl_width = "";       // プレビュー結果のSL Width
        private string dat_sl_height = "";      // プレビュー結果のSL Height
        /// <summary>
        /// Filled by the load dialog's callback just before load_save_replace reads it.
        /// </summary>
        private string replace_dat = "";        // 設定データを読み込んだ時、この変数に格納
        /// <summary>
        /// Built by preview_sort from the first banner in display order, and placed inside the
        /// object tag by preview_build_source.
        /// </summary>
        private string html_noscript = "";      // NoScript用データの格納場所
        private ComboBox temp_cb;                       // 一時的に値格納
        private CheckBox temp_check;                    // 一時的に値格納
        private RadioButton temp_radio;                 // 一時的に値格納
        Canvas temp_canvas;                             // 一時的に値格納
        edit_bnr temp_bnr;                              // 一時的に値格納
        /// <summary>
        /// The key is a row's Canvas.Top as a string and the value is that row's index in the get_*
        /// arrays. After top_list is sorted, this table maps each Top back to its banner.
        /// </summary>
        private Dictionary<string, string> result_tbl;  // Left値とInt値のキーを格納
        /// <summary>
        /// Holds each visible row's Canvas.Top in collection order. preview_sort sorts it in place.
        /// </summary>
        private double[] top_list;                      // Left値を数値格納
        private string[] get_source;                    // 画像URL格納
        private string[] get_title;                     // ALT格納
        private string[] get_url;                       // リンク先URL格納
        private string[] get_newwindow;                 // 別ウィンドウ格納
        private string[] get_static;                    // 位置固定情報格納
        private string dat_source;                      // プレビュー用データ
        private string dat_title;                       // プレビュー用データ
        private string dat_url;                         // プレビュー用データ
        private string dat_newwindow;                   // プレビュー用データ
        private string dat_ptn;                         // プレビュー用データ
        private string dat_group;                       // プレビュー用データ
        private string dat_static;                      // プレビュー用データ
        private string check_static;                    // プレビュー用データ（位置固定チェック用）
        private string html_source;                     // プレビュー用データ（HTML）


        /// <summary>
        /// 初期設定
        /// </summary>
        public edit()
        {
            InitializeComponent();

            // The editor starts in single-display mode. click_add_bnr reads this radio button to
            // decide whether a new row shows its group fields.
            radio_display_1.IsChecked = true;
        }

        #region バナー増減
        /// <summary>
        /// バナーの追加
        /// </summary>
        /// <param name="sender">ボタンが押された時のオブジェクト</param>
        /// <param name="e">ボタンが押された時のオブジェクト</param>
        private void click_add_bnr(object sender, RoutedEventArgs e)
        {
            // One banner row is an edit_bnr plus a CheckBox, both placed on their own Canvas
            // inside can_bnr_list.
            edit_bnr bnr = new edit_bnr();
            bnr.Width = bnr_width;
            bnr.Height = bnr_height;
            // The bnr/check/can names share the suffix bnr_count. Every later lookup builds
            // "bnr"+i, "check"+i or "can"+i, so the three must stay in step.
            bnr.Name = "bnr" + bnr_count.ToString();
            // When a row reports a change, change_group_count_main revalidates the shared settings
            // and pushes the current cols/rows to every banner.
            bnr.change_group_count_set += new edit_bnr.edit_bnrEventHandler(delegate
            {
                change_group_count_main();
            });

            CheckBox ck = new CheckBox();
            ck.Name = "check" + bnr_count.ToString();
            ck.Padding = new Thickness(0, 0, 0, 0);
            ck.Margin = new Thickness(0, 0, 0, 0);
            // These handlers keep select_count and the Delete/Change buttons in step with the row
            // checkboxes.
            ck.Checked += new RoutedEventHandler(check_bnr_Checked);
            ck.Unchecked += new RoutedEventHandler(check_bnr_UnChecked);

            Canvas cv = new Canvas();
            // The Canvas is 25 pixels wider than the banner because the CheckBox sits at the left
            // edge and the banner starts at Left 20.
            cv.Width = bnr_width + 25;
            cv.Height = bnr_height;
            cv.Name = "can" + bnr_count.ToString();
            bnr.SetValue(Canvas.LeftProperty, 20.0);

            // 「グループ表示」「物理演算」にチェックが入っているか選択して配置
            if (radio_display_2.IsChecked == true) { bnr.display_group(); }
            else { bnr.hide_group(); }
            if (radio_rnd_2.IsChecked == true) { bnr.enable_static_check(); }
            else { bnr.disable_static_check(); }

            // 管理する共通領域に張り付ける
            cv.Children.Add(ck);
            cv.Children.Add(bnr);
            // A new row goes directly under the visible ones. Example: 5 rows created and 2
            // deleted puts it at Top 3*110 = 330, because deletes compact the visible rows upward.
            cv.SetValue(Canvas.TopProperty, (double)((bnr_count - total_delete) * bnr_height));
            can_bnr_list.Children.Add(cv);

            // Counted after the row is placed, so the placement above used the old count.
            bnr_count++;		// bnr_countをカウントアップ

            // バナー数が4以上になったらスクロール可能に
            if (bnr_count - total_delete > 3)
            {
                // With more than three visible rows the list grows to fit all of them, for example
                // 4 rows give 440. With three or fewer it keeps its current height.
                can_bnr_list.Height = (bnr_count - total_delete) * bnr_height;
            }

            // At least one row now exists, so the "add a banner" error is hidden.
            err_bnr.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 選択した時の処理
        /// </summary>
        /// <param name="sender">チェックボックスのオブジェクト</param>
        /// <param name="e">チェックボックスのオブジェクト</param>
        private void check_bnr_Checked(object sender, RoutedEventArgs e)
        {
            // Swapping needs exactly two selected rows. A first, third or later selection disables
            // Change.
            select_count++;
            if (select_count == 2) btn_change.IsEnabled = true;
            else btn_change.IsEnabled = false;

            // Any selection allows Delete.
            btn_delete.IsEnabled = true;
        }

        /// <summary>
        /// 選択を解除した時の処理
        /// </summary>
        /// <param name="sender">チェックボックスのオブジェクト</param>
        /// <param name="e">チェックボックスのオブジェクト</param>
        private void check_bnr_UnChecked(object sender, RoutedEventArgs e)
        {
            // Unchecking back down to exactly two turns Change on again. Example: going from 3 to
            // 2 selections.
            select_count--;
            if (select_count == 2) btn_change.IsEnabled = true;
            else btn_change.IsEnabled = false;

            // Delete is disabled only once nothing is selected.
            if (select_count < 1) { btn_delete.IsEnabled = false; }
        }

        /// <summary>
        /// バナーの削除
        /// </summary>
        /// <param name="sender">ボタンが押された時のオブジェクト</param>
        /// <param name="e">ボタンが押された時のオブジェクト</param>
        private void click_delete_bnr(object sender, RoutedEventArgs e)
        {
            // Recounted from zero. Rows hidden by earlier deletes are added back in the first
            // loop.
            total_delete = 0;   // total_deleteをクリアしておく
            // Collects the Top of each row hidden in this pass as "Top," text, for example
            // "110,330,".
            string dlt_top = ""; // dlt_topをクリアしておく

            // チェックが入ったものを非表示にする
            for (int i = 0; i < bnr_count; i++)
            {		
                // Both controls are found by the shared index suffix set when the row was created.
                temp_check = (CheckBox)this.FindName("check" + i);
                temp_canvas = (Canvas)this.FindName("can" + i);

                // すでに非表示のものの件数を数える
                if (temp_canvas.Visibility.Equals(Visibility.Collapsed))
                {
                    // Rows hidden in earlier passes add to total_delete but are not added to
                    // dlt_top, because the visible rows were already compacted after those
                    // deletes.
                    total_delete++;	// 削除した数をカウント（count*bnr_height）
                    continue;
                }

                // チェックが入っていれば非表示に
                if (temp_check.IsChecked == true)
                {
                    // Setting IsChecked to false here fires check_bnr_UnChecked, which lowers
                    // select_count and updates the buttons.
                    temp_check.IsChecked = false;
                    temp_canvas.Visibility = Visibility.Collapsed;
                    // The Top is read before the rows shift, so dlt_top holds the positions the
                    // deleted rows had.
                    dlt_top = dlt_top + Canvas.GetTop(temp_canvas) + ",";

                    total_delete++;	// 削除した数をカウント（count*bnr_height）
                }
            }

            // The trailing comma leaves an empty last element, which the check below skips.
            string[] dlt_list = dlt_top.Split(',');     // 分析しやすいように配列に格納しておく

            // 表示中のものの位置を調整する
            for (int i = 0; i < bnr_count; i++)
            {
                temp_canvas = (Canvas)this.FindName("can" + i);

                if (temp_canvas.Visibility.Equals(Visibility.Visible))
                {
                    // Counts how many rows deleted in this pass were above this one.
                    int dlt_count = 0;	// dlt_countのみ0に置き換える

                    for (int k = 0; k < dlt_list.Length; k++)
                    {
                        if (dlt_list[k] != "")
                        {
                            if (Canvas.GetTop(temp_canvas) > int.Parse(dlt_list[k]))
                            {
                                dlt_count++;
                            }
                        }
                    }

                    // Each deleted row above moves this row up by one slot. Example: rows at 0,
                    // 110, 220, 330 and 440 with 110 and 330 deleted; 220 moves to 110 and 440
                    // moves to 220.
                    temp_canvas.SetValue(Canvas.TopProperty, Canvas.GetTop(temp_canvas) - (bnr_height * dlt_count));
                }
            }

            // スクロールの高さを調整
            double dlt_height = 330;
            // The list never shrinks below 330, the height of three rows. Above three visible rows
            // it fits them exactly.
            if (bnr_count - total_delete > 3)
            {
                dlt_height = (bnr_count - total_delete) * bnr_height;
            }
            can_bnr_list.Height = dlt_height;


            // 削除した結果、バナーが０になった場合は、エラーメッセージを表示
            if (bnr_count - total_delete == 0)
            {
                // Every row is now hidden, so the same "add a banner" error that click_preview
                // uses is shown.
                err_bnr.err_msg = "エラー：バナーを追加してください";
                err_bnr.set_msg();
                err_bnr.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// チェックの入っている２つのバナーの位置を入れ替える
        /// </summary>
        /// <param name="sender">ボタンが押された時のオブジェクト</param>
        /// <param name="e">ボタンが押された時のオブジェクト</param>
        private void click_change_bnr(object sender, RoutedEventArgs e)
        {
            // Holds the index of the first visible checked row found, or -1 before one is found.
            int first = -1;     // 何番目にチェックがついているか

            for (int i = 0; i < bnr_count; i++)
            {
                temp_check = (CheckBox)this.FindName("check" + i);
                temp_canvas = (Canvas)this.FindName("can" + i);

                // 表示されていて、チェックが入っている場合
                if (temp_check.IsChecked == true && temp_canvas.Visibility.Equals(Visibility.Visible))
                {
                    // Each matched row is unchecked, which fires check_bnr_UnChecked and lowers
                    // select_count.
                    temp_check.IsChecked = false;

                    // 何番目かをカウント
                    if (first < 0)
                    {
                        // 最初にチェックオン
                        first = i;
                    }
                    else
                    {
                        // 最初にチェックオンされているものと位置を入れ替え
                        double tmp_top = Canvas.GetTop(temp_canvas);
                        // The first matched row is looked up again by its index. Only Top values
                        // are exchanged, and names and indexes stay the same.
                        Canvas tmp_canvas = (Canvas)this.FindName("can" + first);
                        // Display order comes from Top, so swapping Tops swaps the order in which
                        // the two banners appear in the preview and save output.
                        temp_canvas.SetValue(Canvas.TopProperty, Canvas.GetTop(tmp_canvas));
                        tmp_canvas.SetValue(Canvas.TopProperty, tmp_top);
                        // Only the first two visible checked rows are swapped.
                        return; // 位置を入れ替えたらそこで処理は終了
                    }
                }
            }
        }
        #endregion

        #region プレビュー作成
        /// <summary>
        /// プレビューを作成する
        /// </summary>
        /// <param name="sender">ボタンが押された時のオブジェクト</param>
        /// <param name="e">ボタンが押された時のオブジェクト</param>
        private void click_preview(object sender, RoutedEventArgs e)
        {
            // 変数とコントロールをクリアしておく
            tb_source.Text = "";
            // Visible rows only, so the arrays below hold no slots for deleted rows.
            current_bnr_count = bnr_count - total_delete;
            preview_count = 0;
            preview_err = 0;
            // Sets num_err from the shared text boxes. Every later step runs only while both error
            // counts are still zero.
            check_input();

            // 配列の指定
	        top_list = new double[current_bnr_count];			// 配置位置（Top）
            // The arrays are reallocated on each preview, so values from an earlier run are not
            // carried over.
            get_source = new string[current_bnr_count];			// 取得した画像URLを格納
            get_title = new string[current_bnr_count];			// 取得したALTを格納
            get_url = new string[current_bnr_count];			// 取得したURLを格納
            get_newwindow = new string[current_bnr_count];		// 取得した新しいウィンドウを格納
            get_static = new string[current_bnr_count];         // 取得した位置固定情報を格納

	        // A fresh table each run, because preview_set_bnr calls Add for every visible row.
	        result_tbl = new Dictionary<string, string>();      // Top値とInt値のテーブル

            // 変数初期化
            dat_source = "Source=";
            // Each dat_* string starts with its field name, and later steps append values to it.
            dat_title = "Title=";
            dat_url = "Url=";
            dat_newwindow = "Window=";
            dat_ptn = "Ptn=";
            dat_group = "";
            dat_static = "Static=";
            check_static = "";

            // バナーが０の場合はエラー
            if (bnr_count < 1)
            {
                err_bnr.err_msg = "エラー：バナーを追加してください";
                err_bnr.set_msg();
                err_bnr.Visibility = Visibility.Visible;
                preview_err++;
            }


            // 設定を確認する
            if (preview_err == 0 && num_err == 0) { preview_set_bnr(); }
            // preview_set_bnr counts visible rows in preview_count. Zero means every row was
            // deleted.
            if (preview_err == 0 && num_err == 0 && preview_count < 1)
            {
                err_bnr.err_msg = "エラー：バナーを追加してください";
                err_bnr.set_msg();
                err_bnr.Visibility = Visibility.Visible;
                preview_err++;
            }

            // Puts the collected values into top-to-bottom order and builds the noscript fallback.
            if (preview_err == 0 && num_err == 0) { preview_sort(); }
            // Runs after preview_sort because single mode clears the dat_static that preview_sort
            // built.
            if (preview_err == 0 && num_err == 0) { preview_set_ptn(); }
            // Must follow preview_set_ptn, since it appends the order choice as the last part of
            // Ptn. Example: Ptn=1_0 becomes Ptn=1_0_2.
            if (preview_err == 0 && num_err == 0) { preview_set_number(); }

            // 設定にエラーがなければ、プレビューを作成、プレビューエリアに表示
            if (preview_err == 0 && num_err == 0)
            {
                // The object size comes from the dat_sl_width and dat_sl_height fields set in
                // preview_set_ptn, not from these arguments.
                preview_build_source(dat_source, dat_title, dat_url, dat_newwindow, tb_size_width.Text, tb_size_height.Text, tb_spd_move.Text, tb_spd_stay.Text, dat_group, dat_static, dat_ptn);
                tb_source.Text = html_source;

                // 画像を表示する
                HtmlElement myControl = HtmlPage.Document.GetElementById("div_preview");
                // Writes the generated markup into the host page's div_preview element, so the
                // browser renders the preview.
                myControl.SetProperty("innerHTML", tb_source.Text);
            }

            // 設定にエラーがあれば、プレビューを作成しない
            if (preview_err > 0 || num_err > 0)
            {
                // Replaces any partial output with a notice whenever any error count is non-zero.
                tb_source.Text = "（設定が正しくないため、プレビューを作成できません）";
            }
        }


        /// <summary>
        /// バナーに設定されている値を集計
        /// </summary>
        private void preview_set_bnr()
        {
            // Walks every created index. Hidden rows are skipped, so preview_count ends as the
            // visible count.
            for (int k = 0; k < bnr_count; k++)
            {
                // The Canvas carries both the visibility and the Top position of the row.
                temp_canvas = (Canvas)this.FindName("can" + k);

                // 削除していないバナーの場合
                if (temp_canvas.Visibility.Equals(Visibility.Visible))
                {
                    // The banner's fields are read directly through its public members.
                    temp_bnr = (edit_bnr)this.FindName("bnr" + k);
                    // Adds the banner's own input error count to the shared total.
                    num_err += temp_bnr.num_check;  // エラーの数を確認

                    // 設定内容を格納していく
                    top_list[preview_count] = Canvas.GetTop(temp_canvas);
                    // Add, delete and swap keep every visible row on its own multiple of
                    // bnr_height, so each Top key appears once.
                    result_tbl.Add(top_list[preview_count] + "", preview_count + "");
                    // Values are stored in collection order. preview_sort reorders them by Top.
                    get_source[preview_count] = temp_bnr.bnr_source;
                    get_title[preview_count] = temp_bnr.bnr_title;
                    get_url[preview_count] = temp_bnr.bnr_url;
                    get_newwindow[preview_count] = temp_bnr.bnr_newwindow;
                    get_static[preview_count] = temp_bnr.bnr_static;

                    // 画像URLが記入されていなかったらエラー
                    if (temp_bnr.bnr_source == "")
                    {
                        // An empty image URL marks the banner and blocks the preview.
                        temp_bnr.display_img_err();
                        // Counts the missing image as a preview error, so the later gated steps
                        // are skipped.
                        preview_err++;
                    }
                    else temp_bnr.hide_img_err();

                    // 位置固定が指定されていたら確認
                    if (temp_bnr.bnr_static != "")
                    {
                        // Static values are "row_col"; check_static holds each followed by "-", and
                        // the leading "-" keeps "1_1" from matching inside "11_1-".
                        // 同じ設定の位置固定がある場合はエラー
                        if (("-" + check_static).Contains("-" + temp_bnr.bnr_static + "-"))
                        {
                            // Example: check_static "2_1-" and a new "2_1" gives "-2_1-", which
                            // contains "-2_1-", so the second banner with that position gets this
                            // error.
                            temp_bnr.err_static_msg = "エラー：「位置設定」が同じものがあります";
                            preview_err++;
                        }
                        else temp_bnr.err_static_msg = "";

                        // Shows or clears the banner's message based on err_static_msg.
                        temp_bnr.set_static_error();

                        // 位置固定の確認に使用
                        check_static = check_static + temp_bnr.bnr_static + "-";
                    }

                    // Advances the shared slot index only for visible rows.
                    preview_count++;    // カウント
                }
            }
        }

        /// <summary>
        /// 表示順に並び変える
        /// </summary>
        private void preview_sort()
        {
            // Sorts a copy of the positions. result_tbl still maps each Top to the row's original
            // array slot.
            System.Array.Sort(top_list);			// Top値でソート
            // Starts with "," so that each listed position is wrapped in commas, letting "1_1" be
            // matched as a whole.
            string checker = ",";       // 位置固定設定が被っていないか確認用
            string tmp_static;

            // Top値でソートした結果に従って、プレビュー用データを作る
            for (int k = 0; k < preview_count; k++)
            {
                // Example: Tops collected as 220, 0, 110 in slots 0, 1, 2. After sorting, k=0
                // reads Top 0, which maps to slot 1.
                int preview_dat = int.Parse(result_tbl[top_list[k] + ""]);	// Top値から、配列の順番を求める

                // Source, title and URL are URL-encoded. The rebuild path decodes them again in
                // rebuild_bnr.
                dat_source += HttpUtility.UrlEncode(get_source[preview_dat]);
                dat_title += HttpUtility.UrlEncode(get_title[preview_dat]);
                dat_url += HttpUtility.UrlEncode(get_url[preview_dat]);
                // Window values are appended with no separator. rebuild reads them back one
                // character per banner with Substring(k, 1).
                dat_newwindow += get_newwindow[preview_dat];
                // An empty position still adds nothing but keeps its place among the "-"
                // separators, so entry k lines up with banner k.
                dat_static += get_static[preview_dat];

                // Empty positions add ",," to checker, which matches no "row_col" value.
                checker = checker + get_static[preview_dat] + ",";    // 重複の確認用
                
                // Only the first banner in display order becomes the noscript fallback. The link
                // wrapper is added only when that banner has a URL.
                if (k == 0)
                {
                    // URLが指定されている場合はNoScript用データをリンクあり
                    if (get_url[preview_dat] != "")
                    {
                        // HTML-encoding keeps quotes and angle brackets in the values from
                        // breaking the attribute markup.
                        html_noscript = "<a href=\"" + HttpUtility.HtmlEncode(get_url[preview_dat]) + "\"><img src=\"" + HttpUtility.HtmlEncode(get_source[preview_dat]) + "\" alt=\"" + HttpUtility.HtmlEncode(get_title[preview_dat]) + "\" border=\"0\" /></a>";
                    }
                    // URLが指定されていない場合はNoScript用データをリンクなし
                    else
                    {
                        html_noscript = "<img src=\"" + HttpUtility.HtmlEncode(get_source[preview_dat]) + "\" alt=\"" + HttpUtility.HtmlEncode(get_title[preview_dat]) + "\" border=\"0\" />";
                    }
                }

                // 次のデータがあれば改行でつなげておく
                if (k < preview_count - 1)
                {
                    // An encoded CR LF separates entries. rebuild splits on "%0D%0A" to recover
                    // one value per banner.
                    dat_source += "%0D%0A";
                    dat_title += "%0D%0A";
                    dat_url += "%0D%0A";
                    // Positions are separated by "-". rebuild splits Static on '-'.
                    dat_static += "-";
                }
            }

            // グループ表示用に余りのバナーを設置
            if (radio_display_2.IsChecked == true)
            {
                // In grid mode the lists are padded to cols*rows entries. Example: a 2x2 grid with
                // 3 banners adds one empty filler entry.
                for (int k = preview_count; k < int.Parse(tb_cols.Text) * (int.Parse(tb_rows.Text)); k++)
                {
                    dat_source += "%0D%0A";
                    dat_title += "%0D%0A";
                    dat_url += "%0D%0A";
                    // Filler entries get a window flag of "1".
                    dat_newwindow += "1";

                    // 余ったバナーのPos値を探す
                    int count = 0;
                    // Searches from the bottom-right cell, moving backwards along each row and
                    // then up the rows, for a "row_col" that no banner or earlier filler uses.
                    for (int i = int.Parse(tb_rows.Text); i > 0; i--)
                    {
                        for (int j = int.Parse(tb_cols.Text); j > 0; j--)
                        {
                            // Example: rows=2, cols=2 with "2_2" already taken. The first
                            // candidate "2_2" is skipped and "2_1" is chosen.
                            tmp_static = i + "_" + j;

                            // 物理演算の場合のバナーとして有効かチェック
                            if (checker.Contains("," + tmp_static + ",") == false)
                            {
                                // The free position is recorded in both places, so the next filler
                                // skips it.
                                dat_static = dat_static + "-" + tmp_static;
                                checker = checker + tmp_static + ",";
                                count++;
                                // One position per filler. The outer break below leaves the row
                                // loop too.
                                break;
                            }
                        }
                        if (count > 0) break;
                    }
                }
            }
        }
        
        /// <summary>
        /// パターンの選択情報を格納する
        /// </summary>
        private void preview_set_ptn()
        {
            // The FindName result is the same control as the radio_display_1 field.
            temp_radio = (RadioButton)this.FindName("radio_display_1");

            // 表示パターンが１だった場合
            if (temp_radio.IsChecked == true)
            {
                // In single mode the object is exactly one banner in size.
                dat_sl_width = tb_size_width.Text;
                dat_sl_height = tb_size_height.Text;
                dat_ptn += "1";
                // Single mode carries no Static field. This clears what preview_sort built, and
                // the build step then puts Ptn directly after Spd.
                dat_static = "";

                temp_cb = (ComboBox)this.FindName("cb_a");
                // Ptn becomes "1_" plus the cb_a selection index, for example "Ptn=1_0".
                dat_ptn = dat_ptn + "_" + temp_cb.SelectedIndex;
            }
            // 表示パターンが２だった場合
            else
            {
                int cols = int.Parse(tb_cols.Text);
                int rows = int.Parse(tb_rows.Text);

                // Width is (banner width + padding) * (cols - 1) + banner width. Example: width
                // 200, padding 10, 3 cols gives 210*2 + 200 = 620.
                dat_sl_width = (int.Parse(tb_size_width.Text) + int.Parse(tb_padding.Text)) * (int.Parse(tb_cols.Text) - 1) + int.Parse(tb_size_width.Text) + "";
                // The same formula applied to height and rows.
                dat_sl_height = (int.Parse(tb_size_height.Text) + int.Parse(tb_padding.Text)) * (int.Parse(tb_rows.Text) - 1) + int.Parse(tb_size_height.Text) + "";

                // Group is cols_rows_padding with its own trailing comma. Example:
                // "Group=3_2_10,".
                dat_group = "Group=" + cols + "_" + rows + "_" + tb_padding.Text + ",";
                // This closing comma separates Static from the Ptn field that follows it.
                dat_static += ",";
                // Grid mode always uses "2_1", so in both modes the order choice added next is the
                // third underscore part.
                dat_ptn += "2_1";
            }
        }

        /// <summary>
        /// 表示順序の選択情報を格納する
        /// </summary>
        private void preview_set_number()
        {
            // Checks radio_rnd_1 and then radio_rnd_2, and appends "_k" for the first one that is
            // checked. If neither is checked, Ptn gets no order part.
            for (int k = 1; k < 3; k++)
            {
                temp_radio = (RadioButton)this.FindName("radio_rnd_" + k);
                // それぞれ選択が入っているかをチェック
                if (temp_radio.IsChecked == true)
                {
                    dat_ptn = dat_ptn + "_" + k;
                    break;
                }
            }
        }

        /// <summary>
        /// プレビュー用のHTML文を作成
        /// </summary>
        private void preview_build_source(string set_source, string set_title, string set_url, string set_newwindow, string set_width, string set_height, string set_spd_move, string set_spd_stay, string set_group, string set_static, string set_ptn)
        {
            // HTML文作成
            html_source =
                "<object data=\"data:application/x-silverlight-2,\" type=\"application/x-silverlight-2\" width=\"" + dat_sl_width + "\" height=\"" + dat_sl_height + "\">\n" +
                "\t<param name=\"source\" value=\"" + Application.Current.Host.Source.AbsoluteUri + "\"/>\n";
            // The object's source param is this running application's own package URI, so the
            // preview loads the same package and passes it the initparams built below.
            html_source += "\t<param name=\"minRuntimeVersion\" value=\"4.0.50401.0\" />\n";
            html_source += "\t<param name=\"autoUpgrade\" value=\"true\" />\n";
            // The initparams value opens here and is closed at the end of the build. The line
            // breaks and tabs inside it are removed again when the HTML is pasted back.
            html_source += "\t<param name=\"initparams\" value=\"\n\t\t";
            // Fields are comma-separated name=value pairs; set_group and set_static carry their own
            // trailing comma in grid mode, and in single mode are empty so Ptn follows Spd directly.
            html_source = html_source + set_source + ",\n\t\t" + set_title + ",\n\t\t" + set_url + ",\n\t\t" + set_newwindow + ",Width=" + set_width + ",Height=" + set_height + ",Spd=" + set_spd_move + "_" + set_spd_stay + "," + set_group + set_static + set_ptn;
            // The noscript markup from preview_sort sits inside the object tag, so a page without
            // the plug-in still shows the first banner.
            html_source = html_source + "\" />\n\t" + html_noscript + "\n</object>\n";
        }

        /// <summary>
        /// 保存用のHTML文（表示が汚いので改行を減らす）
        /// </summary>
        private void preview_build_source_save(string set_source, string set_title, string set_url, string set_newwindow, string set_width, string set_height, string set_spd_move, string set_spd_stay, string set_group, string set_static, string set_ptn)
        {
            // Produces the same field list as the preview, without the object tag, line breaks or
            // noscript part. rebuild parses both forms.
            html_source = set_source + "," + set_title + "," + set_url + "," + set_newwindow + ",Width=" + set_width + ",Height=" + set_height + ",Spd=" + set_spd_move + "_" + set_spd_stay + "," + set_group + set_static + set_ptn;
        }
        #endregion

        #region 表示方法の切り替え
        /// <summary>
        /// 「アニメーション」が選択された時の処理
        /// </summary>
        /// <param name="sender">ラジオボタンが押された時のオブジェクト</param>
        /// <param name="e">ラジオボタンが押された時のオブジェクト</param>
        private void display_select_solo(object sender, RoutedEventArgs e)
        {
            // Hides the group panels and shows the single-mode panels, then moves the order
            // section to suit.
            can_group1.Visibility = Visibility.Collapsed;
            can_group2.Visibility = Visibility.Collapsed;
            tb_group_rnd.Visibility = Visibility.Collapsed;
            can_solo1.Visibility = Visibility.Visible;
            can_solo2.Visibility = Visibility.Visible;
            // Moves the order section to the position for single mode.
            can_order.SetValue(Canvas.TopProperty, 283.0);

            // 設定済みのバナーの位置固定用の設定項目を非表示にする
            for (int k = 0; k < bnr_count; k++)
            {
                temp_bnr = (edit_bnr)this.FindName("bnr" + k);
                temp_bnr.hide_group();
            }
        }

        /// <summary>
        /// 「グループ表示」が選択された時の処理
        /// </summary>
        /// <param name="sender">ラジオボタンが押された時のオブジェクト</param>
        /// <param name="e">ラジオボタンが押された時のオブジェクト</param>
        private void display_select_group(object sender, RoutedEventArgs e)
        {
            can_group1.Visibility = Visibility.Visible;
            can_group2.Visibility = Visibility.Visible;
            tb_group_rnd.Visibility = Visibility.Visible;
            can_solo1.Visibility = Visibility.Collapsed;
            can_solo2.Visibility = Visibility.Collapsed;
            // The order section sits at 263 in grid mode and at 283 in single mode.
            can_order.SetValue(Canvas.TopProperty, 263.0);

            // 設定済みのバナーの位置固定用の設定項目を表示する
            for (int k = 0; k < bnr_count; k++)
            {
                temp_bnr = (edit_bnr)this.FindName("bnr" + k);
                temp_bnr.display_group();
            }

            // Recomputes the grid size label before the cols/rows are pushed to the banners.
            display_group_size_main();
            // Sends the current cols/rows limits to every banner, so each position field is
            // checked against the grid.
            change_group_count_main();
        }

        /// <summary>
        /// 「物理演算」が選択された時の処理
        /// </summary>
        /// <param name="sender">ラジオボタンが押された時のオブジェクト</param>
        /// <param name="e">ラジオボタンが押された時のオブジェクト</param>
        private void display_static_check(object sender, RoutedEventArgs e)
        {
            // 各設定済みのバナーの「位置固定」の有効/無効情報を有効に設定する
            for (int k = 0; k < bnr_count; k++)
            {
                // Every created row, hidden or not, gets its position-lock input enabled.
                temp_bnr = (edit_bnr)this.FindName("bnr" + k);
                temp_bnr.enable_static_check();
            }
        }

        /// <summary>
        /// 「順番指定」が選択された時の処理
        /// </summary>
        /// <param name="sender">ラジオボタンが押された時のオブジェクト</param>
        /// <param name="e">ラジオボタンが押された時のオブジェクト</param>
        private void hide_static_check(object sender, RoutedEventArgs e)
        {
            // 各設定済みのバナーの「位置固定」の有効/無効情報を無効に設定する
            for (int k = 0; k < bnr_count; k++)
            {
                // The reverse of display_static_check, run over the same set of rows.
                temp_bnr = (edit_bnr)this.FindName("bnr" + k);
                temp_bnr.disable_static_check();
            }
        }
        #endregion

        #region バナーの配置数の変更
        /// <summary>
        /// 「バナー掲載数」の変更時の処理（バナー数に入力）
        /// </summary>
        /// <param name="sender">テキストボックスへの操作時のオブジェクト</param>
        /// <param name="e">テキストボックスへの操作時のオブジェクト</param>
        private void change_group_count(object sender, TextChangedEventArgs e)
        {
            // A change in the rows or cols box takes the same path as a change reported by a
            // banner.
            change_group_count_main();
        }

        /// <summary>
        /// バナー掲載数変更時の処理（詳細）
        /// </summary>
        private void change_group_count_main()
        {
            // display_group_size_main runs check_input, so num_err reflects the current text boxes
            // here.
            display_group_size_main();  // グループ表示の表示サイズ計算
            
            // 入力内容に問題がない場合
            if (num_err == 0)
            {
                // 表示している設定済みバナーの「位置固定」の設定可能範囲を変更する
                for (int k = 0; k < bnr_count; k++)
                {
                    temp_bnr = (edit_bnr)this.FindName("bnr" + k);
                    // num_err is zero here, so tb_cols and tb_rows matched the digits-only check
                    // in check_input before being parsed.
                    temp_bnr.bnr_cols = int.Parse(tb_cols.Text);
                    temp_bnr.bnr_rows = int.Parse(tb_rows.Text);
                    // Each banner revalidates its own position against the new grid size.
                    temp_bnr.check_input();
                }
            }
        }

        /// <summary>
        /// 表示サイズが変更になった時
        /// </summary>
        /// <param name="sender">テキストボックスへの操作時のオブジェクト</param>
        /// <param name="e">テキストボックスへの操作時のオブジェクト</param>
        private void display_group_size_tb(object sender, TextChangedEventArgs e)
        {
            // The size boxes update the pixel label through the same calculation.
            display_group_size_main();
        }
        #endregion

        #region 表示サイズ計算
        /// <summary>
        /// グループ表示の表示サイズ計算
        /// </summary>
        private void display_group_size_main()
        {
            // Every recalculation first revalidates all shared text boxes and refreshes their
            // error labels.
            check_input();		// トラブルの確認

            // 記入ミスがない場合は画像サイズから計算して表示する
            if (num_err == 0)
            {
                // グループ表示の計算
                if (radio_display_2.IsChecked == true)
                {
                    // Uses the same formula as preview_set_ptn, with "{0:#,0}" adding digit
                    // grouping, for example 12,345. preview_set_ptn later overwrites these fields
                    // with ungrouped text.
                    dat_sl_width = string.Format("{0:#,0}", ((double)int.Parse(tb_size_width.Text) + int.Parse(tb_padding.Text)) * (int.Parse(tb_cols.Text) - 1) + int.Parse(tb_size_width.Text));
                    dat_sl_height = string.Format("{0:#,0}", ((double)int.Parse(tb_size_height.Text) + int.Parse(tb_padding.Text)) * (int.Parse(tb_rows.Text) - 1) + int.Parse(tb_size_height.Text));
                    tb_group_size1.Text = "縦 " + dat_sl_height + " ピクセル";
                    tb_group_size2.Text = "横 " + dat_sl_width + " ピクセルです";
                }
                else
                {
                    // Outside grid mode the size label is blanked.
                    tb_group_size1.Text = tb_group_size2.Text = "";
                }
            }
        }
        #endregion

        #region 入力チェック
        /// <summary>
        /// 入力チェック
        /// </summary>
        private void check_input()
        {
            // Each call recounts from zero across all seven rows of textbox_list_basic.
            num_err = 0;		// エラーの件数（クリア）
            // A tab-separated list of error areas already written in this pass.
            string flg_clear = "";	// 表示済みか確認用

            // 全てのTextBoxをチェック
            for (int i = 0; i < textbox_list_basic.GetLength(0); i++)
            {
                // Each text box starts with no message, so a valid box adds an empty message to
                // its area.
                num_err_msg = "";		// エラー表示用のメッセージをクリア

                // 調査するテキストボックスを選択
                TextBox tmp = (TextBox)this.FindName(textbox_list_basic[i, 0]);

                // 表示するメッセージを選択
                icon_err tmp_msg = (icon_err)this.FindName(textbox_list_basic[i, 3]);

                // テキストボックスの値を取得
                string tb_check = tmp.Text;

                // 入力チェック用のパターン選択
                // 小数点ありの場合
                if (textbox_list_basic[i, 2] == "1")
                {
                    // 小数点で２つ以上文字（数字）が分かれている場合はエラー表示
                    string[] tmp_div = tb_check.Split('.');
                    // Decimal boxes are turned into a digits-only string for the checks below.
                    tb_check = "";  // 格納先を初期化
                    if (tmp_div.Length > 2)
                    {
                        num_err_msg = "エラー：" + textbox_list_basic[i, 1] + "は0より大きい半角数字で記入してください（小数点以下設定可能）";
                        num_err++;
                    }
                    else
                    {
                        // 数値形式に整え直す
                        for (int k = 0; k < tmp_div.Length; k++)
                        {
                            // Empty parts become "0". Examples: "1.5" gives "15", ".5" gives "05",
                            // and "1." gives "10". Only the digit test and the zero test use this
                            // joined text.
                            if (tmp_div[k] == "") { tmp_div[k] = "0"; }
                            tb_check += tmp_div[k];
                        }
                    }
                }

                // 整数の値に整形できていたら
                if (System.Text.RegularExpressions.Regex.IsMatch(tb_check, "^[0-9]+$") == true)
                {
                    // 0以下を入力していたらエラー
                    if (double.Parse(tb_check) < 1 && textbox_list_basic[i, 2] == "0")
                    {
                        // Type "0" boxes must be whole numbers of at least 1.
                        num_err_msg = "エラー：" + textbox_list_basic[i, 1] + "は1以上の半角数字で記入してください（整数のみ）";
                        num_err++;
                    }
                    // 0以下を入力していたらエラー
                    if (double.Parse(tb_check) <= 0 && textbox_list_basic[i, 2] == "1")
                    {
                        // Type "1" fails only when every digit is zero. Example: "0.0" gives "00",
                        // which is 0 and fails, while "0.5" gives "05", which is 5 and passes.
                        num_err_msg = "エラー：" + textbox_list_basic[i, 1] + "は0より大きい半角数字で記入してください（小数点以下設定可能）";
                        num_err++;
                    }
                    // 0未満を入力していたらエラー
                    if (double.Parse(tb_check) < 0 && textbox_list_basic[i, 2] == "2")
                    {
                        // Type "2" boxes, such as the padding, accept 0.
                        num_err_msg = "エラー：" + textbox_list_basic[i, 1] + "は0以上の半角数字で記入してください（整数のみ）";
                        num_err++;
                    }
                    // SLの制限より大きな値を入力していたら制限値に書き換える
                    // （小数点ありは小数点込みの値で比べる。先頭の0は"."や".5"を読めるようにするため）
                    if (double.Parse("0" + tmp.Text) > int.Parse(textbox_list_basic[i, 4]))
                    {
                        // An over-limit value is rewritten to the table's limit, for example width
                        // 12000 becomes 9999. It is not counted as an error.
                        tmp.Text = textbox_list_basic[i, 4];
                    }
                }
                // 数値ではない場合
                else
                {
                    // 入力必須の場合はエラー
                    if (textbox_list_basic[i, 2] == "0")
                    {
                        // Text that fails the digit test is an error for every type, each type
                        // with its own message.
                        num_err_msg = "エラー：" + textbox_list_basic[i, 1] + "は1以上の半角数字で記入してください（整数のみ）";
                        num_err++;
                    }
                    // 小数点付きの場合はエラー
                    if (textbox_list_basic[i, 2] == "1")
                    {
                        num_err_msg = "エラー：" + textbox_list_basic[i, 1] + "は0より大きい半角数字で記入してください（小数点以下設定可能）";
                        num_err++;
                    }
                    // 必須ではない場合はエラー
                    if (textbox_list_basic[i, 2] == "2")
                    {
                        num_err_msg = "エラー：" + textbox_list_basic[i, 1] + "は0以上の半角数字で記入してください（整数のみ）";
                        num_err++;
                    }
                }

                // 同じエラーエリアにメッセージがある場合はつなげて表示
                if (flg_clear.Contains(textbox_list_basic[i, 3]))
                {
                    // When two boxes share an area and both have messages, the messages are joined
                    // with a newline. Example: rows and cols both write to err_group1.
                    if (tmp_msg.err_msg != "" && num_err_msg != "")
                    {
                        tmp_msg.err_msg += "\n";
                    }
                    tmp_msg.err_msg += num_err_msg;
                }
                // 初めてのエラーエリアの場合はメッセージを置き換え、表示済みのエラー確認用に変数を格納
                else
                {
                    // The first box written to an area in this pass replaces its text, which
                    // clears messages left from the previous call.
                    tmp_msg.err_msg = num_err_msg;
                    // The area name is recorded with a tab separator.
                    flg_clear = flg_clear + textbox_list_basic[i, 3] + "\t";
                }

                // エラーメッセージがない場合はエラーを非表示に
                if (tmp_msg.err_msg == "") { tmp_msg.Visibility = Visibility.Collapsed; }
                // エラーメッセージがある場合はエラーを表示
                else
                {
                    // set_msg is called whenever the area has text, and the area is shown.
                    tmp_msg.set_msg();
                    tmp_msg.Visibility = Visibility.Visible;
                }
            }
        }
        #endregion

        #region HTMLデータのクリップボード処理
        /// <summary>
        /// 「コピー」ボタンが押された時
        /// </summary>
        /// <param name="sender">ボタンが押された時のオブジェクト</param>
        /// <param name="e">ボタンが押された時のオブジェクト</param>
        private void click_source_copy(object sender, RoutedEventArgs e)
        {
            // クリップボードにコピー
            Clipboard.SetText(tb_source.Text);
        }

        /// <summary>
        /// 「戻す」ボタンが押された時
        /// </summary>
        /// <param name="sender">ボタンが押された時のオブジェクト</param>
        /// <param name="e">ボタンが押された時のオブジェクト</param>
        private void click_source_paste(object sender, RoutedEventArgs e)
        {
            // クリップボードから貼り付け
            if (Clipboard.ContainsText())
            {
                // Only text content replaces the box. Either way the parse below runs on whatever
                // the box now holds.
                tb_source.Text = Clipboard.GetText();
            }

            // Reads the settings back out of the HTML in tb_source.
            get_initparams();
        }

        /// <summary>
        /// HTMLから設定データを取得する
        /// </summary>
        private void get_initparams()
        {
            // Stays empty unless an initparams value is found. Empty text later means the load
            // failed.
            string html_temp = "";

            // 文字が入っていた場合データ取得
            if (tb_source.Text.Contains("<") || tb_source.Text.Contains(">"))
            {
                // URL-encoding turns markup characters into %XX forms, so the tag and quote
                // searches below work on plain text.
                html_temp = HttpUtility.UrlEncode(tb_source.Text);
                // Removes encoded line breaks so that a tag split across lines still parses.
                html_temp = html_temp.Replace("%0D%0A", "");
                // Splits at every encoded "<param", so each piece begins at one param tag.
                string[] param_tag = html_temp.Replace("%3Cparam", "\n").Split('\n');

                html_temp = "";
                for (int k = 0; k < param_tag.Length; k++)
                {
                    // Accepts the initparams name in double or single quotes.
                    if (param_tag[k].Contains("%22initparams%22") || param_tag[k].Contains("'initparams'"))
                    {
                        string dlm;
                        // The quote style found on the name is taken to be the quote style of the
                        // value too.
                        if (param_tag[k].Contains("%22initparams%22")) dlm = "%22";
                        else dlm = "'";

                        // Splitting on the quote gives pieces such as [" name=", "initparams", "
                        // value=", "<value>", ...].
                        string[] param_tag2 = param_tag[k].Replace(dlm, "\n").Split('\n');

                        for (int i = 0; i < param_tag2.Length; i++)
                        {
                            if (param_tag2[i].ToLower().StartsWith("initparams"))
                            {
                                // After the "initparams" piece, i+1 is the " value=" text between
                                // the quotes and i+2 is the value itself.
                                html_temp = param_tag2[i + 2];
                                break;
                            }
                        }
                        // Only the first initparams tag is used.
                        break;
                    }
                }
            }

            // 余白を削除しておく
            string html_check = html_temp;
            // Removes encoded CR LF, tab and space before decoding, which drops the layout
            // whitespace that preview_build_source puts inside the value.
            html_check = html_check.Replace("%0d%0a", "").Replace("%09", "").Replace("%20", "");
            // Decoding the extracted value brings back the field text, whose own values still
            // carry the encoding added in preview_sort.
            html_check = HttpUtility.UrlDecode(html_check);

            // 文字が入っていない場合はエラー
            if (html_temp == "")
            {
                // With no initparams found, the pasted text is replaced by this message.
                tb_source.Text = "データ形式が正しくないため、データを読み込めませんでした";
            }
            // 文字が入っている場合は整合性確認と入力場面への復元
            else
            {
                // 10 is the number of field slots rebuild fills.
                rebuild(html_check, 10);
            }
        }

        /// <summary>
        /// 設定を復元する
        /// </summary>
        /// <param name="temp_re_data">読み込んだデータ</param>
        /// <param name="param_count">項目数</param>
        private void rebuild(string temp_re_data, int param_count)
        {
            // Fields are separated by commas and each one has the form Name=value.
            string[] param_data = temp_re_data.Split(',');
            // One slot per known field name. A name that never appears leaves its slot null.
            string[] restore_data = new string[param_count];
            int replace_count = 0;

            // 分割後のデータをさらに分割して確かめる
            for (int k = 0; k < param_data.Length; k++)
            {
                // restore_check[0] is the field name and restore_check[1] is its value.
                string[] restore_check = param_data[k].Split('=');

                // 頭文字で格納先を判断
                switch (restore_check[0].ToLower().Replace("\n", "").Replace("\t", "").Replace(" ", ""))
                {
                    // Names are lowercased and stripped of newlines, tabs and spaces before
                    // matching, so "\n\t\tSource" still matches.
                    case "source":
                        restore_data[0] = restore_check[1];
                        replace_count++;
                        break;
                    case "title":
                        restore_data[1] = restore_check[1];
                        replace_count++;
                        break;
                    case "url":
                        restore_data[2] = restore_check[1];
                        replace_count++;
                        break;
                    case "window":
                        restore_data[3] = restore_check[1];
                        replace_count++;
                        break;
                    case "width":
                        restore_data[4] = restore_check[1];
                        replace_count++;
                        break;
                    case "height":
                        restore_data[5] = restore_check[1];
                        replace_count++;
                        break;
                    case "spd":
                        restore_data[6] = restore_check[1];
                        replace_count++;
                        break;
                    case "group":
                        restore_data[7] = restore_check[1];
                        replace_count++;
                        break;
                    case "static":
                        restore_data[8] = restore_check[1];
                        replace_count++;
                        break;
                    case "ptn":
                        restore_data[9] = restore_check[1];
                        replace_count++;
                        break;
                }
            }

            // 分割後のデータが決まった数（項目数に関係なく、システム的に分かれる予定の分割数）あれば入力欄に展開する
            if (replace_count == param_data.Length)
            {
                // 入力場所をクリアしておく
                can_bnr_list.Children.Clear();
                // Every comma piece must be a known field. Grid output gives 10 pieces and single
                // output gives 8, because Group and Static are empty there. If the counts match,
                // the old rows are cleared and the counters reset so names restart at 0.
                bnr_count = 0;
                total_delete = 0;
                select_count = 0;
                // Stays 0 when the stored width is not all digits.
                int rest_width = 0;
                int rest_height = 0;

                // 分割後のソースデータを取得
                string[] rebuild_source = restore_data[0].Replace("%0D%0A", "\n").Split('\n');
                // 分割後のタグデータを取得
                string[] rebuild_title = restore_data[1].Replace("%0D%0A", "\n").Split('\n');
                // 分割後のURLデータを取得
                string[] rebuild_url = restore_data[2].Replace("%0D%0A", "\n").Split('\n');

                // 別ウィンドウ確認用データを取得
                string rebuild_window = restore_data[3];
                // バナーサイズの確認と取得
                if (System.Text.RegularExpressions.Regex.IsMatch(restore_data[4], "^[0-9]+$")) { rest_width = int.Parse(restore_data[4]); }
                // Like the width, the height stays 0 unless the stored value is all digits.
                if (System.Text.RegularExpressions.Regex.IsMatch(restore_data[5], "^[0-9]+$")) { rest_height = int.Parse(restore_data[5]); }

                // 分割後の移動情報
                string[] rebuild_spd = restore_data[6].Split('_');
                // 分割後のグループ情報（単体表示や物理演算に切り替えた場合は初期値をセット保存）
                string[] rebuild_group = new string[0];
                // Single-mode data has no Group field, so this stays an empty array.
                if (restore_data[7] != null) { rebuild_group = restore_data[7].Split('_'); }
                // 分割後の配置固定情報（記入がないデータの場合は初期値をセット保存）
                string[] rebuild_static = new string[0];
                // Static holds one "row_col" entry per banner separated by '-', matching the order
                // of the source list.
                if (restore_data[8] != null) { rebuild_static = restore_data[8].Split('-'); }
                // 分割後のパターン情報
                string[] rebuild_ptn = restore_data[9].Split('_');

                // バナーのサイズ情報を上書き
                tb_size_width.Text = rest_width.ToString();
                // The size boxes are set before the mode radio buttons change, so the
                // recalculation those changes trigger sees the new sizes.
                tb_size_height.Text = rest_height.ToString();

                // 単体/グループ/静止/順序情報を上書き
                if (rebuild_ptn[0] == "1")
                {
                    // For single mode, Ptn "1_i_k" gives the cb_a index i, and Spd "move_stay" is
                    // split into the two speed boxes.
                    radio_display_1.IsChecked = true;
                    cb_a.SelectedIndex = int.Parse(rebuild_ptn[1]);
                    tb_spd_move.Text = rebuild_spd[0];
                    tb_spd_stay.Text = rebuild_spd[1];
                }
                else
                {
                    radio_display_2.IsChecked = true;
	                // Cols, rows and padding are restored only when a Group field was present.
	                if (rebuild_group.Length > 0)
	                {
		                tb_cols.Text = rebuild_group[0];
		                tb_rows.Text = rebuild_group[1];
		                tb_padding.Text = rebuild_group[2];
	                }
                }
                // In both modes the order choice is the third part of Ptn. Example: "2_1_2"
                // selects radio_rnd_2.
                if (rebuild_ptn[2] == "1") { radio_rnd_1.IsChecked = true; }
                else { radio_rnd_2.IsChecked = true; }

                // 位置固定の配列用のデータ作成
                // 配置固定情報が記入されていない場合（単体や物理演算ではセットしていない）
                if (rebuild_static.Length == 0)
                {
                    // Without Static, each source entry gets a blank position, so the index k
                    // below stays in range.
                    rebuild_static = new string[rebuild_source.Length];
                    for (int k = 0; k < rebuild_source.Length; k++) { rebuild_static[k] = ""; }
                }

                // バナー数分のデータを復元して表示する
                for (int k = 0; k < rebuild_source.Length; k++)
                {
                    // Empty source entries, such as grid filler, are skipped. Each banner still
                    // reads its own k-th title, URL, window character and position, so the lists
                    // stay aligned.
                    if (rebuild_source[k] != "")
                    {
                        // バナーを追加して入力欄に各データを上書きする
                        rebuild_bnr(rebuild_source[k], rebuild_title[k], rebuild_url[k], rebuild_window.Substring(k, 1), rebuild_static[k]);
                    }
                }
                // The status text replaces the pasted data once every row has been rebuilt.
                tb_source.Text = "データを復元しました";
            }
            // 元のデータが設定用のデータではない場合
            else
            {
                // The original text is kept below the message and the separator, so the input is
                // not lost.
                tb_source.Text = "データ形式が正しくないため、データを読み込めませんでした\n- - - - -\n" + tb_source.Text;
            }
        }

        /// <summary>
        /// データ上書き用のバナー作成
        /// </summary>
        /// <param name="re_source">ソース</param>
        /// <param name="re_title">ALT</param>
        /// <param name="re_url">リンク先URL</param>
        /// <param name="re_window">別ウィンドウ</param>
        /// <param name="re_static">位置固定</param>
        private void rebuild_bnr(string re_source, string re_title, string re_url, string re_window, string re_static)
        {
            // バナーを追加
            edit_bnr bnr = new edit_bnr();
            // Builds a row the same way as click_add_bnr, with the same index naming and handlers.
            bnr.Name = "bnr" + bnr_count.ToString();
            bnr.change_group_count_set += new edit_bnr.edit_bnrEventHandler(delegate
            {
                change_group_count_main();
            });

            // バナー用各コントロールの追加
            CheckBox ck = new CheckBox();
            ck.Name = "check" + bnr_count.ToString();
            ck.Padding = new Thickness(0, 0, 0, 0);
            ck.Margin = new Thickness(0, 0, 0, 0);
            ck.Checked += new RoutedEventHandler(check_bnr_Checked);
            ck.Unchecked += new RoutedEventHandler(check_bnr_UnChecked);

            // バナー用各コントロールを格納するコントロールを追加
            Canvas cv = new Canvas();
            cv.Width = bnr_width + 25;
            cv.Height = bnr_height;
            cv.Name = "can" + bnr_count.ToString();
            bnr.SetValue(Canvas.LeftProperty, 20.0);

            // 入力用のデータを格納
            bnr.tb_source.Text = HttpUtility.UrlDecode(re_source);
            // The values were URL-encoded by preview_sort, so they are decoded before being put
            // back into the banner's boxes.
            bnr.tb_url.Text = HttpUtility.UrlDecode(re_url);
            bnr.tb_title.Text = HttpUtility.UrlDecode(re_title);

            // 記入情報から、必要なもの（TitleとURLのチェックボックスの入力）以外の必要な情報を計算
            bnr.set_image_main();
            // Each restored text box is passed to the banner's own set_*_main method.
            bnr.set_title_main();
            bnr.set_url_main();

            // 「グループ表示」「物理演算」にチェックが入っているか選択して表示
            if (radio_display_2.IsChecked == true) { bnr.display_group(); }
            else { bnr.hide_group(); }
            // Group and static visibility follow the radio buttons that rebuild has already
            // restored.
            if (radio_rnd_2.IsChecked == true) { bnr.enable_static_check(); }
            else { bnr.disable_static_check(); }

            // 以下のデータをバナー「位置固定」に格納、記入がある場合はチェック済みに
            if (re_static != "")
            {
                // A position is "row_col". Any part that is not all digits becomes "1".
                string[] rebuild_static = re_static.Split('_');
                // 数値ではない場合は１をセット
                if (System.Text.RegularExpressions.Regex.IsMatch(rebuild_static[0], "^[0-9]+$") == false) { rebuild_static[0] = "1"; }
                if (System.Text.RegularExpressions.Regex.IsMatch(rebuild_static[1], "^[0-9]+$") == false) { rebuild_static[1] = "1"; }

                // 位置固定用の入力欄にデータを入れる
                bnr.tb_static1.Text = rebuild_static[0];
                // The lock box is checked only when a position was stored.
                bnr.tb_static2.Text = rebuild_static[1];
                
                // 位置固定のチェックをチェック済みに
                bnr.check_static.IsChecked = true;
            }

            // 別ウィンドウが記入済みであればチェック済みに
            if (re_window == "1")
            {
                // The window flag is the single character taken from the Window field.
                bnr.check_window.IsChecked = true;
            }

            // 管理する共通領域に張り付ける
            cv.Children.Add(ck);
            cv.Children.Add(bnr);
            // rebuild reset the counters, so restored rows go at 0, 110, 220 and so on, in stored
            // order.
            cv.SetValue(Canvas.TopProperty, (double)((bnr_count - total_delete) * bnr_height));
            can_bnr_list.Children.Add(cv);

            // Counts the restored row, which also advances the suffix for the next name.
            bnr_count++;				// bnr_countをカウントアップ

            // バナー数が4以上になったらスクロール可能に
            if (bnr_count - total_delete > 3)
            {
                // Uses the same scroll-height rule as click_add_bnr.
                can_bnr_list.Height = (bnr_count - total_delete) * bnr_height;
            }

            // The "add a banner" error is hidden once a row exists again.
            err_bnr.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region データをクリップボードや別ファイルにコピー
        /// <summary>
        /// 保存「保存用文字列作成」ボタンをクリックした時
        /// </summary>
        /// <param name="sender">ボタンが押された時のオブジェクト</param>
        /// <param name="e">ボタンが押された時のオブジェクト</param>
        private void click_save(object sender, RoutedEventArgs e)
        {
            // Builds the save string and opens the save dialog.
            make_save_data();
        }

        /// <summary>
        /// 保存用データの作成
        /// </summary>
        private void make_save_data()
        {
            // 保存用データの作成
            cw_save cw = new cw_save();

            // 変数とコントロールをクリアしておく
            tb_source.Text = "";
            // Resets the same shared state that click_preview uses, because the same collection
            // steps run below.
            current_bnr_count = bnr_count - total_delete;
            preview_count = 0;
            preview_err = 0;

            // 配列の指定
            top_list = new double[current_bnr_count];			// 配置位置（Top）
            get_source = new string[current_bnr_count];			// 取得した画像URLを格納
            get_title = new string[current_bnr_count];			// 取得したALTを格納
            get_url = new string[current_bnr_count];			// 取得したURLを格納
            get_newwindow = new string[current_bnr_count];		// 取得した新しいウィンドウを格納
            get_static = new string[current_bnr_count];         // 取得した位置固定情報を格納

            // Cleared for each save, since preview_set_bnr calls Add for every row.
            result_tbl = new Dictionary<string, string>();      // Top値とInt値のテーブル

            // 変数初期化（プレビューと似た設定を行う）
            dat_source = "Source=";
            dat_title = "Title=";
            dat_url = "Url=";
            dat_newwindow = "Window=";
            dat_ptn = "Ptn=";
            dat_group = "";
            dat_static = "Static=";
            // Cleared so the duplicate-position check in preview_set_bnr starts empty.
            check_static = "";

            // グループ表示で共通設定に誤りがある場合は、表示サイズを計算できないため保存しない
            check_input();
            // Grid mode needs valid sizes to compute the group layout, so it stops here on any
            // error. Single mode continues despite errors.
            if (radio_display_2.IsChecked == true && num_err > 0) { return; }

            // 設定を確認する
            preview_set_bnr();
            // The same sequence as the preview, but not gated by the error counts.
            preview_sort();
            preview_set_ptn();
            preview_set_number();

            // 設定されているデータのみで保存用のHTML文を作成、保存画面を立ち上げ
            preview_build_source_save(dat_source, dat_title, dat_url, dat_newwindow, tb_size_width.Text, tb_size_height.Text, tb_spd_move.Text, tb_spd_stay.Text, dat_group, dat_static, dat_ptn);
            // The save string goes to the dialog before it is shown.
            cw.current_data = html_source;
            cw.Show();
        }
        #endregion

        #region 保存したデータの読み込み
        /// <summary>
        /// 「読み込み」ボタンをクリックした時
        /// </summary>
        /// <param name="sender">ボタンが押された時のオブジェクト</param>
        /// <param name="e">ボタンが押された時のオブジェクト</param>
        private void click_load(object sender, RoutedEventArgs e)
        {
            load_save_data();
        }

        /// <summary>
        /// 読み込みデータの作成
        /// </summary>
        private void load_save_data()
        {
            // 保存用データの入力
            cw_load cw = new cw_load();
            // When the dialog raises load_replace, its text is copied to replace_dat and restored.
            cw.load_replace += new cw_load.cw_loadEventHandler(delegate
            {
                replace_dat = cw.current_data;
                load_save_replace();
            });
            // The dialog is shown after the handler is attached, so the callback is in place
            // before it can fire.
            cw.Show();
        }

        /// <summary>
        /// 読み込んだ保存用データから設定を復元する
        /// </summary>
        private void load_save_replace()
        {
            // データの前処理
            string html_check = HttpUtility.UrlEncode(replace_dat);
	        // Encoding and then removing encoded line breaks, tabs and spaces strips layout
	        // whitespace from the saved text, the same way as in get_initparams.
	        html_check = html_check.Replace("%0d%0a", "").Replace("%09", "").Replace("%20", "");
	        html_check = HttpUtility.UrlDecode(html_check);

            // 文字が入っていない場合はエラー
            if (replace_dat == "")
	        {
		        // Empty loaded text is reported in tb_source without changing the rows.
		        tb_source.Text = "データ形式が正しくないため、データを読み込めませんでした";
	        }
            // 文字が入っている場合は整合性確認と入力場面への復元
	        else
	        {
		        // Passes the cleaned text and the 10 field slots to rebuild.
		        rebuild(html_check, 10);
	        }
        }
        #endregion
        

        #region 「アバウト」クリック時
        /// <summary>
        /// アバウト「rbnrについて」を選択時
        /// </summary>
        /// <param name="sender">ボタンが押された時のオブジェクト</param>
        /// <param name="e">ボタンが押された時のオブジェクト</param>
        private void click_about(object sender, RoutedEventArgs e)
        {
            // Opens the about page in a new browser window.
            HtmlPage.Window.Navigate(new Uri("http://www.maker.example/rbnr/"), "_blank");
        }
        #endregion
    }
}
