// Stand-in of Unity's UI and of its ad service: nothing is drawn and no ad network is asked.
namespace UnityEngine.UI
{
	public class Image
	{
		public Sprite overrideSprite;
	}

	public class Button : Component
	{
		public readonly Image image = new Image();
	}
}

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static void Show() => System.Console.WriteLine("ad shown");
	}
}
