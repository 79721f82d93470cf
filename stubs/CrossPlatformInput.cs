// Stand-in for the standard assets' cross-platform input: axis values that the host sets.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static float GetAxisRaw(string name)
		{
			return axes.TryGetValue(name, out float value) ? value : 0f;
		}

		public static void SetAxis(string name, float value)
		{
			axes[name] = value;
		}
	}
}
