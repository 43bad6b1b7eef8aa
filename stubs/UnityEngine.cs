// Stand-in for the Unity engine (UnityEngine), which cannot be had here: only the members the game's scripts call,
// a renderer that prints one line for each thing drawn, and the player loop that the host (example/) drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class GameObject
	{
		public string name;
		public string tag;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			player_loop.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		// calls the method of that name on each component, as Unity does; where none has it, prints the message
		public void SendMessage(string method_name, object value = null)
		{
			bool received = false;
			foreach(Component component in components.ToList())
			{
				received |= player_loop.call(component, method_name, value);
			}
			if(!received)
			{
				Console.WriteLine(("message " + name + " " + method_name + " " + value).TrimEnd());
			}
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return player_loop.objects.FirstOrDefault(o => o.tag == tag);
		}
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public void SendMessage(string method_name, object value = null)
		{
			gameObject.SendMessage(method_name, value);
		}
	}

	public class MonoBehaviour : Component
	{
		/// <summary>
		/// Runs the routine to its end within this call and returns nothing. Unity instead resumes
		/// it across frames at each yield.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			while(routine.MoveNext())
			{
			}
		}
	}

	public class Camera : Component
	{
		public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); } }
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	public struct Vector3
	{
		public static Vector3 zero;
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity;
	}

	public struct Matrix4x4
	{
		internal Vector3 position;
		internal Vector3 scale;

		// rotation is left out: the scripts only ever pass Quaternion.identity
		public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale)
		{
			return new Matrix4x4 { position = position, scale = scale };
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public class Texture2D
	{
		public string name;
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name;
		public GUIStyleState normal, active, focused;
	}

	public class GUISkin
	{
		public GUIStyle[] customStyles;
	}

	// the renderer: on a repaint each call prints what it draws, in screen pixels; on the input pass a button takes the click
	public static class GUI
	{
		public static Matrix4x4 matrix;
		internal static Vector3? click;
		internal static bool repaint;

		public static void DrawTexture(Rect position, Texture2D image)
		{
			draw("texture " + image.name, position);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			draw("button " + style.normal.background.name, position);
			if(repaint || click == null)
			{
				return false;
			}
			float x = (click.Value.x - matrix.position.x) / matrix.scale.x;
			float y = (click.Value.y - matrix.position.y) / matrix.scale.y;
			if(x < position.x || y < position.y || x >= position.x + position.width || y >= position.y + position.height)
			{
				return false;
			}
			click = null;
			return true;
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			draw("label " + text, position);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			draw("box " + style.name, position);
		}

		static void draw(string what, Rect r)
		{
			if(repaint)
			{
				float[] pixels = { r.x * matrix.scale.x + matrix.position.x, r.y * matrix.scale.y + matrix.position.y, r.width * matrix.scale.x, r.height * matrix.scale.y };
				Console.WriteLine(what + " " + string.Join(",", pixels.Select(p => Math.Round(p))));
			}
		}
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		internal static KeyCode? key;

		public static bool GetKeyUp(KeyCode code)
		{
			return key == code;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Settable here, unlike Unity, where width and height are read-only.
		/// </summary>
		public static int width, height, sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	// kept in a plain text file in the working folder, one "key<tab>value" a line, as a phone keeps them between runs
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> all()
		{
			if(prefs == null)
			{
				prefs = File.Exists(file) ? File.ReadLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
			}
			return prefs;
		}

		public static bool HasKey(string key)
		{
			return all().ContainsKey(key);
		}

		public static int GetInt(string key)
		{
			int.TryParse(GetString(key), out int value);
			return value;
		}

		public static void SetInt(string key, int value)
		{
			SetString(key, value.ToString());
		}

		public static string GetString(string key)
		{
			return all().TryGetValue(key, out string value) ? value : "";
		}

		public static void SetString(string key, string value)
		{
			all()[key] = value;
			File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + p.Value));
		}

		public static void DeleteAll()
		{
			all().Clear();
			File.Delete(file);
		}
	}

	public class AsyncOperation
	{
	}

	public static class Application
	{
		public static void OpenURL(string url)
		{
			Console.WriteLine("open " + url);
		}

		public static void Quit()
		{
			Console.WriteLine("quit");
			player_loop.quit = true;
		}

		/// <summary>
		/// Only records the name and prints it. Unlike Unity, no scene is loaded.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string name)
		{
			Console.WriteLine("load " + name);
			player_loop.loaded_level = name;
			return new AsyncOperation();
		}
	}

	// the host's part, not Unity's API: the scene's objects and the calls Unity makes on their components
	public static class player_loop
	{
		internal static List<GameObject> objects = new List<GameObject>();
		public static bool quit;
		public static string loaded_level;

		public static void new_scene()
		{
			objects.Clear();
			quit = false;
			loaded_level = null;
		}

		public static void start()
		{
			run("Awake");
			run("Start");
		}

		// one frame: Update, then OnGUI for the frame's input (a click in screen pixels, or a key), then OnGUI as a repaint
		public static void frame(Vector3? click, KeyCode? key)
		{
			Input.key = key;
			run("Update");
			GUI.click = click;
			GUI.repaint = false;
			run("OnGUI");
			GUI.repaint = true;
			run("OnGUI");
			Input.key = null;
		}

		static void run(string method_name)
		{
			foreach(Component component in objects.SelectMany(o => o.components).ToList())
			{
				GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));
				call(component, method_name, null);
			}
		}

		internal static bool call(Component component, string method_name, object value)
		{
			MethodInfo method = component.GetType().GetMethod(method_name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(method == null)
			{
				return false;
			}
			method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
			return true;
		}
	}
}
