/*
 * Plays background music with optional fade-in and fade-out. Play checks the config, asks
 * ResourceManager for the clip by name, and sets _Step; the clip arrives later in ReadyToLoad,
 * which starts it. FixedUpdate then changes the volume once per physics step according to _Step,
 * and Unload resets both clip and step. Start must run first: it sets the step rate, the
 * AudioSource, the ResourceManager and the default fade times.
 */
using UnityEngine;
using Vapl4b ;

// 背景楽の再生を制御するコンポーネント
public class AudioPlayer : MonoBehaviour
{
	private enum StepStatus{
		None,
		Pause,
		FadingIn,
		FadingOut,
		Play,
	}
	
	// フェードの構想
	private StepStatus	_Step = StepStatus.None ;
	/// <summary>
	/// Number of fixed steps per second; Start replaces it with 1 / fixedDeltaTime, e.g. 0.02 s
	/// gives 50.
	/// </summary>
	private	float		_FixedFrame = 30f ;
	private float		_DeltaVolumeIn = 0.05f ;
	private float		_DeltaVolumeOut = 0.05f ;

	private	Vapl4.GameConfig	_Config ;
	private	AudioSource			_Audio ;

	private	Vapl4.Log			_Log = Vapl4.Log.Singleton() ;	// log

	public float	SecIn
	{
		get { return 1f / (_FixedFrame * _DeltaVolumeIn) ; }
		// Converts seconds to a per-step volume change: at 50 steps/s, SecIn = 4 gives 1/(50*4) =
		// 0.005, so 0 to 1 takes 200 steps, or 4 s.
		set { _DeltaVolumeIn = 1f / (_FixedFrame * value) ; }
	}
	public float	SecOut
	{
		get { return 1f / (_FixedFrame * _DeltaVolumeOut) ; }
		set { _DeltaVolumeOut = 1f / (_FixedFrame * value) ; }
	}

	public ResourceManager	Resource ;
	
	public void SetConfig(Vapl4.GameConfig config)
	{
		_Config = config ;
	}
	
	private void Start()
	{
		// This must come before the SecIn and SecOut assignments below, because their setters read
		// _FixedFrame.
		_FixedFrame = 1f / Time.fixedDeltaTime ;
		_Audio = GetComponent<AudioSource>() ;

        Resource = this.gameObject.AddComponent<ResourceManager>() ;
		
		// デフォルトの値
		SecIn	= 4f ;	// Wiki に記載されている値
		SecOut	= 5f ;	// Wiki に記載されている値
	}

	// 再生する.
	// sound(null) の場合は停止する.

	public void Play(ArticleSound sound)
	{
        try {
			// When music is disabled, the call returns here, so even a null sound leaves current
			// music untouched.
			if (!_Config.IsReady || _Config.EnableBgm != Vapl4.GameConfig.Tribool.TRUE) return ;

			if (sound == null) {
				Unload() ;
				return ;
			}

			// Load をしてみる
			Load( sound ) ;

			// フェード効果
			ActEffect	effect = sound.Search<ActEffect>() as ActEffect ;
            if (effect != null) {
				// A fade that is already running is not restarted, so repeated fade requests keep
				// the current volume; a new fade-in starts from silence.
				if (_Step != StepStatus.FadingIn && effect.Sound == SoundEffectType.FADE_IN){
					_Step = StepStatus.FadingIn ;
					_Audio.volume = 0f ;
				}
				else if (_Step != StepStatus.FadingOut && effect.Sound == SoundEffectType.FADE_OUT){
					_Step = StepStatus.FadingOut ;
				}
			}
			else {
				// フェードしない場合
				_Audio.volume = 1f ;
				// With no fade effect, music jumps to full volume straight away.
				_Step = StepStatus.Play ;
			}
		}
		catch (System.Exception e){
			// Errors are logged, not rethrown, so one bad sound does not stop the caller.
			_Log.Error = "AudioPlayer.Play(): " + e.Message + "@ " + e.StackTrace ;
		}
	}

	// AudioSource をアンロードする
	public void Unload()
	{
		_Audio.Stop() ;
		_Audio.clip 		= null ;

		_Step = StepStatus.None ;
	}

	// AudioSource にロードする.
	// Return : ロードが完了すれば true
	private bool Load(ArticleSound sound)
	{
		if (sound == null) return false ;

		// Matches the clip name against the file name without its extension, e.g. "bgm/title.ogg"
		// matches a clip named "title"; the same music keeps playing without a reload.
		if (_Audio.clip != null && _Audio.clip.name == System.IO.Path.GetFileNameWithoutExtension( sound.Name )) {
			// 同じオーディオを再生するなら何もしない
			return false ;
		}
		
		// 一旦アンロードする
		Unload() ;

		// サウンドをロード
		_Log.Info = "AudioPlayer.Load(): name=" + sound.Name ;

		// The clip arrives asynchronously through ReadyToLoad, so true only means the request was
		// issued.
		Resource.LoadAudio(sound.Name, ReadyToLoad);

		return true ;
	}

	// 通知先の実装
	private void ReadyToLoad(AudioClip clip) {
		// A null clip leaves the source empty and silent.
		_Audio.clip = clip;
		if (_Audio.clip != null) {
			_Audio.Play();
		}
	}

	// フェードイン, フェードアウト処理
	private void FixedUpdate()
	{
		if (_Step == StepStatus.None) return ;
		
		if (_Step == StepStatus.FadingOut){
			
			_Audio.volume -= _DeltaVolumeOut ;
			if (_Audio.volume <= 0){
				// Unload sets _Step to None, so the fade-in branch below is skipped on this step.
				Unload() ;
			}
		}
		if (_Step == StepStatus.FadingIn){

			// 固定値で加算
			_Audio.volume += _DeltaVolumeIn ;
			if (_Audio.volume >= 1){
				_Step = StepStatus.Play ;
			}
		}
	}
}
