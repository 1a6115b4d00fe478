/*
 * Spawns one enemy from the prefab in the lane chosen by lane, with a random z offset, if no
 * rigidbody lies within 30 z units of that spot. Once the car passes below z -50, it is moved
 * ahead again.
 */
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
	public Transform prefab;
	public Vector3 startPosition;
	public int lane;
	
	private float posX;
	
	private Transform enemy;
	private Vector3 position;
	
	private bool isInstantiated;

	void Start () 
	{
		chooseLane( true );
		startPosition.x = posX;
		
		position = startPosition;
		position.x = posX;
		
		// The integer range gives 1 to 99. If that spot is taken, no enemy is created and
		// FixedUpdate does nothing.
		float z = Random.Range( 1, 100 );
		position.z += z;
		if( checkPosition( position ) )
		{
		
		enemy = (Transform)Instantiate( prefab );
		enemy.localPosition = position;
		isInstantiated = true;
		}
	}
	
	void FixedUpdate () 
	{
		if( isInstantiated ){
		if( enemy.localPosition.z < -50 )
		{
			
			enemy.tag = "enemy";
			enemy.collider.tag = "enemy";
			chooseLane( false );
			// Offsets run from 10 to 249. A blocked spot is retried each step while the car stays
			// below -50.
			float z = Random.Range( 10, 250 );
			position = startPosition;
			position.x = posX;
			position.z += z;

			if( checkPosition( position ) )
			{
				enemy.tag = "enemy";
				enemy.collider.tag = "enemy";
				
				enemy.localPosition = position;
			}
		}
		}
	}
	
	bool checkPosition( Vector3 destination )
	{
		// Includes every Rigidbody in the scene, such as the player and other cars.
		Rigidbody[] cars = FindObjectsOfType( typeof( Rigidbody ) ) as Rigidbody[];
		
		int count = 0;
		int count2 = 0;
		
		foreach( Rigidbody car in cars )
		{
		
			if( destination.z > car.transform.position.z + 30 || destination.z < car.transform.position.z - 30 )
			{
				count2++;
			}
			count++;
		}
		
		if( count2 == count )
			return true;
		
		return false;
	}
	
	void chooseLane( bool firstSpawn )
	{
			// Any lane other than 1 to 3 maps to x 7.
			if( lane == 1 )
			{
				posX = -7;
			}else
			if( lane == 2 )
			{
				posX = -2;
			}else
			if( lane == 3 )
			{
				posX = 2; 
			}else
			{
				posX = 7;
			}
	}
	
	
}
