// Stand-in for Unity's UI (UnityEngine.UI): Text, Slider, Image, Button and their values.
using System;

namespace UnityEngine
{
	public class Sprite : Object { }
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
		public Color color = new Color(0, 0, 0);
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
	}

	public struct ColorBlock
	{
		public Color normalColor;
		public Color disabledColor;
	}

	public class Button : MonoBehaviour
	{
		public bool interactable = true;
		public ColorBlock colors;
	}

	/// <summary>The value stays within the range, and is rounded when wholeNumbers is set.</summary>
	public class Slider : MonoBehaviour
	{
		float min, max = 1f, current;
		bool whole;

		public float minValue { get { return min; } set { min = value; this.value = current; } }
		public float maxValue { get { return max; } set { max = value; this.value = current; } }
		public bool wholeNumbers { get { return whole; } set { whole = value; this.value = current; } }

		public float value
		{
			get { return current; }
			set
			{
				float v = whole ? (float)Math.Round(value) : value;
				current = Math.Max(min, Math.Min(max, v));
			}
		}
	}
}
