/*
 * Plays its AudioSource when Car sends SeON after hitting a Box.
 */
using UnityEngine;

public class SEoinuki : MonoBehaviour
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
