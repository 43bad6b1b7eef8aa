using UnityEngine;

/// <summary>
/// Only the static level_no is used, and tests reset it before each run.
/// </summary>
public class GameManager : MonoBehaviour
{
	// the level GamePlay starts
	public static int level_no;
}
