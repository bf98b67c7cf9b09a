using UnityEngine;

namespace Vapl4 {
	/// <summary>
	/// The game's log: each line set to Info or Error is logged at once and kept as the last one.
	/// </summary>
	public class Log {
		private static Log	_Instance ;

		private string	_Info ;
		private string	_Error ;

		public static Log Singleton()
		{
			if (_Instance == null){
				_Instance = new Log() ;
			}
			return _Instance ;
		}

		public string Info {
			get { return _Info ; }
			set { _Info = value ; Debug.Log( value ) ; }
		}

		public string Error {
			get { return _Error ; }
			set { _Error = value ; Debug.LogError( value ) ; }
		}
	}
}
