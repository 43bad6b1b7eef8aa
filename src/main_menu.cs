/*
 * Draws the whole front-end menu with immediate-mode GUI and keeps a few settings in PlayerPrefs.
 * A set of boolean flags picks which screens OnGUI draws each frame: main menu, settings, quit
 * dialog, mission selection, level selection, shield selection or store prompt. Buttons and the
 * Escape handler in Update only flip these flags. Choosing a level stores its number in
 * GameManager.level_no and hands the screen to the store component, whose is_store_selected flag
 * blanks this menu; start_play then loads the gameplay scene asynchronously.
 */
using UnityEngine;
using System.Collections;

public class main_menu : MonoBehaviour 
{
	/// <summary>
	/// Static, so it can be read after the scene changes. Awake resets it to 0, and the shield play
	/// button sets it to 100 plus 20 per shield index, so index 2 gives 140.
	/// </summary>
	public static int shield_value = 0;

	//all other variables
	// native resolution
	float native_width = 1280; 
	float native_height = 800;
	//width and height ratio
	float rx;
	float ry;

	//all game logic
	bool is_level_selection;
	/// <summary>
	/// Screen flags. The main menu is drawn only when the level, quit, mission, store-prompt and
	/// settings flags are all false, and every set flag draws its own screen in the same frame.
	/// </summary>
	bool is_quit_dia;
	bool is_mission_selection;
	bool is_loading;
	store store_script;
	bool is_shield_selection;
	bool is_store_prompt;
	bool is_setting;

	int selected_mission;
	/// <summary>
	/// Highest level number the player may start. Start reads it from PlayerPrefs, and it gates
	/// both the mission and level buttons.
	/// </summary>
	int levels_unlocked;

	public GameObject ads_obj;

	int[] shield_count_array;
	int max_type_of_shields = 5;
	/// <summary>
	/// Index of the chosen shield. A value of -1 means none, and shield_value then stays 0.
	/// </summary>
	int shield_selected = -1;

	//other games links 
	string[] links = new string[]{	
		"https://play.google.com/store/apps/details?id=com.belderixstudios.virtualcop.killshot3d",
		"https://play.google.com/store/apps/details?id=com.belderixstudios.moto.asphalt.racer.chase",
		"https://play.google.com/store/apps/details?id=com.belderixstudios.assassin.sniper.killshot"	};

	//main menu
	//common
	public GUISkin skin;
	public Texture2D bg;
	public Texture2D topBar;
	public Texture2D bottomBar;
	public Rect topBarR;
	public Rect bottomBarR;

	
	public Texture2D title;
	public Rect title_R;
	public GUIStyle play_btn;
	public Rect play_btnR;


	public GUIStyle settings_btn;
	public Rect settings_btnR;
	
	public GUIStyle rate_us_btn;
	public Rect rate_us_btnR;
	
	public GUIStyle share_btn;
	public Rect share_btnR;
	
	public GUIStyle more_games_btn;
	public Rect more_games_btnR;

	public GUIStyle store_btn;
	public Rect store_btnR;

	public GUIStyle close_btn;
	public Rect close_btnR;


	//quit menu
	public Texture2D quit_bg;
	public Rect quit_bgR;
	
	public GUIStyle yes_btn;
	public Rect yes_btnR;
	
	public GUIStyle no_btn;
	public Rect no_btnR;


	public GUIStyle quit_more_games_btn;
	public Rect quit_more_games_btnR;
		
	public GUIStyle quit_rate_us_btn;
	public Rect quit_rate_us_btnR;
	
	public GUIStyle[] hot_games_btn;
	/// <summary>
	/// Indexed in step with hot_games_btn and links, so both need at least as many entries as this
	/// array.
	/// </summary>
	public Rect[] hot_games_btnR;
	//level selection
	public Texture2D level_selection_bg;
	public Texture2D level_selection_title;
	public Rect level_selection_titleR;
	public GUIStyle level_btn;
	public GUIStyle level_locked_btn;
	/// <summary>
	/// Read at indices 1 to 15, so it needs at least 16 entries; the level grid never uses entry 0.
	/// </summary>
	public Rect[] level_btnR;
	public GUIStyle back_btn;
	public Rect back_btnR;

	//mission selection
	public GUIStyle[] mission_selection_btn;
	public Rect[] mission_selection_btnR;
	public GUIStyle missionb_selection_locked_btn; 
	public Texture2D mission_selection_bg;
	public Texture2D mission_selection_label;
	public Rect mission_selection_labelR;

