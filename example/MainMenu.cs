// Scene 0: the main menu and the garage.
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class MainMenu
{
	// The menus that show when the game starts; every other menu starts hidden.
	static readonly string[] Shown = { "backgroundMenu", "entranceMenu", "logoTitle", "crossPromo" };

	public static void Build()
	{
		AudioSource music = Scenes.Common();

		MenuHandlerMainMenu menu = global::Build.Add<MenuHandlerMainMenu>("MenuHandler");
		menu.musicSource = music;
		menu.soundOnColor = new Color(0, 1, 0);
		menu.soundOffColor = Color.red;
		global::Build.Fill(menu);
		foreach (FieldInfo f in typeof(MenuHandlerMainMenu).GetFields().Where(f => f.FieldType == typeof(GameObject) && !Shown.Contains(f.Name)))
			((GameObject)f.GetValue(menu)).SetActive(false);
	}
}
