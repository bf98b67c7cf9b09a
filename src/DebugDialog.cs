/*
 * Draws an on-screen debug overlay from OnGUI, but only while the StoryHandler's config reports
 * debug. It shows editable story type and scenario ids, a load button that unloads the handler and
 * reloads it from JSON built from those fields, memory figures, the current score and a toggled,
 * scrollable view of the handler's debug log. The id fields are seeded from the config and seeded
 * again whenever the config's ids change. type2 and scenarioid2 keep the last-seen values, and the
 * two write flags control when seeding happens.
 */
using UnityEngine;

//*******************************************************
/// <summary>
/// DebugDialogクラス
/// 	独自デバグダイアログ表示クラス
/// 	シナリオ制御やシステム側の
/// 	リアルタイム処理内容確認ツール
/// </summary>
internal class DebugDialog : MonoBehaviour
{
	/// <summary>
	/// Kept between calls because BeginScrollView returns the updated position each time.
	/// </summary>
	public	Vector2 	scrollPosition = Vector2.zero;
	private static DebugDialog	_Instance;
	private	bool 	DebugWindowInfoOpen;
	
	public	string	type ;
	public	string 	scenarioid ;
	/// <summary>
	/// Last-seen config ids, compared each call to detect a change of story or scenario.
	/// </summary>
	public	string	type2 ;
	public	string 	scenarioid2 ;
	/// <summary>
	/// When false, the next ShowDebugWindow call copies the config's id into the matching text
	/// field.
	/// </summary>
	public	bool 	gstorywriteflag ;
	public	bool 	scenariowriteflag ;

	public	string	score;
	public	string	branchscore;
	
	private	Vapl4.Log	_Log			= Vapl4.Log.Singleton() ;

	public static DebugDialog Singleton()
	{
		// Lookup order is the cached instance, then a component in the scene, then a new
		// GameObject.
		if (_Instance != null) return _Instance ;

		_Instance = GameObject.FindObjectOfType<DebugDialog>() ;
		if (_Instance != null) return _Instance ;
		
		GameObject go = new GameObject("DebugDialog") ;
		_Instance = go.AddComponent<DebugDialog>() ;
		
		return _Instance ;
	}

	// ----------------------------------------------------*/
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake(){
	}
	
	// ----------------------------------------------------*/
	/// <summary>
	/// init.
	/// </summary>
	void Start()
	{
	}
	
	// ----------------------------------------------------*/
	/// <summary>
	/// Dos the GUI control of debugwindow.
	/// </summary>
	void OnGUI()
	{
		// The handler and config are read again on every OnGUI call, so the overlay follows the
		// current story.
		StoryHandler	h = StoryHandler.Singleton() ;
		Vapl4.GameConfig		c = h.GetConfig() ;
		
		// sandbox か debug 版の場合は表示させる
		if (c.IsDebug() ) 
		{
			ShowDebugWindow( h, c ) ;
		}	
	}
	
