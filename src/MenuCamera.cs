/*
 * Orbits the camera around point (0, 0.26, 0.8) about world up, at 30 degrees per second.
 */
using UnityEngine;

public class MenuCamera : MonoBehaviour
{
	public void Start()
	{
	}
	
	public void Update()
	{
		transform.RotateAround(new Vector3(0, 0.26f, 0.8f), new Vector3(0, 1, 0), 30 * Time.deltaTime);
	}
}
