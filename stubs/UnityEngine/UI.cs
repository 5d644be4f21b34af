// A plain stand-in for Unity's UI components: they hold the values that the game's scripts set.
using System;

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}

	public class Slider : Behaviour {
		float current;
		public float value { get { return current; } set { current = Math.Clamp(value, 0f, 1f); } }
	}

	public class Toggle : Behaviour {
		public bool isOn;
	}

	public class Image : Behaviour {
		public Color color = new Color(1, 1, 1);
	}
}
