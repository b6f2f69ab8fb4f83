// Stand-in for the AdMob ad plug-in's manager: it serves no ad, and only keeps whether the banner
// shows and how many ads were asked for, for what Sample calls.
public class AdMobManager
{
	static public AdMobManager instance = new AdMobManager();
	public bool shown = true;
	public int ads;
	
	public void hide() => shown = false;
	
	public void show() => shown = true;
	
	public void refresh() => ads++;
}
