/*
 * Builds and updates the in-race HUD: money, distance and speed readouts, the Brake, Gas and Pause
 * buttons, and a centre label that pops up with overtake and bonus messages. While the player is
 * active, Update reads Road's speed each frame to set the speed text and the engine pitch, adds up
 * distance, copies ScoreSystem's game points and advances the label's fade. ScoreSystem reads the
 * public distance field to award points, and PauseScreen uses stopSound, startSound and
 * HUDOvertake when pausing.
 */
using UnityEngine;

public class HUD_Game : MonoBehaviour
{
	public static HUD_Game instance ;

	public UITextInstance HUDScore,HUDDistance,HUDSpeed,HUDOvertake;

	void Awake(){
		instance = this;
	}

	bool overtakeVisible = false;
	bool overtakeDone = false;
	private bool done = true;
	
	float internalDistance;
	public int distance;

	private int fadeDirection;
	private float alpha;
	public float maxFontSize=1;
	private float minFontSize=0.5f;

	void Start(){

		var bonusColor = new Color32(255,182,164,255);

		var hudText = new UIText("arial","arial.png");
		
		var hudMoney = hudText.addTextInstance("MONEY",0.0f,0.0f,0.6f);
		hudMoney.setColorForAllLetters(Color.white);
		hudMoney.positionFromTopLeft(0.03f,0.03f);
		
		HUDScore = hudText.addTextInstance("0",0.0f,0.0f,0.5f);
		HUDScore.setColorForAllLetters(Color.white);
		HUDScore.positionFromTopLeft(0.09f,0.03f);
		
		var hudDistance = hudText.addTextInstance("DISTANCE",0.0f,0.0f,0.6f);
		hudDistance.setColorForAllLetters(Color.white);
		hudDistance.positionFromTopLeft(0.18f,0.03f);
		
		HUDDistance = hudText.addTextInstance("0",0.0f,0.0f,0.5f);
		HUDDistance.setColorForAllLetters(Color.white);
		HUDDistance.positionFromTopLeft(0.24f,0.03f);
		
		var hudSpeed = hudText.addTextInstance("SPEED",0.0f,0.0f,0.6f);
		hudSpeed.setColorForAllLetters(Color.white);
		hudSpeed.positionFromTopRight(0.18f,0.03f);
		
		HUDSpeed = hudText.addTextInstance("0",0.0f,0.0f,0.5f);
		HUDSpeed.setColorForAllLetters(Color.white);
		HUDSpeed.positionFromTopRight(0.24f,0.03f);
		
		HUDOvertake = hudText.addTextInstance("OVERTAKE",0.0f,0.0f,0.6f);
		HUDOvertake.setColorForAllLetters(bonusColor);
		HUDOvertake.positionFromCenter(0.0f,0.0f);
		// The label starts almost transparent, so it stays out of sight until FadeIn raises its
		// alpha.
		HUDOvertake.color = new Color(HUDOvertake.color.r,HUDOvertake.color.g,HUDOvertake.color.b,0.01f);
		
				
		// Controls
		
		var buttonBrake = UIButton.create("brake.png","brake.png",0,0);
		buttonBrake.positionFromBottomLeft(0.03f,0.03f);		

		var buttonGas = UIButton.create("gas.png","gas.png",0,0);
		buttonGas.positionFromBottomRight(0.03f,0.03f);			

		var buttonPause = UIButton.create("pause.png","pause.png",0,0);
		buttonPause.positionFromTopRight(0.03f,0.03f);		
		buttonPause.onTouchDown += buttonPauseTouched;
		
	}

	public void buttonPauseTouched(UIButton sender){
		
		PauseScreen.getInstance().showScreen();	
	}

	void Update(){

		if(PlayerCar.getInstance().activePlayer){
		// Road speed is negative when moving forward, hence Abs; at the default of -35 this shows
		// 42 km/h.
		var playerSpeed = (int)(Mathf.Abs(Road.getInstance().speed) * 1.2f);
		HUDSpeed.text = playerSpeed + " km/h";
		// Pitch is speed times 0.025, capped at 2.9, which a road speed above about 116 reaches;
		// at -35 the pitch is 0.875.
		if(Mathf.Abs(Road.getInstance().speed) * 0.025f>2.9){
			audio.pitch = 2.9f;
		}else{
			audio.pitch = Mathf.Abs(Road.getInstance().speed) * 0.025f;  
		}
		// At 42 km/h this adds about 1020 units per second, which the division below turns into
		// roughly 10 m.
		internalDistance += playerSpeed * 0.27f * Time.deltaTime * 90.0f;
		// The cast applies to internalDistance before the integer division, so 1099.7 becomes 1099
		// and then 10.
		distance = (int)internalDistance / 100;
		if(distance < 1000){
			HUDDistance.text = distance + " m";
		}else{
			// From 1000 m the text switches to kilometres with two decimals, so 1234 m shows as
			// 1.23 km.
			float kmDistance = distance / 1000.0f;
			HUDDistance.text = kmDistance.ToString("0.00") + " km";
		}
			HUDScore.text = string.Empty + ScoreSystem.getInstance().getGamePoints();

		// The label fade only moves on while the player is active, because this block sits inside
		// that check.
		if (done) { }
		else
		{
			if (fadeDirection == 1)
			{
				fadeIn();
			}
			else if (fadeDirection == -1)
			{
				fadeOut();
			}
		}
		}

	}
	
	private void fadeIn()
	{
		if (alpha < 1)
		{
			fadeDirection = 1;
			alpha += 1f * Time.deltaTime;
			HUDOvertake.color = new Color(HUDOvertake.color.r, HUDOvertake.color.g, HUDOvertake.color.b, alpha);
			// Once alpha passes 0.3, the scale grows by 0.01 per frame, not per second, and stops
			// at maxFontSize.
			if (HUDOvertake.textScale < maxFontSize && alpha > 0.3)
			{
				HUDOvertake.textScale+= 0.01f;
			}
		}
		else
		{
			fadeDirection = -1;
			
		}
	}

	public void stopSound(){
		audio.Stop();
	}

	public void startSound(){
		audio.Play();
	}
	
	private void fadeOut()
	{
		if (alpha > 0)
		{
			fadeDirection = -1;
			alpha -= 1f * Time.deltaTime;
			HUDOvertake.color = new Color(HUDOvertake.color.r, HUDOvertake.color.g, HUDOvertake.color.b, alpha);
			if (HUDOvertake.textScale > minFontSize)
			{
				// The scale shrinks by 0.05 per frame, five times faster than it grew, down toward
				// minFontSize 0.5.
				HUDOvertake.textScale-= 0.05f;
			}
		}
		else
		{
			done = true;
			
		}
	}
	
	public void FadeIn()
	{
		// A restart resets alpha but not textScale, so a new message that arrives mid-fade starts
		// at the label's current size.
		HUDOvertake.text = "+8 OVERTAKE";
		done = false;
		fadeDirection = 1;
		alpha = 0;
	}

	public void FadeIn(string text)
	{
		HUDOvertake.text = text;
		done = false;
		fadeDirection = 1;
		alpha = 0;
	}

	public static HUD_Game getInstance()
	{
		return instance;
	}

	public void resetHUD(){

		// Only distance is cleared here; gamePoints belongs to ScoreSystem and is not touched.
		internalDistance = 0;
		distance = 0;
	}
}
