/*
 * Plays its AudioSource when Car sends SeON on a crash.
 */
using UnityEngine;

public class SEcrash : MonoBehaviour 
{
	public void Start () 
	{
	
	}
	

	public void Update () 
	{
		
	}
	
	public void SeON()
	{
		audio.Play();
	}
}
