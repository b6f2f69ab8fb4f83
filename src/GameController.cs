/*
 * Runs one race: a looping sky cycle, the game mode sequence, score and coin counting, saving
 * results, and all GUI. Mode 0 is a five second countdown and mode 1 is running. Car sets mode 2
 * on a crash, and two seconds later the results are saved and mode 3 shows them. Sky, timer,
 * gameMode and wingModel are public statics that Car and D_light read. Pausing sets Time.timeScale
 * to 0, which freezes every deltaTime timer while OnGUI keeps handling the buttons.
 */
using UnityEngine;
using System.Collections;

using UnityScript.Lang;
using Boo.Lang.Runtime;

public class GameController : MonoBehaviour
{
	public Material sunnySky;
	public Material downSky;
	public Material nightSky;
	public Material overSky;
	
	static public int Sky;
	static public float  timer;
	
	static public int gameMode;
	float TIME;
	
	
	public GameObject MainCame;
	public GameObject SabCame;
	
	
	float score;
	float timer2;
	
	
	int timer2_sw;
	
	
	/// <summary>
	/// Coins taken this run. Oinuki adds one per Box, and TotalCoin adds the total to the saved
	/// sum.
	/// </summary>
	int coin;
	int BestScore;
	
	static public int wingModel;
	
	float timer3;
	string GoTime = string.Empty;
	int seStart;
	int Teishi;
	
	int OinukiSign;
	float timer4;

	int sw;
	int sh;
	float fontScale;
	
	public GUIStyle labelStyle1;
	public GUIStyle labelStyle2;
	public GUIStyle labelStyle3;
	public GUIStyle labelStyle33;
	public GUIStyle labelStyle4;
	public GUIStyle labelStyle5;
	public GUIStyle labelStyle6;
	public GUIStyle labelStyle7;
	public GUIStyle labelStyle8;
	public GUIStyle labelStyle88;
	public GUIStyle labelStyle888;
	public GUIStyle labelStyle9;
	public GUIStyle labelStyle10;
	public GUIStyle labelStyle11;
	public GUIStyle labelStyle12;
	
	public void Start()
	{
		// Static fields keep their values across scene loads, so each load resets them here.
		timer = 0;
		
		Sky  = 0;
		
		gameMode = 0;
		
		SabCame.camera.enabled = true;
		
		// A missing key reads as 0, the first wing model.
		wingModel = PlayerPrefs.GetInt("RoadRacing_WingModel");
		
		sw = Screen.width;
		sh = Screen.height;
		// Font sizes are set for a 480 pixel tall screen and fontScale scales them. For example, 28
		// at a height of 720 gives 42.
		fontScale = sh / 480f;
		
		labelStyle1.fontSize  = (int)( 28 * fontScale);
		labelStyle3.fontSize  = (int)( 28 * fontScale);
		labelStyle33.fontSize = (int)( 28 * fontScale);
		labelStyle4.fontSize  = (int)( 32 * fontScale);
		labelStyle5.fontSize  = (int)( 48 * fontScale);
		labelStyle6.fontSize  = (int)( 26 * fontScale);
		labelStyle7.fontSize  = (int)(111 * fontScale);
		labelStyle10.fontSize = (int)( 48 * fontScale);
		labelStyle11.fontSize = (int)( 20 * fontScale);
	}
	
