/*
 * Handles touches on the same kind of toy, with no sound, no vibration and no target latching.
 * Each frame it raycasts every touch and acts on whatever named collider is under the finger at
 * that moment. Drags rotate the cube, sphere or spin part in world space. Releases toggle each of
 * five buttons between a pushed and a resting offset, tracked by that button's alreadyclick field.
 */
using UnityEngine;

public class IIFidgetCubeRotate : MonoBehaviour 
{

	public GameObject fidgetcube,sphere, cube, spin, spinscube, button1, button2, button3,button4,button5;
	/// <summary>
	/// One flag per button, 0 at rest and 1 pushed; each release flips it and moves the button the
	/// other way.
	/// </summary>
	private int alreadyclick1, alreadyclick2, alreadyclick3, alreadyclick4, alreadyclick5;
	public float rotationspeed;
	private bool fidgetrotate;
	private string whichobject, sameobject;
	private float fidgetx, fidgety, fidgetz, spinx, spiny, spinz, gearx, geary, gearz, buttonx, buttony, buttonz,switchx, switchy,switchz;
	private Vector3 buttondir;

	void Start ()
	{
	}

	void Update()
	{

		// Recomputed every frame, so button1's travel follows the current offset from the cube to
		// button3.
		buttondir = button3.transform.position - fidgetcube.transform.position;
		if (Input.touchCount > 0) 
		{
			
			foreach (Touch touch in Input.touches) 
			{
				RaycastHit hit;
				Ray ray = Camera.main.ScreenPointToRay(touch.position);

				if (Physics.Raycast (ray, out hit))
				{
					if(hit.collider != null)
					{
						whichobject = hit.collider.name;
						// The name is read fresh for every touch, so a drag that slides off an
						// object stops moving it.
						switch (whichobject) 
							{
							case "cube":
								if (touch.phase == TouchPhase.Moved)
								{
									fidgetcube.transform.Rotate (touch.deltaPosition.y * rotationspeed, -touch.deltaPosition.x * rotationspeed, 0, Space.World);
																
								}
								break;

							case "sphere":
								if (touch.phase == TouchPhase.Moved) {
									sphere.transform.Rotate (touch.deltaPosition.y * rotationspeed, -touch.deltaPosition.x * rotationspeed, 0, Space.World);
									sameobject = "sphere";
								}
								break;

							case "spincircle":
								if (touch.phase == TouchPhase.Moved) {


									// Logs the spin part's forward vector on every drag frame.
									Debug.Log(spin.transform.forward + "forward");
									sameobject = "spincircle";
									spin.transform.Rotate (touch.deltaPosition.y * rotationspeed, -touch.deltaPosition.x * rotationspeed, 0, Space.World);
								}
								break;

							case "button1":
							if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
									if (alreadyclick1 == 0) 
									{
										// Translate without a Space argument uses local axes, so
										// buttondir is applied as a local vector at 15 percent of
										// its length; the return move uses the negated vector as
										// it stands at that later frame.
										button1.transform.Translate (buttondir*0.15f);
										alreadyclick1 = 1;
									}
									else if (alreadyclick1 == 1) 
									{
										button1.transform.Translate (-buttondir*0.15f);
										alreadyclick1 = 0;
										
									}

								}
								break;

							case "button2":
							if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
									if (alreadyclick2 == 0) 
									{
										// transform.forward is a world direction but is applied
										// here in local space; the return move uses forward as it
										// is at that later moment.
										button2.transform.Translate (button2.transform.forward*0.15f);
										alreadyclick2 = 1;

									}

									else if (alreadyclick2 == 1) 
									{
										button2.transform.Translate (-button2.transform.forward*0.15f);
										alreadyclick2 = 0;
										
									}

								}
								break;

							case "button3":
							if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
							{
									if (alreadyclick3 == 0) 
									{
										button3.transform.Translate (button3.transform.forward * 0.15f);
										alreadyclick3 = 1;
										
									}
									else if (alreadyclick3 == 1) 
									{
										button3.transform.Translate (-button3.transform.forward * 0.15f);
										alreadyclick3 = 0;
										
									}

								}

								break;

							case "button4":
							if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
							{
								if (alreadyclick4 == 0) 
								{
									button4.transform.Translate (button4.transform.forward * 0.15f);
									alreadyclick4 = 1;
										
								}
								else if (alreadyclick4 == 1) 
								{
									button4.transform.Translate (-button4.transform.forward * 0.15f);
									alreadyclick4 = 0;
									
									
								}
							}

							break;

							case "button5":
							if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
							{
								if (alreadyclick5 == 0) 
								{
									button5.transform.Translate (button5.transform.forward * 0.15f);
									alreadyclick5 = 1;

								}
								else if (alreadyclick5 == 1) 
								{
									button5.transform.Translate (-button5.transform.forward * 0.15f);
									alreadyclick5 = 0;
										
								
								}
							}

							break;

							default:
								sameobject = "none";
								break;
							}
						}
				}

				// While fidgetrotate is set, drags turn this object's Camera transform, with
				// vertical drag inverted; release gives the cube a final half-speed turn and
				// clears the flag.
				if (fidgetrotate == true) {
					if (touch.phase == TouchPhase.Moved) {
						GetComponent<Camera> ().transform.Rotate (touch.deltaPosition.y * -rotationspeed, touch.deltaPosition.x * rotationspeed, 0, Space.World);
						fidgetrotate = true;
					}
					if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
						fidgetcube.transform.Rotate (rotationspeed/2, -rotationspeed/2, 0, Space.World);
						fidgetrotate = false;
					}
				}



			}

		}
	
	}
		
}
