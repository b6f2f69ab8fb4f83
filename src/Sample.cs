/*
 * Draws three full-width buttons, each 100 pixels tall and stacked down by kindex. They call hide,
 * show or refresh on AdMobManager.instance.
 */
using UnityEngine;

public class Sample : MonoBehaviour 
{
	public void OnGUI()
	{
		var kindex = 0;
		var cy     = 0;
		
		cy = 100 * kindex;
		kindex += 1;
		if(GUI.Button(new Rect(0, cy, Screen.width, 100), "Hide Ad"))
		{
			AdMobManager.instance.hide();
		}

		cy = 100 * kindex;
		kindex += 1;
		if(GUI.Button(new Rect(0, cy, Screen.width, 100), "Show Ad"))
		{
			AdMobManager.instance.show();
		}

		cy = 100 * kindex;
		kindex += 1;
		if(GUI.Button(new Rect(0, cy, Screen.width, 100), "Refresh Ad"))
		{
			AdMobManager.instance.refresh();
		}
	}
}
