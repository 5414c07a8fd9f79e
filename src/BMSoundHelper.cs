// Plays sound effects and music by name (clips from Resources "Sounds/<name>").
using System.Collections;
using UnityEngine;

/// <summary>
/// Keeps one hidden root object that survives scene loads, with one music source and eight effect
/// sources used in turn. Init creates them lazily.
/// </summary>
public static class BMSoundHelper
{
	const int SfxCount = 8;

	static GameObject root;
	static Runner runner;
	static AudioSource bgm;
	static AudioSource[] sfx;
	static int nextSfx;

	public static bool EnableSFX
	{
		// Settings live in PlayerPrefs and default to 1, on, when unset.
		get { return PlayerPrefs.GetInt("ENABLE_SFX", 1) == 1; }
		set {
			PlayerPrefs.SetInt("ENABLE_SFX", value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	public static bool EnableBGM
	{
		get { return PlayerPrefs.GetInt("ENABLE_BGM", 1) == 1; }
		set {
			PlayerPrefs.SetInt("ENABLE_BGM", value ? 1 : 0);
			PlayerPrefs.Save();
			// Turning music off also stops the current track.
			if( !value ) {
				StopBGM();
			}
		}
	}

	public static void Play(string name, bool loop = false, float vol = 1f)
	{
		if( !EnableSFX ) {
			return;
		}
		Init();
		AudioSource source = sfx[nextSfx];
		// Round-robin: the ninth call reuses the first source and cuts its sound.
		nextSfx = (nextSfx + 1) % SfxCount;
		source.clip = Resources.Load<AudioClip>("Sounds/" + name);
		source.loop = loop;
		source.volume = vol;
		source.Play();
	}

	// overlap: start the track again even when it is already playing.
	public static void PlayBGM(string name, float delay = 0f, bool loop = true, bool overlap = false)
	{
		// A track already playing on any source is not restarted unless overlap is set.
		if( !EnableBGM || (!overlap && IsPlaying(name)) ) {
			return;
		}
		Init();
		// Stops any pending fade, so it cannot stop the new track.
		runner.StopAllCoroutines();
		bgm.Stop();
		bgm.clip = Resources.Load<AudioClip>("Sounds/" + name);
		bgm.loop = loop;
		bgm.volume = 1f;
		bgm.PlayDelayed(delay);
	}

	public static void StopBGM(float delay = 0f, bool fade = false, float fadeTime = 0f)
	{
		// A null root means Init never ran, so there is nothing to stop.
		if( root == null ) {
			return;
		}
		runner.StopAllCoroutines();
		if( delay <= 0f && !fade ) {
			bgm.Stop();
		} else {
			// With fade false, fadeTime is 0, the loop is skipped, and the music stops after the
			// delay.
			runner.StartCoroutine(FadeOut(delay, fade ? fadeTime : 0f));
		}
	}

	public static bool IsPlaying(string name)
	{
		if( root == null ) {
			return false;
		}
		if( IsPlaying(bgm, name) ) {
			return true;
		}
		foreach( AudioSource source in sfx ) {
			if( IsPlaying(source, name) ) {
				return true;
			}
		}
		return false;
	}

	static bool IsPlaying(AudioSource source, string name)
	{
		return source.isPlaying && source.clip != null && source.clip.name == name;
	}

	static IEnumerator FadeOut(float delay, float fadeTime)
	{
		yield return new WaitForSeconds(delay);
		float volume = bgm.volume;
		for( float t = 0f; t < fadeTime; t += Time.deltaTime ) {
			// Linear fade: from volume 1 over 2 seconds, t=0.5 gives 0.75.
			bgm.volume = volume * (1f - t / fadeTime);
			yield return null;
		}
		bgm.Stop();
	}

	// Made again when the engine has destroyed it.
	static void Init()
	{
		// Unity's null check is also true for a destroyed object, so the sources are rebuilt after
		// one.
		if( root != null ) {
			return;
		}
		root = new GameObject("BMSoundHelper");
		Object.DontDestroyOnLoad(root);
		runner = root.AddComponent<Runner>();
		bgm = root.AddComponent<AudioSource>();
		sfx = new AudioSource[SfxCount];
		for( int i = 0; i < SfxCount; i++ ) {
			sfx[i] = root.AddComponent<AudioSource>();
		}
		nextSfx = 0;
	}

	// Runs the fade-outs.
	class Runner : MonoBehaviour
	{
	}
}
