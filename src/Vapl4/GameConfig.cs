using UnityEngine;

namespace Vapl4 {
	/// <summary>
	/// The story's settings, read from its JSON by StoryHandler.LoadJson.
	/// </summary>
	public class GameConfig {
		// 真, 偽, 未設定
		public enum Tribool {
			NONE,
			TRUE,
			FALSE,
		}

		public GameConfig()
		{
			Score		= int.MinValue ;
			BranchScore	= int.MinValue ;
		}

		public string GstoryTypeId {
			get;
			set;
		}

		public string ScenarioId {
			get;
			set;
		}

		// int.MinValue while there is no score
		public int Score {
			get;
			set;
		}

		public int BranchScore {
			get;
			set;
		}

		public Tribool EnableBgm {
			get;
			set;
		}

		// true once a story is loaded
		public bool IsReady {
			get;
			set;
		}

		// 開発ビルドなら true
		public bool IsDebug()
		{
			return Debug.isDebugBuild ;
		}
	}
}
