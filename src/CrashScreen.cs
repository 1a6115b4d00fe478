/*
 * The crash sequence runs once per run: crashScreen plays the sound and schedules showCrashScreen.
 * That method tells the Android activity, silences the HUD, freezes time, sets crashed and reveals
 * the overlay with the money earned. The menu button leaves for MainMenu. Restart restores time
 * and resets the HUD and points, then reloads the current scene.
 */
using UnityEngine;

/// <summary>
/// Builds a hidden crash overlay in Start. A crash plays the sound, and after a delay the game
/// stops and the overlay shows.
/// </summary>
public class CrashScreen : MonoBehaviour
{
	private UIStateSprite bg;
	private UIButton buttonMenu;
	private UIButton buttonRestart;
	
	public bool crashed;
	public bool invoked;

	private UITextInstance scoreText;
	
	private int show_interstitial;
	private string interstitial = string.Empty;
	
	void Start()
	{
		bg = UIStateSprite.create( "transparent_screen.png", 0, 0 );
		bg.setSize( Screen.width, Screen.height );
        bg.hidden = true;
		
		UIText text = new UIText( "arial", "arial.png" );
		scoreText = text.addTextInstance("Money", 0f, 0f, 0.8f );
		scoreText.setColorForAllLetters( Color.white );
		scoreText.positionFromCenter( -0.2f, 0 );
		scoreText.hidden = true;
		
		buttonMenu = UIButton.create( "button_menu.png", "button_menu_over.png", 0, 0 );
		buttonMenu.positionFromCenter( 0, 0 );
		buttonMenu.onTouchUpInside += buttonMenuTouch;
		buttonMenu.hidden = true;
		
		buttonRestart = UIButton.create( "button_restart.png", "button_restart_over.png", 0, 0 );
		buttonRestart.positionFromCenter( 0.2f, 0 );
		buttonRestart.onTouchUpInside += buttonRestartTouch;
		buttonRestart.hidden = true;
	}
	
	public static bool mobilecore_showing = false;
	
	public void crashScreen()
	{
		// invoked makes any further calls do nothing, whether they come during the 0.8 s delay or
		// after it, so the sound and overlay fire once until restart clears the flag.
		if( !invoked ){
		invoked = true;
		audio.Play();
		// Invoke looks the method up by name string, so renaming showCrashScreen silently stops
		// the overlay. The delay runs in scaled time, which is still 1 here.
		Invoke("showCrashScreen", 0.8f );
		}
	}
	
	public void showCrashScreen()
	{
		
		using( var unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity") )
			{
				activity.CallStatic("gamebreak");
			}
		}
		
		HUD_Game.getInstance().stopSound();
		HUD_Game.getInstance().HUDOvertake.hidden = true;
		// Zero timeScale halts FixedUpdate and scaled timers, so all cars stop while the overlay
		// is up.
		Time.timeScale = 0.0f;
		crashed = true;
		ShowCrashScreen();
	}
	
	public void ShowCrashScreen()
	{		
		bg.hidden = false;
		scoreText.text = "Money Won: "+ScoreSystem.getInstance().getGamePoints();
		scoreText.hidden = false;
		buttonMenu.hidden = false;
		buttonRestart.hidden = false;
	}
	
	public void buttonMenuTouch( UIButton sender )
	{
		Application.LoadLevel( "MainMenu" );
	}
	
	public void buttonRestartTouch( UIButton sender )
	{
		invoked = false;
		
		restart();
	}
	
	private void restart()
	{
		// timeScale is global and outlives the scene load, so it must be restored here or the
		// reloaded scene would start frozen.
		Time.timeScale = 1.0f;
		HUD_Game.getInstance().resetHUD();
		ScoreSystem.getInstance().resetGamePoints();
		Application.LoadLevel( Application.loadedLevelName );
	}
}
