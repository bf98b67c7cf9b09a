/*
 * Tests TinySoundDao downloads into VLDeviceSetting.ContentsCacheFolder, the three-slot stack
 * trace store of VLErrorReportPrefs, and zip loading in AssetBundleManager. Fetch drives frames
 * until reports arrive, and Bundle builds a temporary folder holding one zip. Each part is checked
 * for both good and failing input.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading;
using UnityEngine;
using Xunit;

public class DownloadTests
{
    // Executes each URL in turn on one dao and gives every report, waiting 20 more frames after the first.
    private static List<TinySoundDao.Response> Fetch(params string[] urls)
    {
        // Host.Reset comes before the dao is made, so it starts in a fresh host.
        Host.Reset();
        TinySoundDao dao = new GameObject("TinySoundDao").AddComponent<TinySoundDao>();
        List<TinySoundDao.Response> r = new List<TinySoundDao.Response>();
        dao.OnDownloadComplete += r.Add;
        foreach (string url in urls)
        {
            // The cached copy is deleted first, so the later File.Exists check proves this
            // download wrote it.
            File.Delete(Path.Combine(VLDeviceSetting.ContentsCacheFolder, Path.GetFileName(url)));
            dao.Execute(url);
        }
        // Up to 500 frames with a 10 ms sleep each gives about 5 s of real time; once a report
        // arrives, 20 more frames let any extra report show up for Assert.Single to catch.
        for (int i = 0, after = 0; i < 500 && after < 20; i++)
        {
            Host.Run(1);
            Thread.Sleep(10);
            if (r.Count > 0) after++;
        }
        return r;
    }

    [Fact]
    public void DownloadsASoundToTheCacheAndReportsAMissingOne()
    {
        TinySoundDao.Response r = Assert.Single(Fetch("file://" + Path.Combine(AppContext.BaseDirectory, "Resources", "se_01.wav")));
        Assert.False(r.IsError, r.ErrorMessage);
        // The response clip keeps its ".wav" extension in its name.
        Assert.Equal("se_01.wav", r.Audio.name);
        Assert.True(File.Exists(Path.Combine(VLDeviceSetting.ContentsCacheFolder, "se_01.wav")));

        r = Assert.Single(Fetch("file:///no/such/dir/missing.wav"));
        // The message joins the cache folder and the file name with "/".
        Assert.Equal("NOT DOWNLOAD: " + VLDeviceSetting.ContentsCacheFolder + "/missing.wav", r.ErrorMessage);

        // A second Execute replaces the first: one report, for the second sound.
        r = Assert.Single(Fetch("file://" + Path.Combine(AppContext.BaseDirectory, "Resources", "se_02.wav"),
                                "file://" + Path.Combine(AppContext.BaseDirectory, "Resources", "se_03.wav")));
        Assert.Equal("se_03.wav", r.Audio.name);
    }

    private static void Throw(int depth)
    {
        if (depth > 0) Throw(depth - 1);
        else throw new InvalidOperationException();
    }

    [Fact]
    public void KeepsThreeStackTracesInOrder()
    {
        // Throw(i) recurses i levels, so each of the four traces differs; only the first three are
        // kept, keyed "000" to "002", and the fourth is dropped.
        VLErrorReportPrefs.ClearStackTrace();
        Assert.False(VLErrorReportPrefs.HasStackTrace());
        string[] traces = new string[4];
        for (int i = 0; i < 4; i++)
        {
            try { Throw(i); }
            catch (Exception e)
            {
                VLErrorReportPrefs.SetStackTrace(e);
                traces[i] = e.StackTrace;
            }
        }

        Assert.True(VLErrorReportPrefs.HasStackTrace());
        Assert.Equal(new[] { "000", "001", "002" }, VLErrorReportPrefs.GetStackTrace().Keys);
        Assert.Equal(traces[..3], VLErrorReportPrefs.GetStackTrace().Values);
        VLErrorReportPrefs.ClearStackTrace();
        Assert.False(VLErrorReportPrefs.HasStackTrace());
        Assert.Empty(VLErrorReportPrefs.GetStackTrace());
    }

    private static string Bundle(string package, string entry)
    {
        // Each call makes a new temp folder holding a zip named package with one empty entry.
        string dir = Directory.CreateTempSubdirectory().FullName;
        using (ZipArchive zip = ZipFile.Open(Path.Combine(dir, package), ZipArchiveMode.Create)) zip.CreateEntry(entry);
        return dir;
    }

    [Fact]
    public void LoadsBundlesAndGivesTheirAssets()
    {
        AssetBundleManager m = AssetBundleManager.Singleton();
        string package = Guid.NewGuid() + ".zip";
        // The zip sits beside story.json in the same folder, and its asset is looked up by entry
        // name without extension.
        m.Load(Path.Combine(Bundle(package, "hero.png"), "story.json"), package);
        Assert.Equal("hero", m.Get(package, "hero").name);
        Assert.Null(m.Get(package, "villain"));
        Assert.Null(m.Get("other.zip", "hero"));

        // A second package of the same name keeps the first.
        m.Load("file://" + Path.Combine(Bundle(package, "villain.png"), package));
        // The second zip of the same name is ignored, so its "villain" entry is not found.
        Assert.Null(m.Get(package, "villain"));

        // A file that is not a zip logs an error and adds no assets.
        string bad = Path.Combine(Directory.CreateTempSubdirectory().FullName, "bad.zip");
        File.WriteAllText(bad, "not a zip");
        m.Load("file://" + bad);
        Assert.StartsWith("AssetBundleManger.Request(): ", Vapl4.Log.Singleton().Error);
        Assert.Null(m.Get("bad.zip", "hero"));
    }
}
