/*
 * Sets up the main menu: it restores normal time, stores first-run defaults, notifies the Android
 * activity, and builds play, more-games and quit buttons under a title. Escape and quit both pass
 * exit to the activity. getLinkFromServer reads a JSON reply into moreLink and stores the
 * interstitial settings in PlayerPrefs.
 */
using UnityEngine;
using SimpleJSON;



public class MainMenu : MonoBehaviour 
{
	private UIButton buttonSoundOn;
	private UIButton buttonSoundOff;
	private bool started = false;
	private string moreLink = "market://details?id=com.le.carracing";
	
	// Use this for initialization
	void Start () 
	{
		// timeScale survives scene loads, so arriving from the frozen crash screen would otherwise
		// leave the game paused.
		Time.timeScale = 1.0f;
		
		loadDefaultSettings();
		
		using( var unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity") )
			{
				activity.CallStatic("start");
			}
		}
		
		//	play
		UIButton buttonPlay = UIButton.create( "button_play.png", "button_play_over.png", 0, 0 );
		buttonPlay.positionFromCenter( -0.3f, 0f );
		buttonPlay.onTouchUpInside += play;
		
		//	more games
		UIButton buttonMoreGames = UIButton.create("button_more_games.png", "button_more_games_over.png", 0, 0 );
		buttonMoreGames.positionFromCenter( -0.1f, 0f );
		buttonMoreGames.onTouchUpInside += moreGames;
		
		//	quit
		UIButton buttonQuit = UIButton.create( "button_exit.png", "button_exit_over.png", 0, 0 );
		buttonQuit.positionFromCenter( 0.1f, 0f );
		buttonQuit.onTouchUpInside += exit;
		
		
		UIText text = new UIText( "arial", "arial.png" );
		UITextInstance titleText = text.addTextInstance("DESERT TRAFFIC RACE", 0f, 0f, 1f );
		titleText.setColorForAllLetters( Color.white );
		titleText.positionFromBottom( 0.05f );
		
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape))
			exitApp();
		
		if( Time.time > 0 && started == false )
		{
			started = true;
		}
	}
	
	private void loadDefaultSettings()
	{
		//	check if first run
		int firstRun = PlayerPrefs.GetInt( "firstRun", 0 );
		// GetInt returns 0 for a missing key, so saveCar(0) runs only on the first run, or again
		// after prefs are cleared.
		if( firstRun == 0 )
		{
			ScoreSystem.getInstance().saveCar( 0 );
			
			//	mark as having run
			PlayerPrefs.SetInt( "firstRun", 1);
		}
	}
	
	private void play( UIButton sender )
	{
		Application.LoadLevel("Garage");
	}
	
	private void toggleSound( UIButton sender )
	{
		// A missing sound_on reads as 0, so the first toggle turns sound on and shows the on
		// button.
		if( PlayerPrefs.GetInt( "sound_on" ) == 0 )
		{
			PlayerPrefs.SetInt( "sound_on", 1 );
			buttonSoundOff.hidden = true;
			buttonSoundOn.hidden = false;
		}
		else
		{
			PlayerPrefs.SetInt( "sound_on", 0 );
			buttonSoundOff.hidden = false;
			buttonSoundOn.hidden = true;
		}
	}
	
	private void getLinkFromServer()
	{
		// These defaults are written first, so a failed request leaves an empty interstitial and
		// show_interstitial 1.
		PlayerPrefs.SetString("interstitial", string.Empty );
		PlayerPrefs.SetInt("show_interstitial", 1 );
		
		try
		{
			Url url =  GameObject.Find("UrlScript").GetComponentInChildren<Url>();
			WWW site = url.GET("http://games.example/app.php?id=com.example.deserttrafficrace");
		
			// Loops on the main thread until the request finishes, so the frame stalls for the
			// whole request.
			while(!site.isDone){}
			if( site.isDone )
			{
				var result = JSON.Parse( site.text );
				moreLink = result["more_link"].Value;
				string interstitial = result["interstitial"].Value;
				int show_interstitial = 0;
				// TryParse leaves 0 when the field is missing or not a number.
				int.TryParse(result["show_interstitial"].Value, out show_interstitial );
			
				PlayerPrefs.SetString("interstitial", interstitial );
				PlayerPrefs.SetInt("show_interstitial", show_interstitial );
			}
		}
		catch( System.Exception ){}
	}
	
	private void moreGames( UIButton sender )
	{
		using( var unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
		{
			using( var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity") )
			{
				// Calls the named static method on the current activity through JNI, so it must
				// exist on the Java side.
				activity.CallStatic("moregames");
			}
		}
	}
	private void exit( UIButton sender )
	{
		exitApp();
	}
	
    private void exitApp()
    {
        using( var unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ) )
        {
            using( var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity") )
            {
                activity.CallStatic("exit");
            }
        }
    }
}
