// What each of the three scripts does, run through the example's host as the README's start runs it, then the rules that it rests on.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScriptTests
{
	readonly StringWriter output = new StringWriter();

	/// <summary>
	/// Console output and GameObject.scene are shared by the whole process, which is why the
	/// assembly turns off test parallelization; each test builds a new Host, and its constructor
	/// clears the scene.
	/// </summary>
	public ScriptTests() => Console.SetOut(output);

	// Feeds the lines to the host and returns what they printed.
	string Run(Host host, params string[] lines)
	{
		// Clearing here drops what the Host constructor printed (the collider positions and the
		// first reports), so a test counts only what its own lines caused.
		output.GetStringBuilder().Clear();
		foreach (var line in lines)
			host.Line(line);
		return output.ToString();
	}

	/// <summary>
	/// This searches the whole scene, inactive objects included, unlike GameObject.Find, so hidden
	/// panels can still be checked.
	/// </summary>
	static string State(string name) => Host.State(GameObject.scene.Find(o => o.name == name));

	/// <summary>
	/// The second argument is a regular expression, and the plain words passed here match
	/// themselves.
	/// </summary>
	static int Count(string printed, string what) => Regex.Matches(printed, what).Count;

	[Fact]
	public void DraggingTheCubeTurnsTheFidgetCubeAboutTheWorldAxes()
	{
		// The host puts colliders at x 2, 4, 6 and so on in list order, so a ray from (2, 0, -10)
		// along +z hits the cube first.
		Run(new Host("FidgetCubeRotate"), "touch 2 0 Began", "touch 2 0 Moved 90 0", "touch 2 0 Moved 0 90");
		Assert.Equal("cube (2.00, 0.00, 0.00) (0.00, 270.00, 270.00) active", State("cube"));
	}

	[Fact]
	public void DraggingTheSphereTurnsItTwiceAsFastWithClip8AndVibrationAndReleasingPauses()
	{
		var host = new Host("FidgetCubeRotate");
		// The sphere sits at x 4, so two drags of 10 give 40 degrees, twice the delta. One of the
		// three vibrations comes from ChangeVibrate, as the ChangeVibrate test shows, and each
		// drag gives one more.
		var printed = Run(host, "click ChangeVibrate", "touch 4 0 Began", "touch 4 0 Moved 0 10", "touch 4 0 Moved 0 10");
		Assert.Contains("(40.00, 0.00, 0.00)", State("sphere"));
		// The host gives every clip a length of 1, so the stub's isPlaying stays true for a second
		// after the first Play, and clip8 is printed only once.
		Assert.Equal(1, Count(printed, "play clip8"));
		Assert.Equal(3, Count(printed, "vibrate"));
		Run(host, "touch 4 0 Ended");
		Assert.False(Camera.main.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void DraggingEitherSpinCircleSpinsTheSpinnerAboutItsZWithClip7()
	{
		var host = new Host("FidgetCubeRotate");
		// The spincircle is at x 6 and the small spincircle at 8. The first Ended pauses clip7, so
		// the second drag plays it again.
		var printed = Run(host, "touch 6 0 Began", "touch 6 0 Moved 3 4", "touch 6 0 Ended", "touch 8 0 Began", "touch 8 0 Moved 3 4");
		Assert.Contains("(0.00, 0.00, 29.00)", State("spincircle"));
		Assert.Equal(2, Count(printed, "play clip7"));
		Run(host, "touch 8 0 Ended");
		Assert.False(Camera.main.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void ReleasingOnAButtonPushesItAndTheNextReleaseBringsItBack()
	{
		var host = new Host("FidgetCubeRotate");
		var printed = Run(host, "touch 10 0 Began", "touch 10 0 Ended", "touch 12 0 Began", "touch 12 0 Ended");
		Assert.Contains("(10.00, -0.10, 0.00)", State("button1"));
		Assert.Contains("(12.00, -0.10, 0.00)", State("button2"));
		Assert.Equal(2, Count(printed, "play clip2"));
		printed = Run(host, "touch 10 0 Began", "touch 10 0 Ended");
		Assert.Contains("(10.00, 0.00, 0.00)", State("button1"));
		Assert.Contains("(12.00, -0.10, 0.00)", State("button2"));
		Assert.Contains("play clip3", printed);
		// A touch that ends where nothing is hit, such as (50, 50), or that ends on another object
		// must not throw, and it leaves button1 where it was.
		Assert.DoesNotContain("exception", Run(host, "touch 10 0 Began", "touch 50 50 Ended", "touch 12 0 Began", "touch 4 0 Ended"));
		Assert.Contains("(10.00, 0.00, 0.00)", State("button1"));
	}

	[Fact]
	public void DraggingTheJoystickMovesItAndReleasingPutsItBackAtTheCubesForward()
	{
		var host = new Host("FidgetCubeRotate");
		// A 10-unit drag gives a yaw of 350 elsewhere in these tests, so a 90-unit drag leaves the
		// cube at a yaw of 270, which turns its forward into (-1, 0, 0). The rod is then put at
		// that vector itself, not offset by the cube's x of 2.
		Run(host, "touch 2 0 Began", "touch 2 0 Moved 90 0", "touch 2 0 Ended", "touch 0 0 Began", "touch 0 0 Moved 100 0");
		// The rod is the one collider off the x row: it sits at (0, 0, 1), which the ray from (0,
		// 0, -10) meets.
		Assert.Contains("(0.05, 0.00, 1.00)", State("rod"));
		var printed = Run(host, "touch 0 0 Ended");
		Assert.Contains("play clip4", printed);
		Assert.Contains("(-1.00, 0.00, 0.00)", State("rod"));
	}

	[Fact]
	public void DraggingAGearTurnsItAboutItsZWithClip0()
	{
		// The collider row skips the rod, so gear2 lands at x 28. One (3, 4) drag gives 14.50, the
		// same as each spin-circle drag above, where two drags made 29.
		var printed = Run(new Host("FidgetCubeRotate"), "touch 28 0 Began", "touch 28 0 Moved 3 4");
		Assert.Contains("(0.00, 0.00, 14.50)", State("gear2"));
		Assert.Contains("play clip0", printed);
	}

	[Fact]
	public void TouchingTheSwitchFlipsItWithClip6AndBackWithClip5()
	{
		var host = new Host("FidgetCubeRotate");
		var printed = Run(host, "touch 32 0 Began", "touch 32 0 Ended");
		// The switch is at x 32, and a Began there tilts it to 340 degrees about x.
		Assert.Contains("(340.00, 0.00, 0.00)", State("switchclick"));
		Assert.Contains("play clip6", printed);
		Assert.DoesNotContain("exception", Run(host, "touch 50 50 Began", "touch 50 50 Ended"));
		printed = Run(host, "touch 32 0 Began", "touch 32 0 Ended");
		Assert.Contains("(0.00, 0.00, 0.00) active", State("switchclick"));
		Assert.Contains("play clip5", printed);
	}

	[Fact]
	public void ChangeSoundMutesAndUnmutes()
	{
		var host = new Host("FidgetCubeRotate");
		Run(host, "click ChangeSound");
		// The host names every Sprite after the script field that holds it, and State ends with
		// the name of the button's overrideSprite.
		Assert.EndsWith("SoundDsb", State("SoundBtn"));
		Run(host, "click ChangeSound");
		Assert.EndsWith("SoundEnb", State("SoundBtn"));
	}

	[Fact]
	public void ChangeVibrateTurnsVibrationOnWithOneVibrationAndOff()
	{
		var host = new Host("FidgetCubeRotate");
		Assert.Equal(1, Count(Run(host, "click ChangeVibrate"), "vibrate"));
		Assert.EndsWith("VibrateEnb", State("VibrateBtn"));
		Assert.DoesNotContain("vibrate", Run(host, "click ChangeVibrate"));
		Assert.EndsWith("VibrateDsb", State("VibrateBtn"));
	}

	/// <summary>
	/// These objects get no collider; the host creates them for script fields whose names match no
	/// collider.
	/// </summary>
	static readonly string[] DonatePanel = { "DonateQuad", "DonatePPBtn", "DonateVidBtn", "DonateRtBtn", "ClosingCrossBtn" };
	static readonly string[] ExitPanel = { "ExitQuad", "ExitNoBtn", "ExitYesBtn" };

	static void AssertActive(bool active, string[] panel)
	{
		foreach (var name in panel)
			Assert.EndsWith(active ? " active" : " inactive", State(name));
	}

	[Fact]
	public void TheDonatePanelOpensAndCloses()
	{
		var host = new Host("FidgetCubeRotate");
		AssertActive(false, DonatePanel);
		Run(host, "click OpenDonateQuad");
		AssertActive(true, DonatePanel);
		Run(host, "click OpenDonateQuad");
		AssertActive(false, DonatePanel);
		Run(host, "click OpenDonateQuad", "click ExitDonateQuad");
		AssertActive(false, DonatePanel);
	}

	[Fact]
	public void TheExitPanelOpensAndClosesAndYesQuits()
	{
		var host = new Host("FidgetCubeRotate");
		AssertActive(false, ExitPanel);
		Run(host, "click OpenExitQuad");
		AssertActive(true, ExitPanel);
		Run(host, "click OpenExitQuad");
		AssertActive(false, ExitPanel);
		Run(host, "click OpenExitQuad", "click NoExit");
		AssertActive(false, ExitPanel);
		Assert.Equal("quit\n", Run(host, "click YesExit"));
	}

	[Theory]
	[InlineData("RateURL", "open https://play.google.com/store/apps/details?id=com.Pelbemex.FidgetCube\n")]
	[InlineData("OpenURL", "open https://wokbigames.example\n")]
	[InlineData("ShowAd", "ad shown\n")]
	public void ALinkOrTheAdIsHandedOn(string method, string printed)
	{
		Assert.Equal(printed, Run(new Host("FidgetCubeRotate"), "click " + method));
	}

	[Fact]
	public void TheEarlierScreenTurnsTheCubeTheSphereAndTheSpinner()
	{
		// In this script a Moved touch acts without any Began before it, and a 10 drag on the cube
		// gives a yaw of 350.
		Run(new Host("IIFidgetCubeRotate"), "touch 2 0 Moved 10 0", "touch 4 0 Moved 0 10", "touch 6 0 Moved 0 10");
		Assert.Contains("(0.00, 350.00, 0.00)", State("cube"));
		Assert.Contains("(10.00, 0.00, 0.00)", State("sphere"));
		Assert.Contains("(10.00, 0.00, 0.00)", State("spincircle"));
	}

	[Fact]
	public void TheEarlierScreensButtonsMoveOutAndBack()
	{
		var host = new Host("IIFidgetCubeRotate");
		// This script has fewer colliders, so button1 is at x 8 and button2 at 10. Releasing on
		// button2 moves it to z 0.15, and releasing on button1 moves it to x 9.5.
		Run(host, "touch 10 0 Ended", "touch 8 0 Ended");
		Assert.Contains("(10.00, 0.00, 0.15)", State("button2"));
		Assert.Contains("(9.50, 0.00, 0.00)", State("button1"));
		// The ray at x 9.4 is within button1's radius of 0.5 around 9.5, so that release hits it
		// and sends it back to 8.
		Run(host, "touch 10 0 Ended", "touch 9.4 0 Ended");
		Assert.Contains("(10.00, 0.00, 0.00)", State("button2"));
		Assert.Contains("(8.00, 0.00, 0.00)", State("button1"));
	}

	[Fact]
	public void TheSphereViewerTurnsTheSphereWhileDraggedAndALittleOnRelease()
	{
		var host = new Host("ObjectRotate");
		Run(host, "touch 2 0 Moved 0 10");
		Assert.Contains("(20.00, 0.00, 0.00)", State("Sphere"));
		// The expected rotation is built with the same stub Rotate, so the two sets of euler
		// angles agree in rounding. The first release adds two (0.5, -0.5, 0) world turns and the
		// second adds one.
		var expected = new Transform();
		expected.Rotate(20, 0, 0, Space.World);
		foreach (var releases in new[] { 2, 1 })
		{
			Run(host, "touch 2 0 Ended");
			for (int i = 0; i < releases; i++)
				expected.Rotate(0.5f, -0.5f, 0, Space.World);
			Assert.Contains(expected.eulerAngles.ToString(), State("Sphere"));
		}
	}

	[Fact]
	public void ATouchStaysWithTheObjectItBeganOnUntilItEnds()
	{
		var host = new Host("FidgetCubeRotate");
		// The cube is moved by a Moved touch over the sphere, and the sphere by one over the cube,
		// because a touch stays with the object it began on.
		Run(host, "touch 2 0 Began", "touch 4 0 Moved 10 0", "touch 4 0 Ended");
		Assert.Contains("(0.00, 350.00, 0.00)", State("cube"));
		Assert.Contains("(0.00, 0.00, 0.00)", State("sphere"));
		Run(host, "touch 4 0 Began", "touch 2 0 Moved 0 10");
		Assert.Contains("(20.00, 0.00, 0.00)", State("sphere"));
	}

	[Fact]
	public void NoClipPlaysWhileTheSoundIsOffAndNoVibrationWhileVibrationIsOff()
	{
		var host = new Host("FidgetCubeRotate");
		// Vibration is off until ChangeVibrate, and the sound is off here. The silent Began on the
		// switch still flips it, so the second Began flips it back, which plays clip5.
		var printed = Run(host, "click ChangeSound", "touch 4 0 Began", "touch 4 0 Moved 0 10", "touch 4 0 Ended", "touch 32 0 Began");
		Assert.DoesNotContain("play", printed);
		Assert.DoesNotContain("vibrate", printed);
		Assert.Contains("play clip5", Run(host, "click ChangeSound", "touch 32 0 Began"));
	}

	[Fact]
	public void TheDonateAndExitPanelsDontOpenOverEachOther()
	{
		var host = new Host("FidgetCubeRotate");
		Run(host, "click OpenDonateQuad", "click OpenExitQuad");
		AssertActive(false, ExitPanel);
		Run(host, "click ExitDonateQuad", "click OpenExitQuad", "click OpenDonateQuad");
		AssertActive(false, DonatePanel);
		AssertActive(true, ExitPanel);
	}

	[Fact]
	public void TheSwitchTurnsOnlyOnBegan()
	{
		// Only Began turns the switch, so none of these phases move it or print a play.
		var printed = Run(new Host("FidgetCubeRotate"), "touch 32 0 Moved 5 5", "touch 32 0 Stationary", "touch 32 0 Ended");
		Assert.Contains("(0.00, 0.00, 0.00) active", State("switchclick"));
		Assert.DoesNotContain("play", printed);
	}

	[Fact]
	public void ALineTheExampleCantReadIsSaidAndTheRunGoesOn()
	{
		var host = new Host("FidgetCubeRotate");
		// Each line fails its own way. There is an unknown verb; a missing method, whose null
		// MethodInfo throws outside TargetInvocationException; five words; a number that can't be
		// parsed; and a phase name that matches no TouchPhase.
		string[] unread = { "jump", "click Fly", "touch 1 2 Began 3", "touch 1 x Began", "touch 1 2 Flying" };
		Assert.Equal(unread.Length, Count(Run(host, unread), "can't read"));
		// The host keeps working after the failed lines, and the last report it prints is the
		// SoundBtn line with its new sprite.
		Assert.EndsWith("SoundDsb\n", Run(host, "click ChangeSound"));
	}
}
