/*
 * Gives one shared, lazily created config whose BackgroundRect covers the whole screen.
 */
using UnityEngine;

// 画面の設定
public class GuiConfig
{
	private static GuiConfig	_Instance ;

	public static GuiConfig Singleton()
	{
		if (_Instance == null){
			_Instance = new GuiConfig() ;
		}
		return _Instance ;
	}

	// 画面全体
	public Rect BackgroundRect
	{
		// Read anew from Screen on each get.
		get { return new Rect( 0, 0, Screen.width, Screen.height ) ; }
	}
}