	public void Update()
	{
		timer += Time.deltaTime;
		
		// Day lasts 30 s. timer is not reset when phase 1 becomes 2, so phase 1 runs 7 s and phase
		// 2 the next 3 s, ending when timer passes 10. Phases 4 and 5 split 3 s and 7 s the same
		// way. A full cycle is 30 + 10 + 10 + 10 = 60 s.
		if(Sky == 0 && timer > 30) //昼,30秒
		{
			Sky = 1;
			timer = 0;
		}
		else if(Sky == 1 && timer > 7) //夕方,7秒
		{
			Sky = 2;
		}
		else if(Sky == 2 && timer > 10) // 夜
		{
			Sky = 3;
			timer = 0;
		}
		else if(Sky == 3 && timer > 10)
		{
			Sky = 4;
			timer = 0;
		}
		else if(Sky == 4 && timer > 3) //朝
		{
			Sky = 5;
		}
		else if(Sky == 5 && timer > 10)
		{
			Sky = 0;
			timer = 0;
		}
		
		/****************************状態遷移(ここから)*********************************/
		if(gameMode == 0)
		{
			TIME += Time.deltaTime;
		}
		// After five seconds the main camera replaces the start camera.
		if(gameMode == 0 && TIME > 5)
		{
			gameMode = 1;
			MainCame.camera.enabled = true;
			SabCame.camera.enabled = false;
			TIME = 0;
		}
		
		if(gameMode == 2)
		{
			TIME += Time.deltaTime;
		}
		// Two seconds after the crash, the bests and coins are saved once, then mode 3 shows the
		// results.
		if(gameMode == 2 && TIME > 2)
		{
			BestData();
			TotalCoin();
			
			gameMode = 3;
			TIME = 0;
		}
		/****************************状態遷移(ここまで)*********************************/

		/***************************スコア加算(ここから)******************************/
		if(gameMode == 1)
		{
			// Score is distance travelled, counted only above speed 10. For example, 1 s at speed
			// 12 adds 12.
			if(Road.speed > 10)
			{
				score += Road.speed * Time.deltaTime;
			}
		}
		/***************************スコア加算(ここまで)******************************/
		
		/****************************RESTART BACK_MENU演出(ここから)*****************************/
		if(gameMode == 3)
		{
			// timer2 climbs to 0.5 and is then held there. So timer2 / 0.5 in OnGUI runs from 0 to
			// 1, sliding the result items into place.
			if(timer2_sw == 0 && timer2 <= 0.5f)
			{
    			timer2 += Time.deltaTime;
			}
			else
			{
				timer2_sw = 1;
				timer2 = 0.5f;
			}
		}
		/***************************RESTART BACK_MENU演出(ここまで)*****************************/
		
		/*************************** スタート時のカウントダウン演出 *******************************/
		if(gameMode == 0)
		{
			timer3 += Time.deltaTime;
			
			// The start sound plays once after 0.9 s. The text then shows 3, 2 and 1 at one second
			// steps, and GO from 4 to 4.8 s. Mode 0 ends at 5 s, so the reset at 4.8 s never
			// reaches 0.9 again. Setting seStart back to 0 stops RESUME from replaying the start
			// sound.
			if(seStart == 0 && timer3 > 0.9f)
			{
				GameObject.Find("SEstart").SendMessage("SeON");
				
				seStart = 1;
			}
			
			if(timer3 > 1)
			{
				GoTime = "3";
			}
			
			if(timer3 > 2)
			{
				GoTime = "2";
			}
			
			if(timer3 > 3)
			{
				GoTime = "1";
			}
			
			if(timer3 > 4)
			{
				GoTime = "GO";
			}
			
			if(timer3 > 4.8f)
			{
				GoTime = string.Empty;
				timer3 = 0;
				
				seStart = 0;
			}
		}
		/*************************** スタート時のカウントダウン演出 *******************************/
		
		/*************************** Boxオブジェクトを取った時の演出 *******************************/
		if(OinukiSign == 1)
		{
			// The coin sign shows for 0.2 s after a Box. A new Box during that time keeps the flag
			// without restarting timer4.
			timer4 += Time.deltaTime;
			
			if(timer4 > 0.2f)
			{
				OinukiSign = 0;
				timer4 = 0;
			}
		}
		/*************************** Boxオブジェクトを取った時の演出 *******************************/
	}
	
