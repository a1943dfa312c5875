// Plain stand-in for the Unity engine's UI components (UnityEngine.UI); not Unity's code. Nothing
// is drawn: components keep what the scripts set, and the host calls buttons' handlers itself.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public sealed class Text : Graphic
	{
		public string text = "";
	}

	public sealed class Image : Graphic
	{
		public Sprite sprite;
	}

	public sealed class Button : Behaviour { }

	public sealed class InputField : Behaviour
	{
		public string text = "";
	}
}
