using System.Collections;
using System.IO;
using System.ComponentModel;
using System.Net;
using UnityEngine;


class TinySoundDao : MonoBehaviour
{
	/// <summary>
	/// Passed to OnDownloadComplete: on success Audio is set, and on failure only ErrorMessage is
	/// set.
	/// </summary>
	public class Response
	{
		public string ErrorMessage;
		public AudioClip Audio;

		public Response() {}

		public bool IsError {
			get { return !string.IsNullOrEmpty(ErrorMessage); }
		}
	}

	private WebClient _WebClient;
	/// <summary>
	/// Set on a cache hit, by the download callback, or when starting the download throws;
	/// Executing waits for it.
	/// </summary>
	private bool _IsReady;
	private string _Path;
	private WWW _Www;

	public delegate void DownloadCompleteHandler(Response r);
	public event DownloadCompleteHandler OnDownloadComplete;

	public string Execute(string url) {
		Clear();

		// Only the URL's file name is kept, so ".../a/b.wav" maps to the cache folder plus
		// "/b.wav", and two URLs ending in the same name share one cache file.
		_Path = VLDeviceSetting.ContentsCacheFolder + "/" + Path.GetFileName(url);

		if (File.Exists(_Path)) {
			_IsReady = true;
		} else {
			try {
				_WebClient = new WebClient();
				_WebClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownload);
				_WebClient.DownloadFileAsync(new System.Uri(url), _Path);
			} catch(System.Exception e) {
				VLErrorReportPrefs.SetStackTrace(e);
				// Setting the flag here lets the coroutine run on, and it then reports "NOT
				// DOWNLOAD" if no file exists at the path.
				_IsReady = true;
			}
		}

		StartCoroutine(Executing());

		// Returns the cache path at once, before the file has been written.
		return _Path;
	}

	/// <summary>
	/// Runs on the WebClient's thread; it removes what a failed download left behind and sets a
	/// flag that the coroutine polls on the main thread. A download that Clear replaced is ignored.
	/// </summary>
	private void OnDownload(object sender, AsyncCompletedEventArgs e) {
		if (sender != _WebClient) return;
		if (e.Error != null) File.Delete(_Path);
		_IsReady = true;
	}

	private IEnumerator Executing() {
		Response r = new Response();

		while (!_IsReady) {
			yield return new WaitForEndOfFrame();
		}

		if (!File.Exists(_Path)) {
			r.ErrorMessage = "NOT DOWNLOAD: " + _Path;
			OnDownloadComplete(r);
			yield break;
		}

		VLLogUtil.Log("TinySoundDao: Sound Download is done: " + _Path);

		_Www = new WWW("file:///" + _Path);

		yield return _Www;

		if (!string.IsNullOrEmpty(_Www.error)) {
			r.ErrorMessage = _Www.error;
			OnDownloadComplete(r);
			yield break;
		}

		r.Audio = _Www.GetAudioClip(false);
		r.Audio.name = Path.GetFileName(_Path);

		OnDownloadComplete(r);
	}

	public void Clear() {
		try {
			// Stops the earlier request: its coroutine, and an unfinished download with what it wrote.
			StopAllCoroutines();
			if (_WebClient != null) {
				_WebClient.CancelAsync();
				_WebClient.Dispose();
				// Only a download that had not finished can leave a partial file behind.
				if (!_IsReady) File.Delete(_Path);
				_WebClient = null;
			}
			_IsReady = false;
			_Path = null;

			if (_Www != null) {
				// The second argument, true, lets Unity destroy the previous load's clip even when
				// it counts as an asset.
				GameObject.DestroyImmediate(_Www.audioClip, true);
				_Www.Dispose();
			}
		} catch (System.Exception e) {
			VLErrorReportPrefs.SetStackTrace(e);
			VLLogUtil.Log(e.Message + " @" + e.StackTrace);
		} finally {
			_Www = null;
		}
	}
}