	//*******************************************************
	/// <summary>
	/// Shows the debug window.
	///		デバッグ情報を表示させる
	/// </summary>
	private void ShowDebugWindow(StoryHandler h, Vapl4.GameConfig c)
	{
		GUIStyle guistyle ;
		GUIStyleState guistylestate ;
		
		guistyle = new GUIStyle();
		guistylestate = new GUIStyleState();
		GUI.backgroundColor = new Color(0, 0, 0, 0.6f) ;
		guistylestate.background = Texture2D.whiteTexture ;
		guistylestate.textColor = Color.white ;
		guistyle.normal = guistylestate;
		guistyle.wordWrap = true;
		
		int y = 0;
		
		// Example: the config's ScenarioId changes from "A" to "B". The check below sees
		// scenarioid2 "A" differ from "B" and clears both flags, so the next call overwrites both
		// fields from the config and drops any typed edits. While the ids stay the same, edits
		// persist.
		if (this.type == null || gstorywriteflag == false) 
		{
			this.type = c.GstoryTypeId ;
			type2 = type;
			gstorywriteflag = true;
		}
		if (this.scenarioid == null || scenariowriteflag == false) 
		{
			this.scenarioid = c.ScenarioId ;
			scenarioid2 = scenarioid;
			scenariowriteflag = true;
		}

		//read same check
		if (scenarioid2 != c.ScenarioId || type2 != c.GstoryTypeId) 
		{
			scenariowriteflag = false;
			gstorywriteflag = false;
		}
		
		score = c.Score.ToString() ;
		branchscore = c.BranchScore.ToString() ;
		
		guistyle.fontSize = 25;
		guistyle.alignment = TextAnchor.MiddleCenter;
		GUI.Label(new Rect(0 , y, 270, 40), "NowGstoryTypeId: ", guistyle);
		
		// TextField returns the edited text, which is stored back so typing persists across calls.
		this.type = GUI.TextField(new Rect(280, y, 160, 40), this.type, guistyle);
		y += 40;
		GUI.Label(new Rect(0, y, 270, 40), "NowScenarioId: ", guistyle);
		
		this.scenarioid = GUI.TextField(new Rect(280, y, 160, 40), this.scenarioid, guistyle);
		// The button is 80 high at y = 0, so it sits beside both id rows.
		if (GUI.Button(new Rect(440, 0, 90, 80), "load", guistyle)) {
			h.Unload() ;
			// The keys gstory_type_id and scenario_id carry the text currently in the two fields.
			h.LoadJson( "{\"gstory_type_id\":\"" + this.type + "\", \"scenario_id\":\"" + this.scenarioid + "\"}" ) ;
		}
		
		y += 40;
		guistyle.alignment = TextAnchor.UpperLeft;

		// Mono メモリ使用量や総使用容量（プロファイルモードで動作時のみ機能）
		GUI.Label(new Rect(0, y, 270, 40), ShowMemoryByMono(), guistyle);
		y += 40;
		GUI.Label(new Rect(0, y, 270, 40), ShowMemoryByTotal(), guistyle);
		y += 40;

		score = string.Format("Now Score: {0}", score);
		// int.MinValue marks no score: the label shows "--" and the JudgeScore line is skipped,
		// though y still advances so the button below stays put.
		if (c.Score == int.MinValue) {
			score = "Now Score: --" ;
		}
		GUI.Label(new Rect(0, y, 270, 35), score, guistyle);
		y += 35;
		if (c.Score != int.MinValue){
			branchscore = string.Format("JudgeScore: {0}", branchscore);
			GUI.Label(new Rect(0, y, 270, 35), branchscore, guistyle);
		}
		
		y += 35 ;
		guistyle.alignment = TextAnchor.MiddleCenter;
		if (!DebugWindowInfoOpen) {
			if (GUI.Button(new Rect(0, y, 100, 80), "info on", guistyle)) 
			{
				DebugWindowInfoOpen = true;
			}
		}
		else
		{
			if (GUI.Button(new Rect(0, y, 100, 80), "info off", guistyle)) 
			{
				DebugWindowInfoOpen = false;
			}
		}
				
		//情報表示
		if (DebugWindowInfoOpen) 
		{ 
			guistyle.fontSize = 20;
			guistyle.alignment = TextAnchor.UpperLeft;

			// The viewport starts at 1/6 of the width and 1/4 of the height and is half the height
			// tall. With integer division on a 1200x800 screen this gives a viewport at (200,200)
			// sized 830x400, over content sized 800x1200.
			scrollPosition = GUI.BeginScrollView(new Rect(Screen.width / 6, Screen.height / 4, (Screen.width - Screen.width / 3) + 30, Screen.height / 2), scrollPosition, new Rect(0, 0, (Screen.width - Screen.width / 3), Screen.width), guistyle, guistyle);
			
			GUI.Label(new Rect(0, 0, (Screen.width - Screen.width / 3), Screen.width), h.debuglog, guistyle);
			
			GUI.EndScrollView();
		}
	}
	
	// ----------------------------------------------------*/
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update() {
		
	}
	
	// ----------------------------------------------------*/
	/// <summary>
	/// Shows the memory by mono.
	///		メモリ情報（Mono）
	/// </summary>
	private string ShowMemoryByMono(){
		// MegaByte
		long mb = 1048576 ;

		// Integer division gives whole megabytes, e.g. 3,500,000 bytes gives 3.
		long monoUsed = UnityEngine.Profiler.GetMonoUsedSize() / mb ;
		long monoHeap = UnityEngine.Profiler.GetMonoHeapSize() / mb ;

		// The percentage falls back to 0 when the heap size reads 0, avoiding a division by zero.
		return string.Format("Mono:{0}/{1} MB({2:f1}%)", monoUsed, monoHeap, (monoHeap > 0 ? (100f * monoUsed) / monoHeap : 0) ) ;
	}
	
	// ----------------------------------------------------*/
	/// <summary>
	/// Shows the memory by total.
	///		メモリ情報
	/// </summary>
	private string ShowMemoryByTotal(){
		// MegaByte
		long mb = 1048576 ;
		long total = UnityEngine.Profiler.GetTotalAllocatedMemory() / mb ;
		// systemMemorySize is already in megabytes, so it is not divided like the total.
		long systemMemory = UnityEngine.SystemInfo.systemMemorySize ;

		return string.Format("Total:{0}/{1} MB({2:f1}%)", total, systemMemory, (systemMemory > 0 ? (100f * total) / systemMemory : 0) ) ;
	}
}
