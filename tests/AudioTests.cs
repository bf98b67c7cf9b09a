/*
 * Checks audio playback in a scene built by Program.BuildScene, with the story's bgm_flag loaded
 * as JSON and one frame run before any sound is played. One test covers AudioPlayer fades, one
 * covers the three clips of AudioEffectPlayer, and one shows that with the flag at "0" neither
 * player sets a clip. Each test starts from a fresh call to Program.BuildScene.
 */
using UnityEngine;
using Vapl4b;
using Xunit;

public class AudioTests
{
    /// <summary>
    /// Builds the scene, loads only bgm_flag and runs one frame before looking up the player in the
    /// scene.
    /// </summary>
    private static AudioPlayer Start(string bgmFlag)
    {
        Program.BuildScene();
        StoryHandler.Singleton().LoadJson("{\"bgm_flag\":\"" + bgmFlag + "\"}");
        Host.Run(1);
        return Object.FindObjectOfType<AudioPlayer>();
    }

    /// <summary>
    /// The name keeps its .wav extension, while the clip it loads is named without it: "se_01.wav"
    /// gives clip "se_01".
    /// </summary>
    private static ArticleSound Sound(string name, params Act[] acts)
    {
        ArticleSound s = new ArticleSound { Name = name };
        s.Acts.AddRange(acts);
        return s;
    }

    [Fact]
    public void MusicFadesOutToUnloadAndInToFullVolume()
    {
        AudioPlayer p = Start("1");
        AudioSource a = p.GetComponent<AudioSource>();
        p.Play(Sound("se_01.wav"));
        Host.Run(1);
        Assert.Equal(("se_01", true, 1f), (a.clip.name, a.isPlaying, a.volume));

        // The same sound is not loaded again; it fades out over SecOut (5 s) and is unloaded.
        AudioClip clip = a.clip;
        p.Play(Sound("se_01.wav", new ActEffect { Sound = SoundEffectType.FADE_OUT }));
        // At 60 frames a second, 150 frames is 2.5 s, half of the 5 s fade, so volume sits near
        // 0.5.
        Host.Run(150);
        Assert.Same(clip, a.clip);
        Assert.InRange(a.volume, 0.45f, 0.55f);
        // 310 frames in all passes 5 s, so the clip is unloaded and volume is 0.
        Host.Run(160);
        Assert.Equal((null, false, 0f), (a.clip, a.isPlaying, a.volume));

        p.Play(Sound("se_02.wav", new ActEffect { Sound = SoundEffectType.FADE_IN }));
        // 120 frames is 2 s and gives about half volume, which puts the fade-in near 4 s; 250
        // frames in all reaches 1.
        Host.Run(120);
        Assert.Equal(("se_02", true), (a.clip.name, a.isPlaying));
        Assert.InRange(a.volume, 0.45f, 0.55f);
        Host.Run(130);
        Assert.Equal(1f, a.volume);

        // Play(null) clears and stops the clip at once, with no frame run.
        p.Play(null);
        Assert.Equal((null, false), (a.clip, a.isPlaying));

        // A fade-in from full volume starts from silence as well.
        p.Play(Sound("se_03.wav", new ActEffect { Sound = SoundEffectType.FADE_IN }));
        // 60 frames is 1 s, about a quarter of the fade-in, hence 0.2 to 0.3.
        Host.Run(60);
        Assert.InRange(a.volume, 0.2f, 0.3f);
    }

    [Fact]
    public void EffectsPlayTheirClips()
    {
        Start("1");
        AudioEffectPlayer e = AudioEffectPlayer.Singleton();
        AudioSource a = e.GetComponent<AudioSource>();
        // PlayOnGo, PlayOnBack and PlayOnSelect map to se_01, se_02 and se_03 on the effect
        // player's own AudioSource.
        e.PlayOnGo();
        Assert.Equal(("se_01", true), (a.clip.name, a.isPlaying));
        e.PlayOnBack();
        Assert.Equal("se_02", a.clip.name);
        e.PlayOnSelect();
        Assert.Equal("se_03", a.clip.name);

        // With no player in the scene, Singleton adds one that plays.
        Program.BuildScene();
        // The effect player is destroyed before the story loads, so Singleton must create the one
        // that plays.
        Object.DestroyImmediate(Object.FindObjectOfType<AudioEffectPlayer>().gameObject);
        StoryHandler.Singleton().LoadJson("{\"bgm_flag\":\"1\"}");
        Host.Run(1);
        AudioEffectPlayer.Singleton().PlayOnGo();
        Assert.Equal("se_01", AudioEffectPlayer.Singleton().GetComponent<AudioSource>().clip.name);
    }

    [Fact]
    public void NothingPlaysWithTheMusicOff()
    {
        AudioPlayer p = Start("0");
        p.Play(Sound("se_01.wav"));
        AudioEffectPlayer.Singleton().PlayOnGo();
        Host.Run(2);
        Assert.Null(p.GetComponent<AudioSource>().clip);
        Assert.Null(AudioEffectPlayer.Singleton().GetComponent<AudioSource>().clip);
    }
}
