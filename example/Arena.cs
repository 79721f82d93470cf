// The arena, under build index 2 and every other match name the code loads.
using UnityEngine;

public static class Arena
{
	public static void Create()
	{
		Scenes.Common(false);
	}
}
