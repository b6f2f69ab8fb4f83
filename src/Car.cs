/*
 * Steers the car each frame from touches or arrow keys. It moves the car sideways at a rate set by
 * Road.speed and GameController.wingModel, tilts it toward the turn and eases the tilt back when
 * the control is released. Steering runs only in game modes 0 and 1. Hitting "back" sets mode 2
 * and starts a slide. Hitting a Box makes GameController count a coin.
 */
using UnityEngine;

public class Car : MonoBehaviour
{
	/// <summary>
	/// Set to 1 while the left control is held this frame, else 0. Rb and Ub follow the same rule
	/// for right and speed-up.
	/// </summary>
	static public int Lb;
	static public int Rb;
	static public int Ub;
	/// <summary>
	/// Set to 1 by the first crash and never cleared. From then on Update slides the car every
	/// frame.
	/// </summary>
	int Syoutotu;
	float timer;
	
	int sw;
	int sh;
	
	public void Start()
	{
		sw = Screen.width;
		sh = Screen.height;
	}
	
	public void Update()
	{
		var sp = Road.speed;
		
		/**************************** スマートフォン(Android)での入力 ****************************/
		///<summary>
		///Android編
		/// </summary>
		if(SystemInfo.operatingSystem.Contains("Android"))
		{
			// The flags are cleared before the loop, so each stays set only while a current touch
			// is in its zone. Touch positions start at the bottom left, so y < sh / 4 is the
			// bottom quarter, where OnGUI draws the control boxes.
			Lb = 0;
			Rb = 0;
			Ub = 0;
			
			for(var i = 0; i < Input.touchCount; i++)
			{

				if(Input.touchCount > 0)
				{
					// Integer division: with sw = 1200, sw / 6 is 200. A touch at x below 200
					// steers left, one between 200 and 400 steers right, and one at exactly 200
					// sets neither.
					if(Input.GetTouch(i).position.x < sw / 6)
					{
						if(Input.GetTouch(i).position.y < sh / 4)
						{
							Lb = 1;
						}
					}
				}
				
				if(Input.touchCount > 0)
				{
					if(Input.GetTouch(i).position.x > sw / 6)
					{
						if(Input.GetTouch(i).position.x < sw * 2 / 6)
						{		
							if(Input.GetTouch(i).position.y < sh / 4)
							{
								Rb = 1;
							}
						}
					}
				}
		
				if(Input.touchCount > 0)
				{
					if(Input.GetTouch(i).position.x > sw * 2 / 3)
					{
						if(Input.GetTouch(i).position.y < sh / 2)
						{
							Ub = 1;
						}
					}
				}
			}
		}
		///<summary>
		///Android編
		///</summary>
		///
		///
		///<summary>
		///PC編
		/// </summary>
		else
		{   //PCでの操作方法
			if(Input.GetKey("left"))
			{
				Lb = 1;
			}
			else
			{
				Lb = 0;
			}
		
			if(Input.GetKey("right"))
			{
				Rb = 1;
			}
			else
			{
				Rb = 0;
			}
		
			if(Input.GetKey("up"))
			{
				Ub = 1;
			}
			else
			{
				Ub = 0;
			}
		}
		///<summary>
		///PC編
		///</summary>
		/*********************************************************************************************/
		
		/************************** 加速によるx軸への移動距離の変化(ここから)**********************/		
		if(GameController.gameMode == 0 || GameController.gameMode == 1) //スタート画面→ゲーム画面→リザルト画面
		{
			// Sideways speed is 2.2 plus 0.2 per wing model (0 to 5), times sp / 15, in units per
			// second; wingModel 2 at sp 15 gives 2.6. Any other wing model value gives no sideways
			// move. Holding both sides cancels out.
			if(Lb == 1)
			{
				if(GameController.wingModel == 0)
				{
					transform.position = transform.position - (new Vector3(2.2f, 0, 0)) * sp / 15 * Time.deltaTime; //sp / 15は点滅直線の比
				}
		
				if(GameController.wingModel == 1)
				{
					transform.position = transform.position - (new Vector3(2.4f, 0, 0)) * sp / 15 * Time.deltaTime;
				}
		
				if(GameController.wingModel == 2)
				{
					transform.position = transform.position - (new Vector3(2.6f, 0, 0)) * sp / 15 * Time.deltaTime;
				}
		
				if(GameController.wingModel == 3)
				{
					transform.position = transform.position - (new Vector3(2.8f, 0, 0)) * sp / 15 * Time.deltaTime;
				}
		
				if(GameController.wingModel == 4)
				{
					transform.position = transform.position - (new Vector3(3.0f, 0, 0)) * sp / 15 * Time.deltaTime;
				}
		
				if(GameController.wingModel == 5)
				{
					transform.position = transform.position - (new Vector3(3.2f, 0, 0)) * sp / 15 * Time.deltaTime;
				}
			}
	
			if(Rb == 1)
			{
				if(GameController.wingModel == 0)
				{
					transform.position = transform.position + (new Vector3(2.2f, 0, 0)) * sp / 15 * Time.deltaTime;
				}
		
				if(GameController.wingModel == 1)
				{
					transform.position = transform.position + (new Vector3(2.4f, 0, 0)) * sp / 15 * Time.deltaTime;
				}
		
				if(GameController.wingModel == 2)
				{
					transform.position = transform.position + (new Vector3(2.6f, 0, 0)) * sp / 15 * Time.deltaTime;
				}
		
				if(GameController.wingModel == 3)
				{
					transform.position = transform.position + (new Vector3(2.8f, 0, 0)) * sp / 15 * Time.deltaTime;
				}
		
				if(GameController.wingModel == 4)
				{
					transform.position = transform.position + (new Vector3(3.0f, 0, 0)) * sp / 15 * Time.deltaTime;
				}
		
				if(GameController.wingModel == 5)
				{
					transform.position = transform.position + (new Vector3(3.2f, 0, 0)) * sp / 15 * Time.deltaTime;
				}
			}
	/************************** 加速によるx軸への移動距離の変化(ここまで) *****************************/
	
	/******************************** 車の回転(ここから) **************************************/
			if(Lb == 1)
			{
				// This changes the y component of the rotation quaternion directly. It tilts while
				// below 0.05, at a rate scaled by speed. After release it returns toward 0 at a
				// fixed 0.5 per second.
				if(transform.localRotation.y > -0.05f)
				{
					var rot = transform.localRotation;
					rot.y -= 0.5f * sp / 15 * Time.deltaTime; //(sp / 15)が加速により回転軸が変わる量
					transform.localRotation = rot;
				}
			}
			else if(Lb == 0)
			{
				if(transform.localRotation.y < 0)
				{
					var rot = transform.localRotation;
					rot.y += 0.5f * Time.deltaTime;
					transform.localRotation = rot;
				}
			}
			
			if(Rb == 1)
			{
				if(transform.localRotation.y < 0.05f)
				{
					var rot = transform.localRotation;
					rot.y += 0.5f * sp / 15 * Time.deltaTime;
					transform.localRotation = rot;
				}
			}
			else if(Rb == 0)
			{
				if(transform.localRotation.y > 0)
				{
					var rot = transform.localRotation;
					rot.y -= 0.5f * Time.deltaTime;
					transform.localRotation = rot;
				}
			}
	/****************************** 車の回転(ここまで) ************************************/
		}
		
		//タイヤが横を向いている時の滑る演出
		if(Syoutotu == 1)   //横を向いた後、僅かながら前に進む(加速に比例する値)
		{
			// Moves the car toward negative z by Road.speed units per second after the crash, in
			// every game mode.
			transform.position = transform.position - new Vector3(0, 0, sp) * Time.deltaTime;
		}
		
		/**************************** 揺れ演出 *********************************/
		if(transform.position.x >= -2.7f && transform.position.x <= 2.7f)
		{
			// Inside x from -2.7 to 2.7 the car stays at height 0.26.
			transform.position = new Vector3(transform.position.x, 0.26f,
				transform.position.z);
		}
		else
		{
			// Outside that band, timer drives a 0.2 second bump: 0.29 for the first 0.1 s, then
			// 0.26, then a reset. timer is kept when the car returns, so the next bump resumes
			// mid-cycle.
			timer += Time.deltaTime;
			if(timer < 0.1f && timer >= 0)
			{
				transform.position = new Vector3(transform.position.x, 0.29f,
					transform.position.z);
			}
			if(timer >= 0.1f)
			{
				transform.position = new Vector3(transform.position.x, 0.26f,
					transform.position.z);
			}
			if(timer > 0.2f)
			{
				timer = 0;
			}
		}
		/************************** 揺れ演出 ここまで *************************/
	}

	public void FixedUpdate()
	{
		// Clears the velocity physics gives the rigidbody each step, so collisions are detected
		// but the car moves only through Update.
		rigidbody.velocity = Vector3.zero;
	}
	
	public void OnCollisionEnter(Collision collision)
	{
		// Only an object named exactly "back" ends the run, and only while it is under way (mode 0
		// or 1). Mode 2 leads to saving and the result screen two seconds later.
		if(collision.gameObject.name == "back" && GameController.gameMode < 2)
		{
			Syoutotu = 1;
			GameObject.Find("SEcrash").SendMessage("SeON");
			GameController.gameMode = 2;
		}
		
		// A taken Box counts a coin and plays its sound, and the run goes on.
		if(collision.gameObject.name == "Box")
		{
			GameObject.Find("GameController").SendMessage("Oinuki");
			GameObject.Find("SEoinuki").SendMessage("SeON");
		}
	}
}
