/*
 * Shows and hides the pause overlay: a full-screen background, a Game Paused label, and Menu and
 * Resume buttons, all created hidden in Start. showScreen freezes play by setting Time.timeScale
 * to 0, silences the HUD engine sound and hides its overtake label; hideScreen undoes each of
 * these. Road reads the public paused flag and skips its coasting step while the game is paused.
 */
using UnityEngine;

public class PauseScreen : MonoBehaviour
{
	
	public static PauseScreen instance;
	
	private UIStateSprite bg;
	private UIButton buttonMenu,buttonResume;
	private UITextInstance pausedText;
	public bool paused;


	void Awake(){
		instance = this;
	}
	
	// Accessors
	public static PauseScreen getInstance(){
		return instance;
	}
	
	void Start(){
		
		bg = UIStateSprite.create("transparent_screen.png",0,0);

		bg.setSize(Screen.width,Screen.height);
		bg.hidden = true;

		var pausedFont = new UIText("arial","arial.png");
		pausedText = pausedFont.addTextInstance("Game Paused",0.0f,0.0f,0.8f);
		pausedText.setColorForAllLetters(Color.white);
		pausedText.positionFromCenter(-0.2f,0.0f);
		pausedText.hidden = true;

		buttonMenu = UIButton.create("button_menu.png","button_menu_over.png",0,0);
		buttonMenu.positionFromCenter(0.0f,0.0f);		
		buttonMenu.onTouchUpInside += buttonMenuTouch;
		buttonMenu.hidden = true;

		buttonResume = UIButton.create("button_resume.png","button_resume_over.png",0,0);
		buttonResume.positionFromCenter(0.2f,0.0f);		
		buttonResume.onTouchUpInside += buttonResumeTouch;
		buttonResume.hidden = true;
		
	}

	void Update(){

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if(PlayerCar.getInstance().activePlayer){
				// Escape pauses only during active play; pressing it again while paused just
				// applies the same state again.
				showScreen();  
			}
			
		}
	}
	
	public void showScreen(){

		HUD_Game.getInstance().stopSound();
		HUD_Game.getInstance().HUDOvertake.hidden = true;
		// With timeScale at 0, Time.deltaTime is 0, so all movement scaled by it stops; Road also
		// checks timeScale before it applies touch input.
		Time.timeScale = 0;
		paused = true;
		bg.hidden = false;
		pausedText.hidden = false;
		buttonMenu.hidden = false;
		buttonResume.hidden = false;
	}
	
	public void hideScreen(){
		
		HUD_Game.getInstance().startSound();
		HUD_Game.getInstance().HUDOvertake.hidden = false;
		Time.timeScale = 1;
		paused = false;
		bg.hidden = true;
		buttonMenu.hidden = true;
		buttonResume.hidden = true;
		pausedText.hidden = true;
	}
	
	// Buttons

	public void buttonMenuTouch(UIButton sender){
		Application.LoadLevel("MainMenu");
	}
	
	public void buttonResumeTouch(UIButton sender){
		hideScreen();
	}
}
