using UnityEngine;

public class SEstart : MonoBehaviour {
	
	// Use this for initialization
	public void Start () {
	
	}
	
	// Update is called once per frame
	public void Update () {
		
	}
	
	/// <summary>
	/// GameController calls this through SendMessage at the 0.9 s countdown mark and on RESUME.
	/// </summary>
	public void SeON()
	{
		audio.Play();
	}	
	
	public void SePause()
	{
		audio.Pause();
	}
}
