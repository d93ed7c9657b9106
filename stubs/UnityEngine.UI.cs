// Stand-in for Unity's UI (UnityEngine.UI): a Text and an Image component that hold what they would show.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Color color = new Color(1, 1, 1, 1);
	}
}
