// Stand-in for the native share plugin (Share), which opens the phone's share sheet: prints "share".
using System;
using UnityEngine;

public class Share : MonoBehaviour
{
	public void CallToShare()
	{
		Console.WriteLine("share");
	}
}
