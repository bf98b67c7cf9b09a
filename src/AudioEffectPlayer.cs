/*
 * Plays three short sound effects through the one AudioSource on this GameObject, using clips
 * loaded from Resources by name. Each Play method stays silent unless SetConfig has supplied a
 * config that is ready and has EnableBgm set to TRUE. Start fills the AudioSource and the clips,
 * so it must run before any Play call.
 */
using UnityEngine;

public class AudioEffectPlayer : MonoBehaviour
{
	private const string	GO_NAME = "se_01" ;		// 攻撃で説得
	private const string	BACK_NAME = "se_02" ;	// スキップボタンを押した
	private const string	SELECT_NAME = "se_03" ;	// 選択肢を選択
	
    private AudioSource			_Audio ;
    private AudioClip 			_ClipGo;
    private AudioClip 			_ClipBack;
    private AudioClip 			_ClipSelect;
	private Vapl4.GameConfig	_Config ;
	
	private static	AudioEffectPlayer 	_Instance ;

	public AudioEffectPlayer()
	{
	}

	public void SetConfig(Vapl4.GameConfig config)
	{
		_Config = config ;
	}
	
	private bool EnableBgm()
	{
		// Only Tribool.TRUE on a ready config enables sound; any other value keeps every effect
		// silent.
		return _Config.IsReady && _Config.EnableBgm == Vapl4.GameConfig.Tribool.TRUE ;
	}
	
	private void Start()
	{
		_Audio 		= GetComponent<AudioSource>() ;
        // If a resource is missing or is not an AudioClip, the cast yields null and that effect
        // plays nothing.
        _ClipGo     = Resources.Load(GO_NAME)     as AudioClip ;
        _ClipBack   = Resources.Load(BACK_NAME)   as AudioClip ;
        _ClipSelect = Resources.Load(SELECT_NAME) as AudioClip ;
	}
	
	public void PlayOnGo()
	{
		if (!EnableBgm()) return ;

		// Setting the clip before Play restarts the shared source, so a new effect cuts off one
		// still playing.
		_Audio.clip = _ClipGo ;
		_Audio.Play() ;
	}
	
	public void PlayOnBack()
	{
		if (!EnableBgm()) return ;

		_Audio.clip = _ClipBack ;
		_Audio.Play() ;
	}

	public void PlayOnSelect()
	{
		if (!EnableBgm()) return ;

		_Audio.clip = _ClipSelect ;
		_Audio.Play() ;
	}

	public static AudioEffectPlayer Singleton()
	{
		if (_Instance == null){
			// Prefers a component already in the scene; the fallback adds one, with its AudioSource,
			// on a new GameObject, and Start runs on it before the next frame.
			_Instance = FindObjectOfType(typeof(AudioEffectPlayer)) as AudioEffectPlayer ;
		}
		if (_Instance == null){
			GameObject	go = new GameObject( "AudioEffectPlayer" ) ;
			go.AddComponent<AudioSource>() ;
			_Instance = go.AddComponent<AudioEffectPlayer>() ;
		}
		return _Instance ;
	}
}
