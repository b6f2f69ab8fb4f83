/*
 * Plays its AudioSource when GameController sends SeON on a button press.
 */
using UnityEngine;

public class SEpush : MonoBehaviour
{
	
	public void Start()
	{
		
	}
	
	public void Update()
	{
		
	}
	
	public void SeON()  //外部からSEを鳴らすため
	{
		audio.Play();
	}
}
