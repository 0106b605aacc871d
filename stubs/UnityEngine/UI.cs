// Stand-in for Unity's UI components (UnityEngine.UI): the label, image and slider state the scripts set and read.
namespace UnityEngine.UI
{
	public class Text : Behaviour {
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Behaviour {
		public Color color = Color.white;
	}

	public class Slider : Behaviour {
		public float value;
	}
}
