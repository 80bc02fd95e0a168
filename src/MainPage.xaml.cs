/*
 * Reads banner settings from args, checks them, and then shows one of three things: an edit
 * control, a single slot that rotates through banners, or a fixed grid of banners. launch_bnr adds
 * one to bnr_err_flg for each failed check and builds banners only while the count stays zero; any
 * nonzero count at the end shows the error text. In solo mode every banner is named "bnr" plus its
 * display index and placed off the canvas. A DispatcherTimer then runs one transition per tick,
 * which looks those names up and moves animation_count forward.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Windows.Browser;
using System.Text.RegularExpressions;
using System.Windows.Resources;

namespace rbnr
{
	public partial class MainPage : UserControl
	{
		/// <summary>
		/// Used only to shuffle the pool of banners that have no fixed slot.
		/// </summary>
		Random rnd = new Random();
		bnr_solo temp_bnr_solo;
		DoubleAnimationUsingKeyFrames kf1;
		DoubleAnimationUsingKeyFrames kf2;
		EasingDoubleKeyFrame kf1_1;
		EasingDoubleKeyFrame kf1_2;
		EasingDoubleKeyFrame kf2_1;
		EasingDoubleKeyFrame kf2_2;

		/// <summary>
		/// Keys are Source, Url, Title, Window, Width, Height, Spd and Ptn, plus Group and Static
		/// for grids; launch_bnr reads it without a null check, so it must be assigned before
		/// main_loaded runs.
		/// </summary>
		public Dictionary<string, string> args;

		/// <summary>
		/// Spd splits into transition seconds and timer interval seconds. Ptn splits into mode (0
		/// edit, 1 solo, 2 grid), transition (1, 2 or 3 pick a slide or fade, 0 for none) and order
		/// ("2" shuffles).
		/// </summary>
		string[] source_list, url_list, title_list, speed_list, group_list, static_list, ptn_flg;
		/// <summary>
		/// One '0' or '1' character per banner, picked by position and passed on to that banner.
		/// </summary>
		string window_list;
		/// <summary>
		/// animation_count is the display index of the banner that the next transition moves out.
		/// </summary>
		int bnr_err_flg, bnr_width, bnr_height, animation_count;
		DispatcherTimer bnr_timer;

		public MainPage()
		{
			InitializeComponent();
		}

		private void main_loaded(object sender, RoutedEventArgs e)
		{
			launch_bnr();
		}

		private void launch_bnr()
		{
			bnr_err_flg = 0;
			animation_count = 0;

			// If any of the eight keys is missing, nothing is parsed and the single error leads to
			// the error text.
			if (args.ContainsKey("Source") && args.ContainsKey("Url") && args.ContainsKey("Title") && args.ContainsKey("Window") && args.ContainsKey("Width") && args.ContainsKey("Height") && args.ContainsKey("Spd") && args.ContainsKey("Ptn"))
			{
				// Line breaks arrive as the literal text %0D%0A, so "a%0D%0Ab" becomes the entries
				// "a" and "b".
				source_list = args["Source"].Replace("%0D%0A", "\n").Split('\n');
				url_list = args["Url"].Replace("%0D%0A", "\n").Split('\n');
				title_list = args["Title"].Replace("%0D%0A", "\n").Split('\n');
				window_list = args["Window"];
				string set_width = args["Width"];
				string set_height = args["Height"];
				speed_list = args["Spd"].Split('_');
				ptn_flg = args["Ptn"].Split('_');

				if (!Regex.IsMatch(window_list, @"^[01]+$"))
				{
					bnr_err_flg++;
				}

				if (Regex.IsMatch(set_width, @"^[0-9]+$") && Regex.IsMatch(set_height, @"^[0-9]+$"))
				{
					bnr_width = int.Parse(set_width);
					bnr_height = int.Parse(set_height);
					if (bnr_width < 1 || bnr_height < 1)
					{
						bnr_err_flg++;
					}
				}
				else
				{
					bnr_err_flg++;
				}

				// A speed may have at most one dot, and its parts joined must be digits, so "1.5"
				// passes as "15" and "1.2.3" fails. The break limits each part of the check to one
				// error.
				if (speed_list.Length == 2)
				{
					for (int i = 0; i < 2; i++)
					{
						string[] tmp_speed = speed_list[i].Split('.');
						if (tmp_speed.Length > 2)
						{
							bnr_err_flg++;
							break;
						}
						else
						{
							string tmp_speed_str = "";
							for (int j = 0; j < tmp_speed.Length; j++)
							{
								tmp_speed_str += tmp_speed[j];
							}
							if (!Regex.IsMatch(tmp_speed_str, @"^[0-9]+$"))
							{
								bnr_err_flg++;
								break;
							}
						}
					}
				}
				else
				{
					bnr_err_flg++;
				}

				// Ptn must be exactly three all-digit parts, such as "1_3_2".
				if (ptn_flg.Length == 3)
				{
					for (int i = 0; i < 3; i++)
					{
						if (!Regex.IsMatch(ptn_flg[i], @"^[0-9]+$"))
						{
							bnr_err_flg++;
							break;
						}
					}
				}
				else
				{
					bnr_err_flg++;
				}
			}
			else
			{
				bnr_err_flg++;
			}

			if (bnr_err_flg == 0)
			{
				// Mode 0 builds no banners.
				if (ptn_flg[0] == "0")
				{
					display_edit();
				}
				else
				{
					// window_list is compared by character count, since it holds one flag
					// character per banner.
					if (source_list.Length == url_list.Length && source_list.Length == title_list.Length && source_list.Length == window_list.Length)
					{
						// static_flg maps a display slot to the banner index shown there, and -1
						// marks a free slot.
						int[] static_flg = new int[source_list.Length];
						// Both buffers hold "_"-terminated index lists, so Split leaves an empty
						// last element; the Length - 1 loop bounds skip it.
						string static_buff = "";
						string random_buff = "";

						for (int i = 0; i < static_flg.Length; i++)
						{
							static_flg[i] = -1;
						}

						if (ptn_flg[0] == "2")
						{
							if (args.ContainsKey("Group") && args.ContainsKey("Static"))
							{
								group_list = args["Group"].Split('_');
								// Static has one '-'-separated entry per banner: empty to place it
								// randomly, or "row_col" to fix its slot.
								static_list = args["Static"].Split('-');
								// Group must be "cols_rows_gap" in digits, with at least one column.
								if (source_list.Length != static_list.Length || !Regex.IsMatch(args["Group"], @"^0*[1-9][0-9]*_[0-9]+_[0-9]+$"))
								{
									bnr_err_flg++;
								}
							}
							else
							{
								bnr_err_flg++;
							}

							if (bnr_err_flg == 0)
							{
								for (int i = 0; i < static_flg.Length; i++)
								{
									if (static_list[i] != "")
									{
										string[] static_temp = static_list[i].Split('_');
										if (!Regex.IsMatch(static_list[i], @"^[0-9]+_[0-9]+$"))
										{
											bnr_err_flg++;
											break;
										}
										// The slot is (row-1)*cols + (col-1). With 3 columns,
										// "2_1" gives slot 3; the bound below is the banner count,
										// not the grid size.
										int flg = (int.Parse(static_temp[0]) - 1) * int.Parse(group_list[0]) + (int.Parse(static_temp[1]) - 1);
										// A slot outside the grid, or one that another banner already holds, is an error.
										if (flg < 0 || flg >= static_flg.Length || static_flg[flg] >= 0)
										{
											bnr_err_flg++;
											break;
										}
										static_flg[flg] = i;
										static_buff += flg.ToString() + "_";
									}
									else
									{
										// A banner with an empty Static entry joins the pool that
										// fills the remaining slots.
										random_buff += i.ToString() + "_";
									}
								}
							}
						}
						else
						{
							// Outside grid mode, every banner goes into the pool in index order.
							for (int i = 0; i < static_flg.Length; i++)
							{
								random_buff += i.ToString() + "_";
							}
						}

						if (bnr_err_flg == 0)
						{
							string[] static_buff_s = static_buff.Split('_');
							string[] random_buff_s = random_buff.Split('_');
							int random_ptr = 0;

							// Each entry is swapped with a random one, and Next(Length - 1) keeps
							// the trailing empty element last.
							if (ptn_flg[2] == "2")
							{
								for (int i = 0; i < random_buff_s.Length - 1; i++)
								{
									string swap_tmp;
									int swap_int = rnd.Next(random_buff_s.Length - 1);
									swap_tmp = random_buff_s[i];
									random_buff_s[i] = random_buff_s[swap_int];
									random_buff_s[swap_int] = swap_tmp;
								}
							}

							// Each slot not taken by a fixed banner gets the next pooled index.
							// The pool size equals banners minus distinct fixed slots, so
							// random_ptr stays in range.
							for (int i = 0; i < static_flg.Length; i++)
							{
								int static_exists = 0;
								for (int j = 0; j < static_buff_s.Length - 1; j++)
								{
									if (i == int.Parse(static_buff_s[j]))
									{
										static_exists++;
										break;
									}
								}

								if (static_exists == 0)
								{
									if (static_flg[i] < 0)
									{
										static_flg[i] = int.Parse(random_buff_s[random_ptr]);
										random_ptr++;
									}
								}
							}

							if (ptn_flg[0] == "1")
							{
								for (int i = 0; i < source_list.Length; i++)
								{
									// Names follow display order while the data comes from banner
									// static_flg[i], so the animations only need names. Values are
									// URL-decoded here.
									set_bnr_solo(HttpUtility.UrlDecode(source_list[static_flg[i]]), HttpUtility.UrlDecode(url_list[static_flg[i]]), HttpUtility.UrlDecode(title_list[static_flg[i]]), "bnr" + i.ToString(), window_list.Substring(static_flg[i], 1));
								}

								// The first banner leaves its off-canvas start and becomes opaque,
								// which matters in fade mode, where banners start transparent.
								temp_bnr_solo = FindName("bnr0") as bnr_solo;
								temp_bnr_solo.SetValue(Canvas.TopProperty, 0.0);
								temp_bnr_solo.SetValue(Canvas.LeftProperty, 0.0);
								temp_bnr_solo.Opacity = 1.0;

								// A single banner, or transition flag 0, leaves the first banner
								// in place and starts no timer.
								if (source_list.Length > 1 && ptn_flg[1] != "0")
								{
									animation_timer();
								}
							}
							else if (ptn_flg[0] == "2")
							{
								for (int i = 0; i < source_list.Length; i++)
								{
									// Column is i % cols and row is i / cols in integer division.
									// With width 100, gap 10 and 3 columns, i = 4 gives left 110
									// and a top of one banner height plus 10.
									double set_left_px = (bnr_width + int.Parse(group_list[2])) * (i % int.Parse(group_list[0]));
									double set_top_px = (bnr_height + int.Parse(group_list[2])) * Math.Floor((double)(i / int.Parse(group_list[0])));
									set_bnr_group(HttpUtility.UrlDecode(source_list[static_flg[i]]), HttpUtility.UrlDecode(url_list[static_flg[i]]), HttpUtility.UrlDecode(title_list[static_flg[i]]), set_left_px, set_top_px, "bnr" + i.ToString(), window_list.Substring(static_flg[i], 1));
								}
							} else {
								// Only modes 0, 1 and 2 are accepted.
								bnr_err_flg++;
							}
						}
					}
					else
					{
						bnr_err_flg++;
					}
				}
			}

			if (bnr_err_flg > 0)
			{
				display_err();
			}
		}

		/// <summary>
		/// The banner starts at minus twice its width and height, outside the canvas area, until a
		/// transition moves it; in fade mode it also starts fully transparent.
		/// </summary>
		private void set_bnr_solo(string set_source, string set_url, string set_title, string set_name, string win_flg)
		{
			bnr_solo set_bnr = new bnr_solo();
			set_bnr.set_bnr(set_source, set_url, set_title, bnr_width, bnr_height, win_flg);
			set_bnr.Width = bnr_width;
			set_bnr.Height = bnr_height;
			set_bnr.Name = set_name;
			set_bnr.SetValue(Canvas.LeftProperty, bnr_width * -2.0);
			set_bnr.SetValue(Canvas.TopProperty, bnr_height * -2.0);
			if (ptn_flg[1] == "3")
			{
				set_bnr.Opacity = 0.0;
			}
			can_solo.Children.Add(set_bnr);
		}

		/// <summary>
		/// Grid banners get their final position at once and are never animated.
		/// </summary>
		private void set_bnr_group(string set_source, string set_url, string set_title, double set_x, double set_y, string set_name, string win_flg)
		{
			bnr_solo set_bnr = new bnr_solo();
			set_bnr.set_bnr(set_source, set_url, set_title, bnr_width, bnr_height, win_flg);
			set_bnr.Width = bnr_width;
			set_bnr.Height = bnr_height;
			set_bnr.Name = set_name;
			set_bnr.SetValue(Canvas.LeftProperty, set_x);
			set_bnr.SetValue(Canvas.TopProperty, set_y);
			can_group.Children.Add(set_bnr);
		}

		/// <summary>
		/// The leaving banner's keyframes run from 0 to -width and the arriving one's from width to
		/// 0, both over speed_list[0] seconds. The shared keyframes are retargeted by name on every
		/// call.
		/// </summary>
		private void animation_rtol()
		{
			a_rtol.Stop();

			// The count wraps, so with 3 banners the pairs run (0,1), (1,2), (2,0).
			if (animation_count == source_list.Length)
			{
				animation_count = 0;
			}

			int animation_count2 = animation_count + 1;
			if (animation_count2 == source_list.Length)
			{
				animation_count2 = 0;
			}

			temp_bnr_solo = FindName("bnr" + animation_count.ToString()) as bnr_solo;
			// Only Top is reset here; the keyframe values supply the other coordinate.
			temp_bnr_solo.SetValue(Canvas.TopProperty, 0.0);
			temp_bnr_solo = FindName("bnr" + animation_count2.ToString()) as bnr_solo;
			temp_bnr_solo.SetValue(Canvas.TopProperty, 0.0);

			kf1 = FindName("kf_rtol_1") as DoubleAnimationUsingKeyFrames;
			kf2 = FindName("kf_rtol_2") as DoubleAnimationUsingKeyFrames;
			kf1_1 = FindName("kf_rtol_1_1") as EasingDoubleKeyFrame;
			kf1_2 = FindName("kf_rtol_1_2") as EasingDoubleKeyFrame;
			kf2_1 = FindName("kf_rtol_2_1") as EasingDoubleKeyFrame;
			kf2_2 = FindName("kf_rtol_2_2") as EasingDoubleKeyFrame;

			kf1.SetValue(Storyboard.TargetNameProperty, "bnr" + animation_count.ToString());
			kf2.SetValue(Storyboard.TargetNameProperty, "bnr" + animation_count2.ToString());
			kf1_1.Value = 0;
			kf1_2.Value = bnr_width * -1;
			kf2_1.Value = bnr_width;
			kf2_2.Value = 0.0;
			// Seconds become whole milliseconds, so "0.5" gives 500 ms.
			kf1_2.KeyTime = new TimeSpan(0, 0, 0, 0, (int)(double.Parse(speed_list[0]) * 1000));
			kf2_2.KeyTime = new TimeSpan(0, 0, 0, 0, (int)(double.Parse(speed_list[0]) * 1000));

			a_rtol.Begin();
			animation_count++;
		}

		/// <summary>
		/// Same pattern as animation_rtol, with keyframes from 0 to height for the leaving banner
		/// and from -height to 0 for the arriving one.
		/// </summary>
		private void animation_utod()
		{
			a_utod.Stop();

			if (animation_count == source_list.Length)
			{
				animation_count = 0;
			}

			int animation_count2 = animation_count + 1;
			if (animation_count2 == source_list.Length)
			{
				animation_count2 = 0;
			}

			temp_bnr_solo = FindName("bnr" + animation_count.ToString()) as bnr_solo;
			temp_bnr_solo.SetValue(Canvas.LeftProperty, 0.0);
			temp_bnr_solo = FindName("bnr" + animation_count2.ToString()) as bnr_solo;
			temp_bnr_solo.SetValue(Canvas.LeftProperty, 0.0);

			kf1 = FindName("kf_utod_1") as DoubleAnimationUsingKeyFrames;
			kf2 = FindName("kf_utod_2") as DoubleAnimationUsingKeyFrames;
			kf1_1 = FindName("kf_utod_1_1") as EasingDoubleKeyFrame;
			kf1_2 = FindName("kf_utod_1_2") as EasingDoubleKeyFrame;
			kf2_1 = FindName("kf_utod_2_1") as EasingDoubleKeyFrame;
			kf2_2 = FindName("kf_utod_2_2") as EasingDoubleKeyFrame;

			kf1.SetValue(Storyboard.TargetNameProperty, "bnr" + animation_count.ToString());
			kf2.SetValue(Storyboard.TargetNameProperty, "bnr" + animation_count2.ToString());
			kf1_1.Value = 0;
			kf1_2.Value = bnr_height;
			kf2_1.Value = bnr_height * -1;
			kf2_2.Value = 0.0;
			kf1_2.KeyTime = new TimeSpan(0, 0, 0, 0, (int)(double.Parse(speed_list[0]) * 1000));
			kf2_2.KeyTime = new TimeSpan(0, 0, 0, 0, (int)(double.Parse(speed_list[0]) * 1000));

			a_utod.Begin();
			animation_count++;
		}

		private void animation_fade()
		{
			// A fade that the next tick cuts short is finished first, so the count still moves on.
			if (a_fade.GetCurrentState() == ClockState.Active)
			{
				a_fade_completed(a_fade, EventArgs.Empty);
			}
			a_fade.Stop();

			if (animation_count == source_list.Length)
			{
				animation_count = 0;
			}

			int animation_count2 = animation_count + 1;
			if (animation_count2 == source_list.Length)
			{
				animation_count2 = 0;
			}

			temp_bnr_solo = FindName("bnr" + animation_count.ToString()) as bnr_solo;
			temp_bnr_solo.SetValue(Canvas.TopProperty, 0.0);
			temp_bnr_solo.SetValue(Canvas.LeftProperty, 0.0);
			temp_bnr_solo = FindName("bnr" + animation_count2.ToString()) as bnr_solo;
			temp_bnr_solo.SetValue(Canvas.TopProperty, 0.0);
			temp_bnr_solo.SetValue(Canvas.LeftProperty, 0.0);

			kf1 = FindName("kf_fade_1") as DoubleAnimationUsingKeyFrames;
			kf2 = FindName("kf_fade_2") as DoubleAnimationUsingKeyFrames;
			kf1_1 = FindName("kf_fade_1_1") as EasingDoubleKeyFrame;
			kf1_2 = FindName("kf_fade_1_2") as EasingDoubleKeyFrame;
			kf2_1 = FindName("kf_fade_2_1") as EasingDoubleKeyFrame;
			kf2_2 = FindName("kf_fade_2_2") as EasingDoubleKeyFrame;

			kf1.SetValue(Storyboard.TargetNameProperty, "bnr" + animation_count.ToString());
			kf2.SetValue(Storyboard.TargetNameProperty, "bnr" + animation_count2.ToString());
			kf1_1.Value = 1;
			kf1_2.Value = 0;
			kf2_1.Value = 0;
			kf2_2.Value = 1;
			kf1_2.KeyTime = new TimeSpan(0, 0, 0, 0, (int)(double.Parse(speed_list[0]) * 1000));
			kf2_2.KeyTime = new TimeSpan(0, 0, 0, 0, (int)(double.Parse(speed_list[0]) * 1000));

			// The handler is attached here and detached in a_fade_completed, so at most one
			// subscription is active; delegate equality lets the new EventHandler match for
			// removal.
			a_fade.Completed += new EventHandler(a_fade_completed);
			a_fade.Begin();

		}

		/// <summary>
		/// Fades move the count forward here, when the fade ends, and not when it starts, then park
		/// the faded banner left of the canvas.
		/// </summary>
		private void a_fade_completed(object sender, EventArgs e)
		{
			temp_bnr_solo = FindName("bnr" + animation_count.ToString()) as bnr_solo;
			temp_bnr_solo.SetValue(Canvas.LeftProperty, bnr_width * -2.0);
			animation_count++;
			a_fade.Completed -= new EventHandler(a_fade_completed);
		}

		private void animation_timer()
		{
			bnr_timer = new DispatcherTimer();
			// The interval is speed_list[1] seconds, so "3" ticks every 3000 ms.
			bnr_timer.Interval = new TimeSpan(0, 0, 0, 0, (int)(double.Parse(speed_list[1]) * 1000));
			bnr_timer.Tick += new EventHandler(animation_timer_play);
			bnr_timer.Start();
		}

		private void animation_timer_play(object sender, EventArgs e)
		{
			// Whenever the count is 1, bnr0 has just moved out. It still sits at the origin from
			// launch_bnr, so it is parked above the canvas, because the slides reset only one
			// coordinate.
			if (animation_count == 1)
			{
				if (ptn_flg[0] == "1")
				{
					temp_bnr_solo = FindName("bnr0") as bnr_solo;
					temp_bnr_solo.SetValue(Canvas.TopProperty, bnr_height * -2.0);
				}
				else if (ptn_flg[0] == "2")
				{
					temp_bnr_solo = FindName("bnr0") as bnr_solo;
					temp_bnr_solo.SetValue(Canvas.LeftProperty, bnr_width * -2.0);
				}
			}

			if (ptn_flg[0] == "1")
			{
				if (ptn_flg[1] == "1")
				{
					animation_rtol();
				}
				else if (ptn_flg[1] == "2")
				{
					animation_utod();
				}
				else if (ptn_flg[1] == "3")
				{
					animation_fade();
				}
			}
		}

		private void right_menu(object sender, MouseButtonEventArgs e)
		{
			ContextMenu cmenu = sender as ContextMenu;
			cmenu.IsOpen = true;
		}

		private void right_menu_close(object sender, RoutedEventArgs e)
		{
			ContextMenu cmenu = sender as ContextMenu;
			cmenu.IsOpen = false;
		}

		/// <summary>
		/// Opens rbnr.html, relative to the page, in a new browser window.
		/// </summary>
		private void goto_edit(object sender, RoutedEventArgs e)
		{
			HtmlPage.Window.Navigate(new Uri("rbnr.html", UriKind.Relative), "_blank");
		}

		private void display_edit()
		{
			edit temp_edit = new edit();
			can_edit.Children.Add(temp_edit);
		}

		private void display_err()
		{
			// The message is appended, so repeated calls repeat the text.
			tb_err.Text += "エラー：設定情報に誤りがあります";
		}
	}
}