	public void OnGUI()
	{
		
		if(OinukiSign == 1) //Boxオブジェクトを取った時のコイン(＄)看板の演出
		{
			GUI.Box(new Rect(sw * 8 / 200, sh * 3.2f / 50, sw / 10, sh / 12), string.Empty, labelStyle12);
		}
		
		GUI.Label(new Rect(sw * 1.2f / 200, sh * 0.6f / 50, 0, 0), "score: " + score.ToString("f0"),
			labelStyle33); //labelの範囲をずらすことで影を作る
		GUI.Label(new Rect(sw * 1 / 200, sh * 0.5f / 50, 0, 0), "score: " + score.ToString("f0"), 
			labelStyle3); //スコア表示
				
		GUI.Label(new Rect(sw * 1.2f / 200, sh * 3.6f / 50, 0, 0), "＄: " + coin, labelStyle33);//labelの範囲をずらすことで影を作る
		GUI.Label(new Rect(sw * 1 / 200, sh * 3.5f / 50, 0, 0), "＄: " + coin, labelStyle3); //コイン数
		
		
		GUI.Box(new Rect(sw * 0, sh * 3 / 4, sw / 6, sh / 4), string.Empty, labelStyle8);                 //left操作box
		GUI.Box(new Rect(sw * 1 / 6, sh * 3 / 4, sw / 6, sh / 4), string.Empty, labelStyle88);            //right操作box
		GUI.Box(new Rect(sw * 4.8f / 6, sh * 3 / 4, sw / 6, sh / 4), string.Empty, labelStyle888);        //up操作box
		
		GUI.Label(new Rect(sw * 1 / 6, sh * 299 / 300, 0, 0), "steering"  , labelStyle11); //操作画面の文字
		GUI.Label(new Rect(sw * 5.25f / 6, sh * 299 / 300, 0, 0), "speed up", labelStyle11); //操作画面の文字
		
		if(gameMode == 3)  //リザルト画面
		{
			GUI.Box(new Rect(sw / 4, sh / 4, sw / 2, sh / 2), string.Empty, labelStyle2); //背景box
			
			// RETRY slides from the left edge to sw * 3.5 / 12. MENU starts sw * 5.5 / 24 further
			// right and moves left to sw * 6.5 / 12.
			if( GUI.Button(new Rect(sw * 3.5f / 12 * timer2/0.5f, sh*4.9f/8, sw / 6, sh/8), "RETRY", labelStyle1) )  //ゲーム画面へ移行するButton
			{
				GameObject.Find("SEpush").SendMessage("SeON");
				
				StartCoroutine(GoReTry());
			}
			
			if( GUI.Button(new Rect(sw * 6.5f / 12 + sw * 5.5f / 12 * (0.5f - timer2), sh*4.9f/8, sw / 6, sh/8), "MENU", labelStyle1))  //メニュー画面へ移行するButton
			{
				GameObject.Find("SEpush").SendMessage("SeON");
				
				StartCoroutine(GoMenu());
			}
	
			GUI.Label(new Rect(sw*1/2 * timer2/0.5f, sh*3.1f/8 * timer2/0.5f, 0, 0), "Your Best : " + BestScore, labelStyle6); //ベストスコアの文字
			
			GUI.Label(new Rect(sw*1/2 * timer2/0.5f, sh*3.7f/8 * timer2/0.5f, 0, 0), "score: " + score.ToString("f0"), labelStyle4); //スコアの文字
			
			GUI.Label(new Rect(sw*1/2 * timer2/0.5f, sh*4.4f/8 * timer2/0.5f, 0, 0), "get ＄: " + coin, labelStyle4); //コイン数の文字
			
			// Game Over moves from x = sw to sw / 2, while the other labels move out from the top
			// left corner.
			GUI.Label(new Rect(sw*1/2 + sw/2 * (0.5f - timer2)/(0.5f), sh*2.5f/8 * timer2/0.5f, 0, 0), "Game Over", labelStyle5); //リザルトのタイトル表記
		}
		
		if(gameMode == 0)  //初めの画面
		{
			GUI.Label(new Rect(sw * 1 / 2, sh * 1 / 3, 0, 0), GoTime, labelStyle7); //スタート時のカウントダウン文字表示
		}
		
		if(gameMode == 0 || gameMode == 1)  //スタート画面、定常走行時
		{
			// timeScale 0 makes deltaTime 0, so every timer in this class stops until RESUME.
			if(GUI.Button(new Rect(sw * 2 / 200, sh * 10 / 50, sw / 18, sh / 10), string.Empty, labelStyle9)) //ポーズ画面へ移行するButton
			{			
				 Teishi = 1;
				
				/**************** SEポーズ位置 *****************/ 
				GameObject.Find("SEstart").SendMessage("SePause");
				GameObject.Find("SEengine").SendMessage("SePause");
				/************************************************/
				
				Time.timeScale = 0;
			}
			
			GUI.Label(new Rect(sw * 8 / 200, sh * 16.5f / 50, 0, 0), "pause"    , labelStyle11);
			
			if(Teishi == 1)
			{
				GUI.Box(new Rect(sw / 4, sh / 4, sw / 2, sh / 2), string.Empty, labelStyle2); //背景box
				
				if( GUI.Button(new Rect(sw * 3.5f / 12, sh*4.9f/8, sw / 6, sh/8), "RESUME", labelStyle1) ) //ゲームを再開するButton
				{
					// The start sound is resumed only if the countdown had already played it.
					Time.timeScale = 1;
				
					/*********************** SEのポーズからの再開 ********************/
					if(seStart == 1)
					{
						GameObject.Find("SEstart").SendMessage("SeON");
					}
					
					GameObject.Find("SEengine").SendMessage("SeON");
					/**************************************************************/

					GameObject.Find("SEpush").SendMessage("SeON");
						
					Teishi = 0;
				}
				
				if( GUI.Button(new Rect(sw * 6.5f / 12, sh*4.9f/8, sw / 6, sh/8), "MENU", labelStyle1))//メニュー画面へ移行するButton
				{
					// timeScale goes back to 1 first because WaitForSeconds in GoMenu counts
					// scaled time and would never finish at 0.
					Time.timeScale = 1;

					//ポーズ画面でメニューへ移行する場合でもBestDataとTotalCoinを作動させないとデータが保存されない
					BestData();
					TotalCoin();
				
					GameObject.Find("SEpush").SendMessage("SeON");
				
					StartCoroutine(GoMenu());
					
					Teishi = 0;
				}
				
				GUI.Label(new Rect(sw * 1 / 2, sh*4/8, 0, 0), "Back Menu ?", labelStyle10); //ポーズ画面の文字
			}
		}
	}
	
