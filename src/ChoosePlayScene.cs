/*
 * Builds a road-type menu with a one-way button, a two-way button and a white title, then loads
 * the matching game scene when a button is tapped. Escape goes back to the Garage scene.
 */
using UnityEngine;

public class ChoosePlayScene : MonoBehaviour {	
	// Use this for initialization
	void Start () 
	{
		UIButton buttonPlayOneWay = UIButton.create( "one_way.png", "one_way.png", 0, 0 );
		buttonPlayOneWay.positionFromCenter(-0.15f, -0.2f);
		buttonPlayOneWay.onTouchUpInside += oneway;
		
		UIButton buttonPlayTwoWay = UIButton.create( "two_way.png", "two_way.png", 0, 0 );
		buttonPlayTwoWay.positionFromCenter(-0.15f, 0.20f);
		buttonPlayTwoWay.onTouchUpInside += twoway;
		
		UIText text = new UIText( "arial", "arial.png" );
		UITextInstance titleText = text.addTextInstance("SELECT ROAD TYPE", 0f, 0f, 1f );
		titleText.setColorForAllLetters( Color.white );
		titleText.positionFromBottom( 0.05f );
		
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// GetKeyDown is true only in the frame the key goes down, so one press loads Garage once.
		// On Android the back button arrives as Escape.
		if(Input.GetKeyDown(KeyCode.Escape))
			Application.LoadLevel("Garage");
	}
	
	private void oneway( UIButton sender )
	{
		Application.LoadLevel("GameScene_OneWay");
	}
	
	private void twoway( UIButton sender )
	{
		Application.LoadLevel( "GameScene_TwoWay" );
	}

}
