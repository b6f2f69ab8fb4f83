/*
 * Sets light intensity from GameController.Sky and its timer. It is 0.8 by day, fades to 0 over
 * dusk, is 0.05 at night, and rises back to 0.8 at dawn.
 */
using UnityEngine;

public class D_light : MonoBehaviour
{

	// Use this for initialization
	public void Start()
	{
	}
	
	// Update is called once per frame
	public void Update()
	{
		if(GameController.Sky == 0)
		{
			light.intensity = 0.8f;
		}
		else if(GameController.Sky == 1 || GameController.Sky == 2)
		{
			light.intensity = 0.8f * (10 - GameController.timer) / 10;
		}
		else if(GameController.Sky == 3)
		{
			light.intensity = 0.05f;
		}
		else if(GameController.Sky == 4 || GameController.Sky == 5)
		{
			light.intensity = 0.8f * GameController.timer / 10;
		}
	}
}