	//shield selection
	public Rect play_btn_onShieldR;
	public GUIStyle[] shield_btn;	
	public Rect[] shield_btnR;
	public GUIStyle select_btn;
	public GUIStyle buy_btn;

	//store prompt
	public Texture2D store_propmt_bg;
	public Rect store_prompt_bgR;

	//remove ads
	public GUIStyle remove_ads_btn;
	public Rect remove_ads_btnR;

	public GoogleAnalyticsV3 ana_script;

	[Header("Settings Menu")]
	public Texture2D settings_bg;
	public Rect settings_bgR;

	/// <summary>
	/// True means muted. The value is saved in PlayerPrefs as "yes" under the keys Sound and Music.
	/// </summary>
	private bool isSoundMute = false;
	private bool isMusicMute = false;

	public GUIStyle sound_btn;
	public Rect soundR;

	public GUIStyle music_btn;
	public Rect music_btnR;

	public Rect settings_backR;

	public Share share_script;

	/// <summary>
	/// Runs before Start, so shield state and toggle looks are ready for the first OnGUI. Each
	/// toggle shows its active style when muted and its focused style otherwise; any saved value
	/// other than yes, including a key never saved, counts as not muted.
	/// </summary>
	void Awake()
	{
		shield_value = 0;
		shield_selected = -1;
		get_shield_count_array();

		if(PlayerPrefs.GetString("Music") == "yes")
		{
			isMusicMute = true;
			music_btn.normal = music_btn.active;
		}
		else
		{
			isMusicMute = false;
			music_btn.normal = music_btn.focused;
		}

		if(PlayerPrefs.GetString("Sound") == "yes")
		{
			isSoundMute = true;
			sound_btn.normal = sound_btn.active;
		}
		else
		{
			isSoundMute = false;
			sound_btn.normal = sound_btn.focused;
		}
	}

	// Use this for initialization
	void Start () 
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// OnGUI dereferences store_script every frame, so this component must sit on the same
		// GameObject.
		store_script = gameObject.GetComponent<store>();

		// On the first run this writes 1, so the first mission and its first level are open.
		if(!PlayerPrefs.HasKey("levels_unlocked"))
		{
			PlayerPrefs.SetInt("levels_unlocked",1);
		}
		levels_unlocked = PlayerPrefs.GetInt("levels_unlocked");

		// Replaces the inspector value only when a tagged object exists; otherwise ad calls are
		// skipped by the null checks.
		if(GameObject.FindGameObjectWithTag("ads_obj") != null)
		{
			ads_obj = GameObject.FindGameObjectWithTag("ads_obj");
		}
	
		if(ana_script != null)
		{
			ana_script.LogScreen("main_menu");
		}

