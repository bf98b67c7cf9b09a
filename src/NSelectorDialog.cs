using UnityEngine;

/// <summary>
/// The choice dialog. The scene holds one, hidden until a choice is shown; it registers itself in
/// Awake, so it is found while hidden.
/// </summary>
public class NSelectorDialog : MonoBehaviour
{
	private static NSelectorDialog	_Instance ;

	private void Awake()
	{
		_Instance = this ;
	}

	public static NSelectorDialog Singleton()
	{
		return _Instance ;
	}

	public bool IsShown()
	{
		return gameObject.activeSelf ;
	}
}
