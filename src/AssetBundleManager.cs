using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Caches one AssetBundle per package file name; a package that is already cached is never
/// replaced, so loading it again keeps the first bundle.
/// </summary>
internal class AssetBundleManager {
	private class RequestItem {
		public string	Package ;
		public string	Url ;
	}

	private static AssetBundleManager _Instance = null ;
	private AssetBundleManager() { }
	
	private Dictionary<string, AssetBundle>	_Assets = new Dictionary<string, AssetBundle>() ;

	public static AssetBundleManager Singleton()
	{
		if (_Instance == null){
			_Instance = new AssetBundleManager() ;
		}
		return _Instance ;
	}

	public void Load(string self, string package)
	{
		string	dir = System.IO.Path.GetDirectoryName( self ) ;

		Vapl4.Log.Singleton().Info = "AssetBundleManager.Load(): Self=" + dir ;

		string url = Path.Combine( dir, package ) ;
		// Builds a file URL from the directory of the given path, so the package is expected to
		// sit beside that file.
		Load( "file:///" + url ) ;
	}
	
	public string Load(string url)
	{
		// package(file) 名を取得
		string	package = System.IO.Path.GetFileName( url ) ;

		// インスタンスを作って
		RequestItem	item = new RequestItem() ;
		item.Package = package ;
		item.Url = url ;

		Request( item ) ;
		
		return package ;
	}

	// assets 取得
	// 成功 : asset, 失敗 : null
	public UnityEngine.Object Get(string package, string name)
	{
		// Dictionary に存在しない場合は null
		if (_Assets.ContainsKey( package ) == false) return null ;

		// UnityEngine.AssetBundle を取り出して
		AssetBundle	bundle = _Assets[package] ;
		
		// asset を返す
		return bundle.LoadAsset( name ) ;
	}

	//
	// apck パッケージのリクエストを送信
	//
	private void Request(RequestItem item)
	{
		try {
			if (item == null) return ;

			// Disposed when the request ends, whichever way it ends.
			using WWW	www = new WWW(System.Uri.EscapeUriString( item.Url )) ;
			// The load ends on the engine's threads; the bundle is only there once it is done.
			while (!www.isDone) { }

			// エラーがあったら return
			if (www.assetBundle == null) return ;

			// A duplicate package name keeps the bundle already stored and unloads the new one.
			if (_Assets.ContainsKey( item.Package ) == false) {
				_Assets.Add( item.Package, www.assetBundle ) ;
			}
			else {
				www.assetBundle.Unload( false ) ;
			}
			Vapl4.Log.Singleton().Info = "AssetBundleManger.Request(): package=" + item.Package ;
		}
		catch (System.Exception ex) {
			Vapl4.Log.Singleton().Error = "AssetBundleManger.Request(): " + ex.Message ;
		}
	}
}