		// With ads off, these buttons move to the bottom edge of the 800-high layout, so a
		// 100-high button gets y = 700.
		if(!purchase_succeeded.should_show_ads)
		{
			play_btnR.y = native_height - play_btnR.height;
			settings_btnR.y = native_height - settings_btnR.height;
			rate_us_btnR.y = native_height - rate_us_btnR.height;
			share_btnR.y = native_height - share_btnR.height;
			more_games_btnR.y = native_height - more_games_btnR.height; 

		}

	}
	
	// Update is called once per frame
	void Update () 
	{
		// Escape closes one screen per press, in this order: settings, then level selection, then
		// mission selection. Only when none of these is open does it toggle the quit dialog.
		// Leaving level selection this way goes to the main menu, not to mission selection as the
		// on-screen back button does.
		if(Input.GetKeyUp(KeyCode.Escape))
		{

			if(is_setting)
			{
				is_setting = false;
			}
			else if(is_level_selection)
			{
				is_level_selection = false;
			}
			else if(is_mission_selection)
			{
				is_mission_selection = false;
			}
			else
			{
				is_quit_dia = !is_quit_dia;
			}
		}
	}

	void OnGUI ()
	{
		// While loading, everything else is skipped and a full-screen box is drawn in raw screen
		// pixels, before the scaling matrix is set.
		if(is_loading)
		{
			GUI.Box(new Rect( 0, 0, Screen.width, Screen.height), "",skin.customStyles[3]);
			return;
		}

		// While the store component owns the screen, this menu draws nothing.
		if(store_script.is_store_selected)
		{
			return;
		}


		//for screen rezolution adjustment
		rx = Screen.width / native_width;
		ry = Screen.height / native_height;
		// Every Rect below is in 1280x800 layout units. On a 1920x1200 screen rx and ry are both
		// 1.5, so a rect at x 100 lands at pixel 150.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(rx, ry, 1));


		//main menu
	    if(is_level_selection == false && is_quit_dia == false && is_mission_selection == false && is_store_prompt == false && is_setting == false)
		{
			GUI.DrawTexture(new Rect(0,0,native_width,native_height),bg);

			//fill banner background
			GUI.DrawTexture(topBarR,topBar);		//fill top
			GUI.DrawTexture(bottomBarR,bottomBar);	//fill down

			//title
			GUI.DrawTexture(title_R,title);

			//play button
			if(GUI.Button(play_btnR,"",play_btn))
			{

				Camera.main.SendMessage("Click");
				is_mission_selection = true;
			}

			//options button
			if(GUI.Button(settings_btnR,"",settings_btn))
			{
				Camera.main.SendMessage("Click");

				is_setting = true;
			}

			//rate us button
			if(GUI.Button(rate_us_btnR,"",rate_us_btn))
			{
				Camera.main.SendMessage("Click");
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.belderixstudios.worldatwar");
			}

			
			//more games
			if(GUI.Button(more_games_btnR,"",more_games_btn))
			{
				Camera.main.SendMessage("Click");
				Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
			}
			

			//store button
			if(GUI.Button(store_btnR,"",store_btn))
			{	
				// Opens the store directly, without sending the click message.
				store_script.is_store_selected = true;
			}	



			//share
			if(GUI.Button(share_btnR,"",share_btn))
			{
				Camera.main.SendMessage("Click");
				share_script.CallToShare();
			}
		


			//close button
				if(GUI.Button(close_btnR,"",close_btn))
				{
					Camera.main.SendMessage("Click");
					is_quit_dia = true;
					// Requests an interstitial as the quit dialog opens.
					show_ads();
				}
			//remove ads 
			if(purchase_succeeded.should_show_ads)
			{
				if(GUI.Button(remove_ads_btnR,"",remove_ads_btn))
				{
					Camera.main.SendMessage("Click");
					if(ads_obj != null)
					{
						ads_obj.SendMessage("request_purchase",4);
					}
				}
			}
		}

		//settings
		if(is_setting)
		{
			GUI.DrawTexture(new Rect(0,0,native_width,native_height),bg);

			GUI.DrawTexture(settings_bgR,settings_bg);

			// Each press flips the mute flag, saves it and swaps the button look. It also copies
			// the value into GameManager1's static flags.
			if(GUI.Button(soundR,"",sound_btn))
			{
				if(!isSoundMute)
				{
					Camera.main.SendMessage("Click");
					sound_btn.normal = sound_btn.active;
					isSoundMute = true;
					PlayerPrefs.SetString("Sound","yes");
					GameManager1.isSoundMute = true;
				}
				else
				{
					Camera.main.SendMessage("Click");
					sound_btn.normal = sound_btn.focused;
					isSoundMute = false;
					PlayerPrefs.SetString("Sound","no");
					GameManager1.isSoundMute = false;
				}
			}

			if(GUI.Button(music_btnR,"",music_btn))
			{
				if(!isMusicMute)
				{
					Camera.main.SendMessage("Click");
					music_btn.normal = music_btn.active;
					isMusicMute = true;
					PlayerPrefs.SetString("Music","yes");
					GameManager1.isMusicMute = true;
				}
				else
				{
					Camera.main.SendMessage("Click");
					music_btn.normal = music_btn.focused;
					isMusicMute = false;
					PlayerPrefs.SetString("Music","no");
					GameManager1.isMusicMute = false;
				}
			}

			if(GUI.Button(settings_backR,"",back_btn))
			{
				Camera.main.SendMessage("Click");
				is_setting = false;
			}
		}

		//quit
		if(is_quit_dia)
		{
			// Drawn alone, because the main menu block is skipped while is_quit_dia is true.
			GUI.DrawTexture(quit_bgR,quit_bg);

			//yes button
			if(GUI.Button(yes_btnR,"",yes_btn))
			{
				Camera.main.SendMessage("Click");
				Application.Quit();
			}

			//no button
			if(GUI.Button(no_btnR,"",no_btn))
			{
				Camera.main.SendMessage("Click");
				is_quit_dia = false;
			}

			//more games button
			if(GUI.Button(quit_more_games_btnR,"",quit_more_games_btn))
			{
				Camera.main.SendMessage("Click");
				Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
			}

			//quit rate us button
			if(GUI.Button(quit_rate_us_btnR,"",quit_rate_us_btn))
			{
				Camera.main.SendMessage("Click");
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.belderixstudios.worldatwar");
			}

			//hot games
			for(int i = 0; i < hot_games_btnR.Length; i++)
			{
				if(GUI.Button(hot_games_btnR[i],"",hot_games_btn[i]))
				{
					Camera.main.SendMessage("Click");
					Application.OpenURL(links[i]);
				}
			}
		}

		//mission selection
		if(is_mission_selection)
		{
			GUI.DrawTexture(new Rect(0,0,native_width,native_height),mission_selection_bg);

			//fill banner background
			GUI.DrawTexture(topBarR,topBar);		//fill top
			GUI.DrawTexture(bottomBarR,bottomBar);	//fill down

			for(int i = 0; i < mission_selection_btnR.Length; i++)
			{
				// Mission i opens once levels_unlocked is greater than i*10: mission 0 always,
				// mission 1 from 11 and mission 2 from 21. A locked mission draws the locked style
				// and only sends the click message.
				if(levels_unlocked > i*10)
				{
					if(GUI.Button(mission_selection_btnR[i],"",mission_selection_btn[i]))
					{
						Camera.main.SendMessage("Click");

						selected_mission = i;
						is_mission_selection = false;
						is_level_selection = true;

						// Sends a different interstitial message name, used only when entering
						// level selection.
						show_ads_2();
					}
				}
				else
				{
					if(GUI.Button(mission_selection_btnR[i],"",missionb_selection_locked_btn))
					{
						Camera.main.SendMessage("Click");
						//locked mission selection sound
					}
				}
			}


			//back button
			if(GUI.Button(back_btnR,"",back_btn))
			{
				Camera.main.SendMessage("Click");

				is_mission_selection = false;
				is_level_selection = false;
			}
		}

		//level selection
		if(is_level_selection)
		{
			GUI.DrawTexture(new Rect(0,0,native_width,native_height),level_selection_bg);

			//fill banner background
			GUI.DrawTexture(topBarR,topBar);		//fill top
			GUI.DrawTexture(bottomBarR,bottomBar);	//fill down

			// Levels are numbered straight through, 15 per mission, so mission 1 covers levels 16
			// to 30, while the labels on the buttons show 1 to 15.
			int no = 1 + selected_mission*15; // level number

			//craftig overall level button
			for(int i = 1; i <= 15; i++)
			{
				// A level is open when its overall number is at most levels_unlocked. With 18
				// unlocked, mission 1 opens buttons 1 to 3.
				if(levels_unlocked >= no)
				{	
					if(GUI.Button(level_btnR[i],"",level_btn))
					{
						Camera.main.SendMessage("Click");
						GameManager.level_no = no;

						// Nothing loads here; the store screen takes over, and start_play is the
						// method that then loads using this level number.
						store_script.is_store_selected = true;
					}
					GUI.Label(level_btnR[i],i.ToString(),skin.customStyles[2]);
				}
				else
				{
					if(GUI.Button(level_btnR[i],"",level_locked_btn))
					{
						Camera.main.SendMessage("Click");
						//locked button sound
					}
				}

				no++;
			}






			//back button
			if(GUI.Button(back_btnR,"",back_btn))
			{
				Camera.main.SendMessage("Click");

				is_level_selection = false;
				// Goes back to mission selection rather than to the main menu.
				is_mission_selection = true;
			}
		}


		///shield selection
		if(is_shield_selection)
		{
			GUI.DrawTexture(new Rect(0,0,native_width,native_height),bg);
			// Draws one button per shield type, labelled with its count. Under each, 270 units
			// lower, is a buy button if the count is zero or less, or otherwise a select button
			// that marks that shield as chosen.
			for(int i = 0; i < shield_count_array.Length; i++)
			{
				if(GUI.Button(shield_btnR[i],"",shield_btn[i]))
				{
					Camera.main.SendMessage("Click");
				}

				GUI.Label(shield_btnR[i],shield_count_array[i].ToString(),skin.customStyles[9]);

				//buy or select
				if(shield_count_array[i] <= 0)
				{
				
					if(GUI.Button(new Rect(shield_btnR[i].x,shield_btnR[i].y+270,250,60),"",buy_btn))
					{
						Camera.main.SendMessage("Click");
					}
				}
				else
				{
				
					if(GUI.Button(new Rect(shield_btnR[i].x,shield_btnR[i].y+270,250,60),"",select_btn))
					{
						Camera.main.SendMessage("Click");
						//callling btn display
						set_btn_display(i);

					}
				}
			
			}


			//play button
			if(GUI.Button(play_btn_onShieldR,"",play_btn))
			{
				Camera.main.SendMessage("Click");
				is_loading = true;
				if(shield_selected != -1)
				{
					// Only a chosen shield changes shield_value: index 0 gives 100 and index 4
					// gives 180.
					shield_value = 100 + shield_selected*20;
				}
				// Loading and the interstitial start from the same click. From the next OnGUI on,
				// is_loading hides the menu.
				StartCoroutine(load_level());
				show_ads();
			}
		}


		//store prompt
		if(is_store_prompt)
		{
			// Both answers go back to mission selection, and yes also hands the screen to the
			// store.
			GUI.DrawTexture(new Rect(0,0,native_width,native_height),bg);
			GUI.DrawTexture(store_prompt_bgR,store_propmt_bg);

			//yes button
			if(GUI.Button(yes_btnR,"",yes_btn))
			{
				Camera.main.SendMessage("Click");
				is_store_prompt = false;
				is_mission_selection = true;

				store_script.is_store_selected = true;
			}

			//no button
			if(GUI.Button(no_btnR,"",no_btn))
			{
				Camera.main.SendMessage("Click");
				is_store_prompt = false;
				is_mission_selection = true;
			}
		}


	}

	IEnumerator load_level()
	{
		// Waits until the scene named GamePlay has finished loading asynchronously.
		yield return Application.LoadLevelAsync("GamePlay");
	}

	/// <summary>
	/// Sizes the count array to max_type_of_shields, and creates a zero entry for each key from
	/// shield_0 to shield_4 that is not yet in PlayerPrefs.
	/// </summary>
	public void get_shield_count_array() // initialise shield info in player preference
	{
		shield_count_array = new int[max_type_of_shields];
		for(int i = 0; i < max_type_of_shields; i++)
		{
			
			if(!PlayerPrefs.HasKey("shield_"+i.ToString()))
			{
				PlayerPrefs.SetInt("shield_"+i.ToString(),0);
			}
			
			shield_count_array[i] = 1;
		}
	}

	/// <summary>
	/// Gives the chosen shield its focused look and every other shield its active look, then
	/// records the index. shield_btn needs at least as many entries as shield_count_array.
	/// </summary>
	public void set_btn_display(int selected_item) // highlight the selected items
	{
		for(int i = 0; i < shield_count_array.Length; i++)
		{
			if(i == selected_item)
			{
				shield_btn[i].normal = shield_btn[i].focused;
				shield_selected = i;
			}
			else
			{
				shield_btn[i].normal = shield_btn[i].active;
			}
		}
	}

	/// <summary>
	/// A level picked in level selection is kept; from any other screen the second check replaces
	/// it with levels_unlocked, so the first check is overridden there. With 18 unlocked, picking
	/// level 17 loads 17, while coming from elsewhere loads 18.
	/// </summary>
	public void start_play() // used for store callback to load level
	{
		if(GameManager.level_no == 0) // if playing first time, select the maximum unlocked mission and level 
		{
			GameManager.level_no = levels_unlocked;
		}

		if(!is_level_selection) // if continue on level selection menu, don't set to maximum unlocked level, go to the 
		{						// selected level
			GameManager.level_no = levels_unlocked;
		}

		is_loading = true;
		StartCoroutine(load_level());
	}

	/// <summary>
	/// Both ad helpers do nothing when no ads object was found, and they differ only in the message
	/// name they send.
	/// </summary>
	public void show_ads()
	{
		if(ads_obj != null)
		{
			ads_obj.SendMessage("ShowInterstitial");
		}
	}

	public void show_ads_2()
	{
		if(ads_obj != null)
		{
			ads_obj.SendMessage("show_interstitial");
		}
	}
}
