using UnityEngine;

/// <summary>
/// The road the car drives on. Car, GameController, HyoushikiOnController and SEengine read its
/// speed: 5 at idle, rising by 2 a second while Car.Ub is 1 during the run (gameMode 1) up to 16,
/// and falling by 1 a second back to 5 when Ub is 0.
/// </summary>
public class Road : MonoBehaviour
{
	static public float speed;
	
	public void Start()
	{
		speed = 5;
	}
	
	public void Update()
	{
		if(GameController.gameMode == 1)
		{
			if(Car.Ub == 1)
			{
				speed += 2 * Time.deltaTime;
				if(speed > 16)
				{
					speed = 16;
				}
			}
			else
			{
				speed -= Time.deltaTime;
				if(speed < 5)
				{
					speed = 5;
				}
			}
		}
	}
}
