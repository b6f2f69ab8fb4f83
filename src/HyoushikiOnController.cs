using UnityEngine;

public class HyoushikiOnController : MonoBehaviour
{
	float distance;
	float nextDistance = 50;
	
	public GameObject HyoushikiPf;
	
	public void Start()
	{
		
	}
	
	public void Update()
	{
		// A prefab spawns after 50 units of road, then after every 20 to 80.
		if(GameController.gameMode != 0)
		{
			distance += Road.speed * Time.deltaTime;
		}
		
		if(distance > nextDistance)
		{
			Instantiate(HyoushikiPf, new Vector3(0, 0, 20), this.transform.rotation);
			
			nextDistance = Random.Range(20f, 80f);
			
			distance = 0;
		}
	}
}
