/*
 * Runs a touch-driven fidget toy scene and its menu overlays. Each frame, Update casts a ray from
 * every touch, locks onto the first named collider hit until that touch ends, and switches on that
 * name to rotate, press, slide or flip the matching part. Sound and vibration go through PlaySound
 * and Vibrate, which check the IsSound and IsVibrate flags that ChangeSound and ChangeVibrate
 * toggle. The donate and exit panels are shown or hidden as groups, and IsDonateQuad and
 * IsExitQuad keep them from opening together. Start must run first to hide the panels and seed the
 * button states that Update reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class FidgetCubeRotate : MonoBehaviour 
{

	public GameObject cameraa, fidgetcube, sphere, switchclick, cube, joystick, spin, spinscube, button1, button2, button3, button4, button5;
	private GameObject geared;
	public AudioClip[] audioClip;
	/// <summary>
	/// Pressed state per button collider name, 0 for up and 1 for down; only names seeded in Start
	/// get toggled.
	/// </summary>
	Dictionary<string, int> dict = new Dictionary<string, int>();
	private int alreadyclick1, alreadyclick2, alreadyclick3, alreadyclick4, alreadyclick5, a=1, IsSound=1;
	public float rotationspeed;
	/// <summary>
	/// Signed tilt applied to the switch on each tap; its sign flips after every tap, so successive
	/// taps rotate back and forth.
	/// </summary>
	private float extraangle = -20.0f;
	private bool fidgetrotate;
	private string whichobject, currentobject, sameobject;
	private float fracJourney;
	private float fidgetx, fidgety, fidgetz, spinx, spiny, spinz, gearx, geary, gearz, buttonx, buttony, buttonz,switchx, switchy,switchz;
	private Vector3 buttondir, v3Current, joypos, spindir, prevhit;
	/// <summary>
	/// IsVibrate starts at 0, so vibration is off until ChangeVibrate runs; touchout is 1 while no
	/// touch holds a target, and joysout becomes 1 after a joystick release.
	/// </summary>
	private int IsVibrate, IsDonateQuad=0, touchout=1, IsExitQuad=0, joysout = 0;
	private AudioSource audio, audio1;
	public Button SoundBtn, VibrateBtn, DonateRtBtn, DonatePPBtn, DonateVidBtn, ExitNoBtn, ExitYesBtn, ClosingCrossBtn;
	public GameObject DonateQuad, ExitQuad;
	public Sprite SoundDsb, SoundEnb, VibrateDsb, VibrateEnb;

	public void ShowAd()
	{
		Advertisement.Show ();
	}

	/// <summary>
	/// Flips IsSound and swaps the sprite to match; muting blocks new clips in PlaySound but leaves
	/// a clip that is already playing running.
	/// </summary>
	public void ChangeSound()
	{
		
		if (IsSound == 1) 
		{ 
			IsSound = 0;
			SoundBtn.image.overrideSprite = SoundDsb;
		}else{
			IsSound = 1;
			SoundBtn.image.overrideSprite = SoundEnb;
		}

	}

	/// <summary>
	/// Same toggle for vibration; switching it on also calls Handheld.Vibrate right away.
	/// </summary>
	public void ChangeVibrate()
	{
		if (IsVibrate == 1)
		{
			IsVibrate = 0;
			VibrateBtn.image.overrideSprite = VibrateDsb;
		}else{
			IsVibrate = 1;
			VibrateBtn.image.overrideSprite = VibrateEnb;
			Handheld.Vibrate ();
		}
	}

	/// <summary>
	/// Toggles the whole donate group together and does nothing while the exit panel is open.
	/// </summary>
	public void OpenDonateQuad()
	{
		if (IsExitQuad == 0) {
			
			if (IsDonateQuad == 0) {
			
				DonatePPBtn.gameObject.SetActive (true);
				DonateQuad.gameObject.SetActive (true);
				DonateVidBtn.gameObject.SetActive (true);
				DonateRtBtn.gameObject.SetActive (true);
				ClosingCrossBtn.gameObject.SetActive (true);
				IsDonateQuad = 1;

			} else {

				DonatePPBtn.gameObject.SetActive (false);
				DonateQuad.gameObject.SetActive (false);
				DonateVidBtn.gameObject.SetActive (false);
				DonateRtBtn.gameObject.SetActive (false);
				ClosingCrossBtn.gameObject.SetActive (false);
				IsDonateQuad = 0;
			}
		}
	}

	/// <summary>
	/// Hides the exit panel unconditionally, whereas OpenExitQuad would open it if it were closed.
	/// </summary>
	public void NoExit()
	{
		ExitQuad.gameObject.SetActive (false);
		ExitNoBtn.gameObject.SetActive (false);
		ExitYesBtn.gameObject.SetActive (false);
		IsExitQuad = 0;

	}

	/// <summary>
	/// Toggles the exit panel; ignored while the donate panel is open.
	/// </summary>
	public void OpenExitQuad()
	{
		if (IsDonateQuad == 0) {
			if (IsExitQuad == 0) {

				ExitQuad.gameObject.SetActive (true);
				ExitNoBtn.gameObject.SetActive (true);
				ExitYesBtn.gameObject.SetActive (true);
				IsExitQuad = 1;
			} else {
				ExitQuad.gameObject.SetActive (false);
				ExitNoBtn.gameObject.SetActive (false);
				ExitYesBtn.gameObject.SetActive (false);
				IsExitQuad = 0;
			}
		}
	}

	/// <summary>
	/// Closes the donate panel by toggling it, so calling it while the panel is closed opens it.
	/// </summary>
	public void ExitDonateQuad()
	{
		OpenDonateQuad ();
	}
		
	public void RateURL()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.Pelbemex.FidgetCube");
	}

	public void OpenURL()
	{
		Application.OpenURL("https://wokbigames.example");
	}

	public void YesExit()
	{
		Application.Quit();
	}

	/// <summary>
	/// Hides every overlay and seeds the five button keys at 0; without these keys the button case
	/// in Update ignores every tap.
	/// </summary>
	void Start () 
	{
		DonatePPBtn.gameObject.SetActive (false);
		DonateQuad.gameObject.SetActive (false);
		DonateVidBtn.gameObject.SetActive (false);
		DonateRtBtn.gameObject.SetActive (false);
		ExitQuad.gameObject.SetActive (false);
		ExitNoBtn.gameObject.SetActive (false);
		ExitYesBtn.gameObject.SetActive (false);
		ClosingCrossBtn.gameObject.SetActive (false);
		// Both fields get the same AudioSource component from this object.
		audio = GetComponent<AudioSource> ();
		audio1 = GetComponent<AudioSource> ();
		dict["button1"] = 0;
		dict["button2"] = 0;
		dict["button3"] = 0;
		dict["button4"] = 0;
		dict["button5"] = 0;

	}

	IEnumerator waitseconds()
	{
		yield return new WaitForSecondsRealtime (4);
	}

	/// <summary>
	/// The index selects a clip from the audioClip array; the clip is assigned even when muted.
	/// </summary>
	void PlaySound(int index)
	{
		audio.clip = audioClip [index];
		if (IsSound == 1)
			audio.Play ();
	}

	void Vibrate()
	{
		if (IsVibrate == 1)
			Handheld.Vibrate();
	}

	void Update()
	{

		StartCoroutine (waitseconds());

		fidgetx = fidgetcube.transform.position.x;
		fidgety = fidgetcube.transform.position.y;
		fidgetz = fidgetcube.transform.position.z;

		spinx = spin.transform.position.x;
		spiny = spin.transform.position.y;
		spinz = spin.transform.position.z;
	
		// Zeroes the joystick's z euler angle each frame, keeping only its x and y tilt.
		joystick.transform.eulerAngles = new Vector3 (joystick.transform.eulerAngles.x, joystick.transform.eulerAngles.y,0);

		if (Input.touchCount > 0) 
		{
			
			foreach (Touch touch in Input.touches) 
			{
				RaycastHit hit;
				Ray ray = Camera.main.ScreenPointToRay(touch.position);

				// The return value is ignored; on a miss hit.collider is null, so currentobject
				// keeps its earlier target.
				Physics.Raycast (ray, out hit);
				if(hit.collider != null)
				{
					
					whichobject = hit.collider.name;
					// Only the first collider hit while touchout is 1 becomes the target, so a
					// drag that starts on the cube keeps turning it as the finger slides over
					// other parts.
					if (touchout == 1)
					{
						currentobject = whichobject;
						touchout = 0;
					}
				}

				switch (currentobject) 
				{
				// Vertical drag turns the cube about world x and horizontal drag about world y;
				// any playing sound is paused.
				case "cube":
					if(touch.phase == TouchPhase.Moved)
					{
						audio.Pause();
						fidgetcube.transform.Rotate (touch.deltaPosition.y*rotationspeed,-touch.deltaPosition.x*rotationspeed,0,Space.World);
					}

					break;

				case "sphere":
					if(touch.phase == TouchPhase.Moved)
					{
						// Twice the cube's rate; clip 8 starts only if nothing is playing, and it
						// pauses when the finger stops or lifts.
						sphere.transform.Rotate (touch.deltaPosition.y*rotationspeed*2,-touch.deltaPosition.x*rotationspeed*2,0,Space.World);
						Vibrate ();
						sameobject = "sphere";
						if(audio.isPlaying == false)
						{
							PlaySound (8);
						}
					}
					if(touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Stationary)
					{
						audio.Pause();
					}
					break;

				case "spincircle":
				case "small spincircle":
					if (touch.phase == TouchPhase.Moved) {
						

						// Uses only the drag length, so every direction spins the same way: a
						// delta of (3, 4) pixels gives 5 * 2.9 = 14.5 times rotationspeed degrees
						// about local z.
						float angle = Mathf.Sqrt(touch.deltaPosition.x*touch.deltaPosition.x+touch.deltaPosition.y*touch.deltaPosition.y) * 2.9f * rotationspeed;
						spin.transform.Rotate(angle * Vector3.forward, Space.Self);
						if (audio.isPlaying == false)
						{
							PlaySound (7);
						}
						Vibrate ();
					}
					if(touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Stationary)
					{
						audio.Pause();
					}
					break;

				case "button1":
				case "button2":
				case "button3":
				case "button4":
				case "button5":

					// Toggles on release using the hit collider's own name; if the finger lifts
					// off every collider, hit.collider is null and nothing changes.
					if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && hit.collider != null && dict.ContainsKey (hit.collider.name)) {

						if(dict[hit.collider.name]==0){

							// Down 0.12 then up 0.02 nets 0.10 local units down; the other branch
							// reverses this, so two taps restore the button.
							hit.collider.transform.Translate (-Vector3.up*0.12f,Space.Self);
							hit.collider.transform.Translate (Vector3.up*0.02f,Space.Self);
							dict[hit.collider.name]=1;
							PlaySound (2);
							Vibrate ();
						}
						else if(dict[hit.collider.name]==1){
							hit.collider.transform.Translate (-Vector3.up*0.02f,Space.Self);
							hit.collider.transform.Translate (Vector3.up*0.12f,Space.Self);
							dict[hit.collider.name]=0;
							PlaySound (3);
							Vibrate ();
						}


					}
					break;

				case "rod":
				case "Torus0":
				case "Torus1":
				case "TorusCircle":
					if(touch.phase == TouchPhase.Moved)
					{
						// Step size shrinks as the touch's world point moves away from joypos: at
						// distance 0.5, ds is 0.01, so a 10-pixel drag moves 0.1 units.
						float ds = ((0.005f)/Vector3.Distance(joypos,Camera.main.ScreenToWorldPoint(touch.position)));
						joysout = 0;
						joystick.transform.Translate (ds*touch.deltaPosition.x,ds*touch.deltaPosition.y,0,Space.Self);
					}
					if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended) 
					{
						// joysout lets the release sound play once per drag, and setting it to 1
						// starts the reset below.
						if (joysout == 0) 
						{
							if (audio.isPlaying == false) 
							{
								PlaySound (4);
								Vibrate ();
							}
							joysout = 1;

						}

					}
					break;

				case "gear1":
				case "gear2":
				case "gear3":
					if(touch.phase == TouchPhase.Moved)
					{
						
						float angle = Mathf.Sqrt(touch.deltaPosition.x*touch.deltaPosition.x+touch.deltaPosition.y*touch.deltaPosition.y) * 2.9f * rotationspeed;

						// Finds the gear by the collider's name, so the scene object must carry
						// that same name.
						geared = GameObject.Find (currentobject);

						geared.transform.Rotate(angle * Vector3.forward, Space.Self);
						if (audio.isPlaying == false) 
						{
							PlaySound (0);
							Vibrate ();
						}
					}

					break;

				case "switchclick":
					if (touch.phase == TouchPhase.Began && hit.collider != null && hit.collider.name == "switchclick") {

						// With extraangle at -20, the first tap tilts by -20 degrees, flips the
						// value to 20 and plays clip 6; the next tap tilts by 20 and plays clip 5.
						switchclick.transform.Rotate(extraangle * Vector3.right,Space.Self);
						extraangle = -1.0f * extraangle;
						if (extraangle < 0f) 
						{
							PlaySound (5);
							Vibrate ();
						} 
						else 
						{
							PlaySound (6);
							Vibrate ();
						}

					}

					break;

				// Any other name, including null before the first hit, marks sameobject as none.
				default:
					sameobject = "none";
					break;
				
				}

				// Releasing frees the latch so the next touch can choose a new target.
				if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended) {
					touchout = 1;
				}

				if (joysout == 1)
				{
					// Vector3.Lerp clamps t to 1, so this sets the joystick's position to the
					// value of fidgetcube.transform.forward on each touch pass while joysout is 1.
					joystick.transform.position = Vector3.Lerp (joystick.transform.position, fidgetcube.transform.forward, 2);
				}

			}

		}
	}
		
}