	//リトライボタン押すとSEが鳴りながら0.5秒後にScene移行
	public IEnumerator GoReTry()
	{
		yield return new WaitForSeconds (0.5f);
		Application.LoadLevel ("Main");
	}
	
	//メニューに戻る
	public IEnumerator GoMenu()
	{
		yield return new WaitForSeconds (0.5f);
		Application.LoadLevel ("Menu");
	}
	
	//Boxオブジェクトの取得
	public void Oinuki()
	{
		// Called by Car through SendMessage when it hits a Box.
		coin ++;
		
		OinukiSign = 1;
	}

	//ベストデータの保存
	public void BestData()
	{
		var Best1 = PlayerPrefs.GetInt("RoadRacing_Best1");
		var Best2 = PlayerPrefs.GetInt("RoadRacing_Best2");
		var Best3 = PlayerPrefs.GetInt("RoadRacing_Best3");
		var Best4 = PlayerPrefs.GetInt("RoadRacing_Best4");
		var Best5 = PlayerPrefs.GetInt("RoadRacing_Best5");
		
		// The five bests and the rounded score are sorted ascending, and the five largest are
		// written back from highest to lowest. With bests 50, 40, 30, 20, 10 and score 35, the
		// sort gives 10, 20, 30, 35, 40, 50, and the saved list is 50, 40, 35, 30, 20. Unstored
		// keys read as 0.
		var BestNum = new Array();

		var last    = UnityBuiltins.parseInt(score.ToString("f0")); //f0で小数以下を四捨五入
		
		BestNum.push(Best1, Best2, Best3, Best4, Best5, last);
	
		BestNum.Sort();
		
		PlayerPrefs.SetInt("RoadRacing_Best1", RuntimeServices.UnboxInt32(BestNum[5])); //first
		PlayerPrefs.SetInt("RoadRacing_Best2", RuntimeServices.UnboxInt32(BestNum[4])); //second
		PlayerPrefs.SetInt("RoadRacing_Best3", RuntimeServices.UnboxInt32(BestNum[3])); //third
		PlayerPrefs.SetInt("RoadRacing_Best4", RuntimeServices.UnboxInt32(BestNum[2]));
		PlayerPrefs.SetInt("RoadRacing_Best5", RuntimeServices.UnboxInt32(BestNum[1])); //less score
		
		// The top saved score, which may be this run's.
		BestScore = RuntimeServices.UnboxInt32(BestNum[5]);
	}
	
	//コインゲット数の保存
	public void TotalCoin()
	{
		var coinSum = PlayerPrefs.GetInt("RoadRacing_CoinSum");
		// Both end paths, crash and pause menu, add this run's coins to the stored total.
		coinSum += coin;
		
		PlayerPrefs.SetInt("RoadRacing_CoinSum", coinSum);
	}
}
