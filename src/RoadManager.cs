using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Endless road. numberOfObjects copies sit recycleOffset apart along -z, and the front piece moves
/// to the back once it reaches z ≤ recycleOffset.
/// </summary>
public class RoadManager : MonoBehaviour
{
	public Transform prefab;
	public int numberOfObjects;
	public float recycleOffset;
	
	public Vector3 startPosition;
	private Vector3 nextPosition;

	private Queue<Transform> objectQueue;

	
	private void Start ()
	{
		objectQueue = new Queue<Transform>(numberOfObjects);
		nextPosition = startPosition;
		for (int i = 0; i < numberOfObjects; i++)
		{
			Transform o = (Transform)Instantiate(prefab);
			o.localPosition = nextPosition;
			nextPosition.z -= recycleOffset;
			objectQueue.Enqueue(o);
		}
	}
	
	// Update is called once per frame
	private void Update ()
	{
		// Needs at least two objects: Peek fails on an empty queue, and with one object the Peek
		// after the Dequeue fails.
		if (objectQueue.Peek().localPosition.z <= recycleOffset)
		{
			Transform o = objectQueue.Dequeue();
			// The new position comes from the last piece minus recycleOffset. At most one piece
			// moves per frame.
			nextPosition.z = objectQueue.ToArray()[objectQueue.Count - 1].localPosition.z - recycleOffset;
			o.localPosition = nextPosition;
			objectQueue.Enqueue(o);
		}
	}
}
