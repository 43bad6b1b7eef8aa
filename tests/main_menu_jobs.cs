/*
 * Each test builds the example's main menu scene, runs Awake, Start and an empty first frame, then
 * plays clicks or Escape through player_loop and checks the printed draw lines, PlayerPrefs and
 * the game's statics. Console is redirected to one StringWriter, and frame() returns and clears
 * whatever was printed since the last read. Statics, the prefs file and Console are process-wide,
 * hence the reset in the constructor and no parallel runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// the tests share the engine stand-in, PlayerPrefs and the game's statics
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// one test a job of the main menu, on the example's scene, through the stand-in's player loop
public class main_menu_jobs
{
	/// <summary>
	/// Whole lines printed by Application.OpenURL, compared exactly, so the page address must match
	/// to the character.
	/// </summary>
	const string rate_us_url = "open https://play.google.com/store/apps/details?id=com.belderixstudios.worldatwar";
	const string more_games_url = "open https://play.google.com/store/apps/dev?id=DEVELOPER_ID";

	StringWriter output = new StringWriter();
	main_menu menu;

	/// <summary>
	/// xUnit makes a new instance for each test, so this resets every shared static, deletes the
	/// prefs file and redirects Console before anything runs, making each test a first launch on a
	/// 1280x800 screen.
	/// </summary>
	public main_menu_jobs()
	{
		PlayerPrefs.DeleteAll();
		GameManager.level_no = 0;
		GameManager1.isSoundMute = GameManager1.isMusicMute = false;
		purchase_succeeded.should_show_ads = true;
		Screen.width = 1280;
		Screen.height = 800;
		Screen.sleepTimeout = 0;
		Console.SetOut(output);
	}

	/// <summary>
	/// Rebuilds the scene, which clears player_loop's objects, so menu points at the newest
	/// main_menu; the returned lines include what Awake and Start printed, such as the analytics
	/// screen.
	/// </summary>
	string[] start()
	{
		menu = example.build_scene();
		player_loop.start();
		return frame(null, null);
	}

	// the lines printed since the last frame, this frame's included
	string[] frame(Vector3? click, KeyCode? key)
	{
		player_loop.frame(click, key);
		string[] lines = output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
		output.GetStringBuilder().Clear();
		return lines;
	}

	/// <summary>
	/// Aims at the rect's centre in the 1280x800 layout, scaled as the menu's GUI.matrix scales; at
	/// 1920x1600 a rect at 80,0 sized 80 is clicked at 180,80, which Button maps back to 120,40.
	/// </summary>
	string[] click(Rect r)
	{
		float rx = Screen.width / 1280f, ry = Screen.height / 800f;
		return frame(new Vector3((r.x + r.width / 2) * rx, (r.y + r.height / 2) * ry, 0), null);
	}

	string[] escape()
	{
		return frame(null, KeyCode.Escape);
	}

	/// <summary>
	/// The trailing space keeps a name from matching a longer one: "label 1" counts "label 1 ..."
	/// but not "label 15 ...".
	/// </summary>
	static int count(string[] screen, string drawn)
	{
		return screen.Count(line => line.StartsWith(drawn + " "));
	}

	[Fact]
	public void first_start_sets_up_prefs_and_draws_the_main_menu()
	{
		string[] screen = start();
		Assert.Equal("1", PlayerPrefs.GetString("levels_unlocked"));
		for(int i = 0; i < 5; i++)
		{
			Assert.Equal("0", PlayerPrefs.GetString("shield_" + i));
		}
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Contains("analytics screen main_menu", screen);
		Assert.Equal(1, count(screen, "texture title"));
	}

	[Fact]
	public void play_opens_the_missions_unlocked_every_ten_levels()
	{
		// Set before start so the menu reads it at startup; with 20 unlocked, two of the three
		// missions open.
		PlayerPrefs.SetInt("levels_unlocked", 20);
		start();
		string[] screen = click(menu.play_btnR);
		Assert.Equal(1, count(screen, "button mission_selection_btn 0"));
		Assert.Equal(1, count(screen, "button mission_selection_btn 1"));
		Assert.Equal(1, count(screen, "button missionb_selection_locked_btn"));
		Assert.Equal(1, count(click(menu.back_btnR), "texture title"));
	}

	[Fact]
	public void a_mission_shows_an_ad_and_its_numbered_levels_open_up_to_levels_unlocked()
	{
		start();
		click(menu.play_btnR);
		// With the default of one level unlocked, mission 0 shows level 1 open and the other 14 of
		// its 15 slots locked.
		string[] screen = click(menu.mission_selection_btnR[0]);
		Assert.Contains("message ads_obj show_interstitial", screen);
		Assert.Equal(1, count(screen, "button level_btn"));
		Assert.Equal(1, count(screen, "label 1"));
		Assert.Equal(14, count(screen, "button level_locked_btn"));
		Assert.Equal(1, count(click(menu.back_btnR), "texture mission_selection_bg"));
	}

	[Fact]
	public void a_level_opens_the_store_whose_play_button_loads_that_level()
	{
		PlayerPrefs.SetInt("levels_unlocked", 20);
		start();
		click(menu.play_btnR);
		string[] screen = click(menu.mission_selection_btnR[1]);
		// mission 1 holds levels 16..30, labelled 1..15
		Assert.Equal(5, count(screen, "button level_btn"));
		Assert.Equal(1, count(screen, "label 5"));
		Assert.Equal(0, count(screen, "label 6"));
		// The first slot of mission 1 is level 16; picking it opens the store, while the menu
		// itself draws no textures.
		screen = click(menu.level_btnR[1]);
		Assert.Equal(16, GameManager.level_no);
		store shop = menu.GetComponent<store>();
		Assert.True(shop.is_store_selected);
		Assert.DoesNotContain(screen, line => line.StartsWith("texture"));
		screen = click(shop.play_btnR);
		Assert.False(shop.is_store_selected);
		Assert.Contains("box skin 3 0,0,1280,800", screen);
		Assert.Contains("load GamePlay", screen);
		Assert.Equal(16, GameManager.level_no);
	}

	[Fact]
	public void the_store_button_continues_at_the_highest_unlocked_level()
	{
		PlayerPrefs.SetInt("levels_unlocked", 20);
		// A stale level_no, which the store button replaces with the highest unlocked level, 20.
		GameManager.level_no = 3;
		start();
		click(menu.store_btnR);
		Assert.Contains("load GamePlay", click(menu.GetComponent<store>().play_btnR));
		Assert.Equal(20, GameManager.level_no);
	}

	[Fact]
	public void settings_toggle_sound_and_music_and_the_next_start_shows_them()
	{
		start();
		// An unmuted button is drawn with its focused background and a muted one with its active
		// background, as each placeholder state is named.
		Assert.Equal(1, count(click(menu.settings_btnR), "button sound_btn focused"));
		Assert.Equal(1, count(click(menu.soundR), "button sound_btn active"));
		Assert.Equal("yes", PlayerPrefs.GetString("Sound"));
		Assert.True(GameManager1.isSoundMute);
		click(menu.music_btnR);
		Assert.Equal("yes", PlayerPrefs.GetString("Music"));
		Assert.True(GameManager1.isMusicMute);
		Assert.Equal(1, count(click(menu.soundR), "button sound_btn focused"));
		Assert.Equal("no", PlayerPrefs.GetString("Sound"));
		Assert.False(GameManager1.isSoundMute);
		Assert.Equal(1, count(click(menu.settings_backR), "texture title"));
		// A second start rebuilds the scene but keeps the saved prefs, so both mute settings are
		// read back.
		start();
		string[] screen = click(menu.settings_btnR);
		Assert.Equal(1, count(screen, "button music_btn active"));
		Assert.Equal(1, count(screen, "button sound_btn focused"));
	}

	[Fact]
	public void rate_us_and_more_games_open_their_pages_and_share_calls_the_plugin()
	{
		start();
		Assert.Contains(rate_us_url, click(menu.rate_us_btnR));
		Assert.Contains(more_games_url, click(menu.more_games_btnR));
		Assert.Contains("share", click(menu.share_btnR));
	}

	[Fact]
	public void close_shows_an_ad_and_the_quit_dialog_with_its_links()
	{
		start();
		string[] screen = click(menu.close_btnR);
		// ads_obj has no components, so SendMessage finds no receiver and prints the message line
		// checked here.
		Assert.Contains("message ads_obj ShowInterstitial", screen);
		Assert.Equal(1, count(screen, "texture quit_bg"));
		Assert.Equal(1, count(click(menu.no_btnR), "texture title"));
		click(menu.close_btnR);
		Assert.Contains(more_games_url, click(menu.quit_more_games_btnR));
		Assert.Contains(rate_us_url, click(menu.quit_rate_us_btnR));
		string[] games = { "virtualcop.killshot3d", "moto.asphalt.racer.chase", "assassin.sniper.killshot" };
		for(int i = 0; i < 3; i++)
		{
			Assert.Contains("open https://play.google.com/store/apps/details?id=com.belderixstudios." + games[i], click(menu.hot_games_btnR[i]));
		}
		Assert.Contains("quit", click(menu.yes_btnR));
	}

	[Fact]
	public void remove_ads_asks_for_the_purchase_and_without_ads_the_menu_moves_down()
	{
		start();
		string[] screen = click(menu.remove_ads_btnR);
		Assert.Contains("message ads_obj request_purchase 4", screen);
		Assert.Equal(1, count(screen, "button remove_ads_btn"));
		purchase_succeeded.should_show_ads = false;
		// start() rebuilds the scene with newly placed rects; without ads, the five main buttons
		// end at y 720, the last 80-pixel row of the 800-high layout, which fill leaves free.
		Assert.Equal(0, count(start(), "button remove_ads_btn"));
		foreach(Rect r in new[] { menu.play_btnR, menu.settings_btnR, menu.rate_us_btnR, menu.share_btnR, menu.more_games_btnR })
		{
			Assert.Equal(720, r.y);
		}
	}

	[Fact]
	public void escape_leaves_each_screen_and_toggles_the_quit_dialog()
	{
		// Escape backs out of settings, the levels and the missions to the title screen; on the
		// title it opens the quit dialog, and a second Escape closes it.
		start();
		click(menu.settings_btnR);
		Assert.Equal(1, count(escape(), "texture title"));
		click(menu.play_btnR);
		click(menu.mission_selection_btnR[0]);
		Assert.Equal(1, count(escape(), "texture title"));
		click(menu.play_btnR);
		Assert.Equal(1, count(escape(), "texture title"));
		Assert.Equal(1, count(escape(), "texture quit_bg"));
		Assert.Equal(1, count(escape(), "texture title"));
	}

	[Fact]
	public void any_screen_size_scales_the_menu_and_its_clicks()
	{
		Screen.width = 1920;
		Screen.height = 1600;
		string[] screen = start();
		Rect play = menu.play_btnR;
		// Drawn pixels scale by 1920/1280 = 1.5 and 1600/800 = 2, so the 80x80 rect draws as
		// 120x160.
		Assert.Contains("button play_btn " + play.x * 1.5 + "," + play.y * 2 + ",120,160", screen);
		Assert.Equal(1, count(click(play), "texture mission_selection_bg"));
	}

	[Fact]
	public void set_btn_display_highlights_the_selected_shield()
	{
		start();
		menu.set_btn_display(2);
		for(int i = 0; i < 5; i++)
		{
			// The selected shield's normal state is the very object of its focused state, and each
			// other shield's normal state is its active one; shield_selected is private, so it is
			// read by reflection.
			Assert.Same(i == 2 ? menu.shield_btn[i].focused : menu.shield_btn[i].active, menu.shield_btn[i].normal);
		}
		Assert.Equal(2, typeof(main_menu).GetField("shield_selected", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(menu));
	}
}
