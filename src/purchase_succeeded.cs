using UnityEngine;

/// <summary>
/// The flag is static, so it outlives each scene. Tests set it back to true.
/// </summary>
public class purchase_succeeded : MonoBehaviour
{
	// true (ads shown) until a purchase of remove ads succeeds
	public static bool should_show_ads = true;
}
