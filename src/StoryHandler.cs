using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Holds the story's config for the scene. The launcher hands it the story's JSON; Start hands the
/// config on to the audio players and opens the debug window.
/// </summary>
public class StoryHandler : MonoBehaviour
{
	private static StoryHandler	_Instance ;

	private Vapl4.GameConfig	_Config = new Vapl4.GameConfig() ;

	// 読み込みと破棄の記録 (the debug window's info panel)
	public string	debuglog = string.Empty ;

	// null while the scene has none
	public static StoryHandler Singleton()
	{
		if (_Instance == null){
			_Instance = FindObjectOfType<StoryHandler>() ;
		}
		return _Instance ;
	}

	public Vapl4.GameConfig GetConfig()
	{
		return _Config ;
	}

	private void Start()
	{
		FindObjectOfType<AudioPlayer>().SetConfig( _Config ) ;
		AudioEffectPlayer.Singleton().SetConfig( _Config ) ;
		DebugDialog.Singleton() ;
	}

	/// <summary>
	/// Reads the keys that are present, under their VLCgiParams names, and makes the config ready.
	/// </summary>
	public void LoadJson(string json)
	{
		Dictionary<string, object>	d = JsonConvert.DeserializeObject<Dictionary<string, object>>( json ) ;
		object	v ;

		if (d.TryGetValue( VLCgiParams.gstory_type_id.ToString(), out v )) _Config.GstoryTypeId = System.Convert.ToString( v ) ;
		if (d.TryGetValue( VLCgiParams.scenario_id.ToString(), out v )) _Config.ScenarioId = System.Convert.ToString( v ) ;
		if (d.TryGetValue( VLCgiParams.score.ToString(), out v )) _Config.Score = System.Convert.ToInt32( v ) ;
		if (d.TryGetValue( VLCgiParams.branch_score.ToString(), out v )) _Config.BranchScore = System.Convert.ToInt32( v ) ;
		if (d.TryGetValue( VLCgiParams.bgm_flag.ToString(), out v )) {
			_Config.EnableBgm = System.Convert.ToInt32( v ) == 1 ? Vapl4.GameConfig.Tribool.TRUE : Vapl4.GameConfig.Tribool.FALSE ;
		}
		_Config.IsReady = true ;

		debuglog += "LoadJson: " + json + "\n" ;
	}

	// 設定を空にする
	public void Unload()
	{
		_Config.GstoryTypeId	= null ;
		_Config.ScenarioId		= null ;
		_Config.Score			= int.MinValue ;
		_Config.BranchScore		= int.MinValue ;
		_Config.EnableBgm		= Vapl4.GameConfig.Tribool.NONE ;
		_Config.IsReady			= false ;

		debuglog += "Unload\n" ;
	}
}
