/*
 * Sets engine pitch from Road.speed in four bands between 5 and 16, for example 1.5 at speed 6 and
 * 1.0 at 12. Outside 5 to 16 the pitch is left unchanged.
 */
using UnityEngine;

public class SEengine : MonoBehaviour
{	
	public void Start()
	{
		
	}
	
	public void Update()
	{
		var sp = Road.speed;
		/******************* サウンドピッチ変更 ******************/
		if(5 <= sp && sp < 8)
		{
			audio.pitch = sp / 4;
		}
		
		if(8 <= sp && sp < 10)
		{
			audio.pitch = (sp - 3) / 3.6f;
		}
		
		if(10 <= sp && sp < 12)
		{
			audio.pitch = (sp - 6) / 3.3f; 
		}
		
		if(12 <= sp && sp < 16)
		{
			audio.pitch = (sp - 9) / 3; 
		}
		/*********************************************************/
	}
	
	public void SeON()  //外部からSEを鳴らすため
	{
		audio.Play();
	}
	
	public void SePause()
	{
		audio.Pause();
	}
}
