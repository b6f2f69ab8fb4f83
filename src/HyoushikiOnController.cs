using UnityEngine;

public class HyoushikiOnController : MonoBehaviour
{
	float t;
	float a;
	
	public GameObject HyoushikiPf;
	
	public HyoushikiOnController()
	{
		a = 50;
	}
	
	public void Start()
	{
		
	}
	
	public void Update()
	{
		// t builds up distance, not time. A prefab spawns after 50 units, then after every 20 to
		// 80.
		if(GameController.gameMode != 0)
		{
			t += Road.speed * Time.deltaTime;
		}
		
		if(t > a)
		{
			Instantiate(HyoushikiPf, new Vector3(0, 0, 20), this.transform.rotation);
			
			a = Random.Range(20f, 80f);
			
			t = 0;
		}
	}
}
