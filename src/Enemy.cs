/*
 * Drives one traffic car along z in FixedUpdate. It tracks whether the car is within a z window,
 * holds it at a fixed speed after rays find another enemy ahead or behind, and adds the road's
 * enemySpeedAdjust. Once points pass 50, it may slide the car into the neighbouring lane if
 * lane-scanning rays find nothing. Touching the player either stops the player car or, at low road
 * speed, flags a low-speed crash and shoves this car 50 units back on the next step. Visibility
 * callbacks and the z checks reset the same per-pass state.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
	public float speed;
	
	private float defaultSpeed;
	/// <summary>
	/// Speed used once another enemy is detected. Awake sets it to -55 for cars whose default speed
	/// is negative.
	/// </summary>
	private float speedAdjustedLimit = 5;
	
	private int lowSpeedCrashLimit = 70;
	
	private int raycastDistance = 6;
	
	public int lane;
	
	private float endX;
	private float endXRay;
	
	private int switchPosition;
	
	private bool done;
	private bool isVisible;
	private bool activeEnemy = true;
	
	private float raycastDistanceForward = 20.0f;
	
	private float raycastDistanceSwitchForward = 35.0f;
	
	private float smooth = 2.0f;
	
	/// <summary>
	/// Rolled from 20 to 99. A switch is tried only at 50 or more, so 50 of 80 values (62.5%) allow
	/// it.
	/// </summary>
	private int random;
	
	private bool speedAdjusted;
	private bool isSwitchingLanes;
	
	/// <summary>
	/// Counts blocked rays in the lane scan. Any non-zero value cancels the switch until the car
	/// leaves the visible range and this is reset to 0.
	/// </summary>
	private int countCheck;
	private int countCheck2;
	
	private bool underCrash;
	
	void Start()
	{
		random = getRandom();
	}
	
	void Awake()
	{
		// Awake runs before Start and caches the inspector speed that later resets restore.
		defaultSpeed = speed;
		
		if( defaultSpeed < 0)
			speedAdjustedLimit = -55;
	}
	
    void Update() 
    {
			
    }
	
	void FixedUpdate()
	{
		// Visibility is inferred from z: entering between -30 and 45 marks the car visible, and
		// leaving below -30 or above 50 clears it. The gap between 45 and 50 keeps it from
		// flipping each step.
		if( !isVisible )
		{
			
			if( rigidbody.position.z < 45 )
			{
				if( rigidbody.position.z > -30 )
				{
					isVisible = true;
					random = getRandom();
				}
			}
		}else if( isVisible ){
			
			if( rigidbody.position.z < -30 || rigidbody.position.z > 50 )
			{
				isVisible = false;
				isSwitchingLanes = false;
				speedAdjusted = false;
				speed = defaultSpeed;
				
				random = getRandom();
				
				countCheck = 0;
			}
		}
		
		//	raycast forward to avoid.
			
			if( activeEnemy )
			{
				// Rays start at height 1. The back ray reaches 40 and the forward ray 20, and a
				// hit on either holds speed at the limit until the next reset.
				Vector3 positionEnemy = new Vector3( transform.position.x, 1, rigidbody.position.z );
				
				Vector3 forward = Vector3.forward;
				Vector3 back = Vector3.back;
				
				RaycastHit hitForward;
				
				if( Physics.Raycast( positionEnemy, forward, out hitForward, raycastDistanceForward ) )
				{
					if( hitForward.collider.tag == "enemy" )
					{
						speed = speedAdjustedLimit;
						speedAdjusted = true;
					}
				}
				
				RaycastHit hitBack;
				
				if( Physics.Raycast( positionEnemy, back, out hitBack, raycastDistanceForward * 2 ) )
				{
					if( hitBack.collider.tag == "enemy" )
					{
						speed = speedAdjustedLimit;
						speedAdjusted = true;
					}
				}
			}

			// Example: default 10 with adjust 6 gives 16. Default -20 with adjust 6 gives -18,
			// since negative-speed cars add only a third. Adjusted cars keep the limit, plus the
			// adjust when the limit is positive.
			if( Road.getInstance().enemySpeedAdjust != 0 )
			{
				
				if( speedAdjusted){
			
				if( speedAdjustedLimit < 0 )
					speed = speedAdjustedLimit;
				else
					speed = speedAdjustedLimit + Road.getInstance().enemySpeedAdjust;
				}
				else
				{
					if( defaultSpeed > 0 )
						speed = Mathf.Abs( defaultSpeed )+ Road.getInstance().enemySpeedAdjust;
					else
						speed = defaultSpeed + Road.getInstance().enemySpeedAdjust/3;
				}
			}else{
				// With no adjustment, a positive-speed car out of view ahead of z 0 is parked. One
				// behind z -20 takes the road's speed.
				if( !isVisible && Road.getInstance().enemySpeedAdjust == 0 && transform.position.z > 0 )
				{
					if( defaultSpeed > 0 )
						speed = 0.0f;
				}else if( (transform.position.z < -20) && defaultSpeed > 0 ){
					speed = Road.getInstance().speed;
				}
			}
		
		if( ScoreSystem.getInstance().getGamePoints() > 50 )
		{
			if( isVisible && random >= 50 )
			{
				switchLanes();
			
			
				// On the first step, rays sample from the current x down to endXRay in 0.3 steps,
				// 35 forward and 70 back. From lane 2 at x -2 that is 18 points. Then side and
				// diagonal rays reach 6 units. isSwitchingLanes keeps this scan from repeating.
				if( switchPosition == -1 )
				{
					if( transform.localPosition.x > endX )
					{
						if( !isSwitchingLanes ){
							Vector3 position = new Vector3( transform.position.x, 1, transform.position.z );
							Vector3 forward = Vector3.forward;
							Vector3 back = Vector3.back;
							
							for( float i = transform.position.x; i >= endXRay; i -= 0.3f )
							{
								Vector3 position2 = new Vector3( i, 1, transform.position.z );
							
								if( Physics.Raycast( position2, forward, raycastDistanceSwitchForward ) || Physics.Raycast( position2, back, raycastDistanceSwitchForward * 2 ) )
								{
									countCheck++;
								}
							}
							
							Vector3 sideTest = Vector3.left;
							Vector3 diagForward = new Vector3(-2,1,2);
							Vector3 diagBack = new Vector3(-2,1,-2);
							if( Physics.Raycast( position, sideTest, raycastDistance ) || Physics.Raycast( position, diagForward, raycastDistance ) || Physics.Raycast( position, diagBack, raycastDistance ) )
								countCheck++;
							
							
							isSwitchingLanes = true;
						}
						
						// Lerp moves a fixed fraction of the remaining gap each step. With the
						// default 0.02 s step and smooth 2 that fraction is 4%, so the car eases
						// in toward endX.
						if( countCheck == 0 && isSwitchingLanes ){
						rigidbody.position = Vector3.Lerp( transform.position, new Vector3( endX, transform.position.y, transform.position.z ), Time.fixedDeltaTime * smooth );
						}
					}
				}
				else
				if( switchPosition == 1 )
				{
					if( transform.localPosition.x < endX )
					{
						if( !isSwitchingLanes ){
							Vector3 position = new Vector3( transform.position.x, 1, transform.position.z );
							Vector3 forward = Vector3.forward;
							Vector3 back = Vector3.back;
							
							for( float i = transform.position.x; i <= endXRay; i += 0.3f )
							{	
								Vector3 position2 = new Vector3( i, 1, transform.position.z );
							
								if( Physics.Raycast( position2, forward, raycastDistanceSwitchForward ) || Physics.Raycast( position2, back, raycastDistanceSwitchForward * 2 ) )
								{
									countCheck++;
								}
							}
							
							Vector3 sideTest = Vector3.right;
							Vector3 diagForward = new Vector3(2,1,2);
							Vector3 diagBack = new Vector3(2,1,-2);
							if( Physics.Raycast( position, sideTest, raycastDistance ) || Physics.Raycast( position, diagForward, raycastDistance ) || Physics.Raycast( position, diagBack, raycastDistance ) )
								countCheck++;							
								
							isSwitchingLanes = true;
						}
						
						if( countCheck == 0 && isSwitchingLanes ){
						rigidbody.position = Vector3.Lerp( transform.position, new Vector3( endX, transform.position.y, transform.position.z ), Time.fixedDeltaTime * smooth );
						}
					}
				}
			}
		}
		
		if( underCrash )
		{
			// After a low-speed hit the car jumps 50 units back in z and skips normal movement for
			// that one step.
			Vector3 newPosition = new Vector3( transform.position.x, transform.position.y, transform.position.z - 50 );
			
			transform.position = newPosition;
			
			underCrash = false;
		}else{
			
			
		// speed is in units per second along z, scaled by the fixed step.
		Vector3 movement = new Vector3( 0, 0.0f, speed );
		
		rigidbody.MovePosition( rigidbody.position + movement * Time.fixedDeltaTime );
		}
	}
	
	void OnTriggerEnter( Collider other ){
		
		if( other.tag == "Player" )
		{
			Debug.Log( transform.gameObject.name+" collided with Player" );
			
			// Example: road speed 60 gives 69, at or under 70, so a low-speed crash. Road speed 61
			// gives 70.15 and stops the player instead.
			if( Mathf.Abs( Road.getInstance().speed ) * 1.15f <= lowSpeedCrashLimit )
			{
				if( Application.loadedLevelName == "GameScene_TwoWay" )
				{
					// In the two-way scene only cars in lanes 3 or 4 take the low-speed path.
					if( getLane() == 3 || getLane() == 4 )
					{
					PlayerCar.getInstance().lowSpeedCrash = true;
					PlayerCar.getInstance().lane = getLane();
					underCrash = true;
					}else{
					PlayerCar.stop( speed );	
					}
				}else{
					PlayerCar.getInstance().lowSpeedCrash = true;
					PlayerCar.getInstance().lane = getLane();
					underCrash = true;
				}
			}
			else
			{
				PlayerCar.stop( speed );
			}
		}
		
		if( other.tag == "enemy" )
		{
			// When two enemies overlap, this one's speed drops to -50 and the other is pushed
			// back.
			speed = -50;
			
			Debug.Log(transform.gameObject.name+" triggered with "+other.gameObject.name+". Speed was: "+speedAdjusted );
			
			other.rigidbody.AddForce( Vector3.back * 20 );
		}
	}
	
	void OnCollisionEnter( Collision collision )
	{
		if( collision.collider.tag == "enemy")
		{
			Debug.Log(transform.gameObject.name+" collided with "+collision.collider.gameObject.name+". Speed was: "+speedAdjusted );			
		}else
		if( collision.collider.tag == "Player")
		{
			ContactPoint contact = collision.contacts[0];
			Debug.Log("Collision point: "+contact.point );
		}
	}
	
	private void switchLanes()
	{
		// An unmatched lane leaves switchPosition at 0, and neither switch branch runs.
		if( lane == 1 )
		{
			endX = -2;
			endXRay = -1.7f;
			switchPosition = 1;
		}else
		if( lane == 2 )
		{
			endX = -7;
			endXRay = -7.3f;
			switchPosition = -1;
		}else
		if( lane == 3 )
		{
			endX = 7;
			endXRay = 7.3f;
			switchPosition = 1;
		}else
		if( lane == 4 )
		{
			endX = 2;
			endXRay = 1.7f;
			switchPosition = -1;
		}
	}
	
	private int getLane()
	{
		float posX = transform.position.x;
		
		// The bands have gaps: an x of -6.2 or 4 matches none and gives -1.
		if( posX < -6.5 )
			return 1;
		
		if( posX < -1 && posX > -6 )
			return 2;
		
		if( posX > 0 && posX < 3 )
			return 3;
		
		if( posX > 6 )
			return 4;
		
		return -1;
	}
	
	bool checkPosition( Vector3 position )
	{
		int count = 0;
		int count2 = 0;
		
		GameObject[] cars = GameObject.FindGameObjectsWithTag("enemy");
		
		foreach( GameObject car in cars )
		{
			// Matches only cars at exactly this x. With no such car both counts stay 0 and the
			// result is true.
			if( position.x == car.transform.position.x )
			{
				if( position.z > car.transform.position.z + 10 || position.z < car.transform.position.z - 10 )
				{
					count2++;
				}
				count++;
			}
		}
		
		if( count2 == count )
			return true;
		
		return false;
	}
	
	private int getRandom()
	{
		// The integer overload excludes the maximum, so values run from 20 to 99.
		return Random.Range( 20, 100 );
	}
	
	private void OnBecameVisible()
	{
		isVisible = true;
		random = getRandom();
	}
	
	private void OnBecameInvisible()
	{
		isVisible = false;
		isSwitchingLanes = false;
		speedAdjusted = false;
		speed = defaultSpeed;
		
		random = getRandom();
		
		countCheck = 0;
	}
}
