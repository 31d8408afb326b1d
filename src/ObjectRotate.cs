/*
 * Rotates a single sphere by touch drag. A drag that begins on the collider named "Sphere" sets
 * sphererotate, which keeps later drag frames turning it off the collider. Release adds a small
 * final turn and clears the flag.
 */
using UnityEngine;

public class ObjectRotate : MonoBehaviour 
{

	public GameObject sphere;
	public float rotationspeed;
	private bool sphererotate;

	void Start () 
	{

	}


	void Update()
	{

		if (Input.touchCount > 0) 
		{
			
			foreach (Touch touch in Input.touches) 
			{
				RaycastHit hit;
				Ray ray = Camera.main.ScreenPointToRay(touch.position);

				if (Physics.Raycast (ray, out hit))
				{
					// Only a collider named exactly "Sphere", with a capital S, counts.
					if(hit.collider != null && hit.collider.name == "Sphere")
					{
						
						if(touch.phase == TouchPhase.Moved)
						{
							sphere.transform.Rotate (touch.deltaPosition.y*rotationspeed, -touch.deltaPosition.x*rotationspeed, 0, Space.World);
							sphererotate = true;
						}
						if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
						{
							// Release adds a fixed nudge of half rotationspeed per axis, for
							// example 0.2 degrees at a speed of 0.4.
							sphere.transform.Rotate (rotationspeed/2, -rotationspeed/2, 0, Space.World);    
						}
					}
				}
				if (sphererotate == true) {
					if(touch.phase == TouchPhase.Moved)
					{
						sphere.transform.Rotate (touch.deltaPosition.y*rotationspeed, -touch.deltaPosition.x*rotationspeed, 0, Space.World);
						sphererotate = true;
					}
					if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
					{
						sphere.transform.Rotate (rotationspeed/2, -rotationspeed/2, 0, Space.World);
						sphererotate = false;    
					}
				}


			}

		}
	}		
}
