using System.Collections;
using UnityEngine;

/// <summary>
/// Loads the scene's resources a frame after they are asked for, and hands each to its callback.
/// </summary>
public class ResourceManager : MonoBehaviour
{
	public void LoadAudio(string name, System.Action<AudioClip> callback)
	{
		StartCoroutine( LoadingAudio( name, callback ) ) ;
	}

	private IEnumerator LoadingAudio(string name, System.Action<AudioClip> callback)
	{
		yield return null ;

		// Resources.Load takes the name without its extension; the clip is named the same.
		callback( Resources.Load( System.IO.Path.ChangeExtension( name, null ) ) as AudioClip ) ;
	}
}
