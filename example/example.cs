// The host's part: builds the main menu scene as the Unity scene would, with blank placeholder art,
// and plays it from typed input, one frame a line: "click X Y" (screen pixels from the top left) or "escape".
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Entry point for typed play, and the scene builder the tests reuse through build_scene.
/// </summary>
public static class example
{
	static int spot;

	static void Main(string[] args)
	{
		// Two arguments set the screen size in pixels. With any other count it stays at the
		// 1280x800 canvas the menus are laid out on, so nothing is scaled.
		Screen.width = args.Length == 2 ? int.Parse(args[0]) : 1280;
		Screen.height = args.Length == 2 ? int.Parse(args[1]) : 800;
		build_scene();
		player_loop.start();
		// A frame with no input draws the menu before the first line is read.
		player_loop.frame(null, null);
		string line;
		// Stops when the game quits, when a level is loaded, or when input ends.
		while(!player_loop.quit && player_loop.loaded_level == null && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			Console.WriteLine("> " + line);
			// A click needs exactly three words. int.Parse throws on anything that is not a whole
			// number.
			if(words.Length == 3 && words[0] == "click")
			{
				player_loop.frame(new Vector3(int.Parse(words[1]), int.Parse(words[2]), 0), null);
			}
			else if(line.Trim() == "escape")
			{
				player_loop.frame(null, KeyCode.Escape);
			}
			else
			{
				Console.WriteLine("type: click X Y, or escape");
			}
		}
		if(player_loop.loaded_level != null)
		{
			Console.WriteLine(player_loop.loaded_level + " level " + GameManager.level_no);
		}
	}

	// a new scene: Main Camera, the ads object, and the object holding main_menu, store, analytics and share
	public static main_menu build_scene()
	{
		player_loop.new_scene();
		// Reset so each new scene hands out the same rects in the same order.
		spot = 0;
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		new GameObject("ads_obj") { tag = "ads_obj" };
		GameObject menu_obj = new GameObject("main_menu");
		main_menu menu = menu_obj.AddComponent<main_menu>();
		fill(menu);
		fill(menu_obj.AddComponent<store>());
		menu.ana_script = menu_obj.AddComponent<GoogleAnalyticsV3>();
		menu.share_script = menu_obj.AddComponent<Share>();
		return menu;
	}

	// the inspector's part: every texture and style a placeholder named after its field, every rect its own spot
	static void fill(MonoBehaviour script)
	{
		foreach(FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if(field.FieldType.IsArray)
			{
				// sized as the code indexes them: level_btnR[1..15], 5 shields, 3 missions, 3 hot games
				int count = field.Name == "level_btnR" ? 16 : field.Name.StartsWith("shield") ? 5 : 3;
				field.SetValue(script, placeholders(field.FieldType.GetElementType(), field.Name, count));
			}
			else if(field.FieldType == typeof(GUISkin))
			{
				// Custom styles are named after the field: a field "skin" gives "skin 0" to "skin
				// 9".
				field.SetValue(script, new GUISkin { customStyles = (GUIStyle[])placeholders(typeof(GUIStyle), field.Name, 10) });
			}
			else if(placeholder(field.FieldType, field.Name) is object value)
			{
				field.SetValue(script, value);
			}
		}
	}

	static Array placeholders(Type type, string name, int count)
	{
		Array items = Array.CreateInstance(type, count);
		for(int i = 0; i < count; i++)
		{
			items.SetValue(placeholder(type, name + " " + i), i);
		}
		return items;
	}

	static object placeholder(Type type, string name)
	{
		if(type == typeof(Texture2D))
		{
			return new Texture2D { name = name };
		}
		if(type == typeof(GUIStyle))
		{
			// Each state has its own named texture. A button prints its normal background's name,
			// so "sound_btn active" shows that the active state was swapped into normal.
			return new GUIStyle { name = name, normal = state(name), active = state(name + " active"), focused = state(name + " focused") };
		}
		if(type == typeof(Rect))
		{
			// 80x80 spots on the 1280x800 canvas, 16 to a row, from the top; the bottom row is left free
			spot++;
			return new Rect(spot % 16 * 80, spot / 16 * 80, 80, 80);
		}
		return null;
	}

	static GUIStyleState state(string name)
	{
		return new GUIStyleState { background = new Texture2D { name = name } };
	}
}
