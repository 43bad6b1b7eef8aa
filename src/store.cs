/*
 * Draws a play button on a 1280x800 layout scaled to the screen, but only while is_store_selected
 * is set; clicking it sends Click to the camera, closes the store and calls main_menu.start_play.
 */
using UnityEngine;

public class store : MonoBehaviour
{
	public bool is_store_selected;

	public GUIStyle play_btn;
	public Rect play_btnR;

	void OnGUI ()
	{
		if(!is_store_selected)
		{
			return;
		}

		//for screen rezolution adjustment, as in main_menu
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width / 1280f, Screen.height / 800f, 1));

		//play button
		if(GUI.Button(play_btnR,"",play_btn))
		{
			Camera.main.SendMessage("Click");
			is_store_selected = false;
			GetComponent<main_menu>().start_play();
		}
	}
}
