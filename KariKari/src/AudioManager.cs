/*
 * Plays the music and the sound effects. Setup adds a looping BGM source and an SE source to this
 * object and loads each clip from Resources/Sound under the name of its Play method without "Play".
 * Music follows the BGM setting and effects the SE setting; before the models exist both count as on.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : SingletonExtMonoBehaviour<AudioManager>
{
	/// <summary>
	/// Setup loads one clip for each name here from Resources/Sound. The Play methods look clips up
	/// by the same strings, so a name used by a Play method but missing here makes the dictionary
	/// indexer throw KeyNotFoundException. A name with no matching resource is stored as null.
	/// </summary>
	private static readonly string[] ClipNames = new string[]
	{
		"MainBGM", "BattleBGM",
		"DecideNormal", "DecideStrong", "PopupOpen", "PopupClose", "Transition", "PlateDrag",
		"PawTap1", "PawTap2", "PawTap3", "PawTapCombo", "FortuneShow", "FortuneTap", "FortuneGet",
		"NekoCry1", "NekoCry2", "NekoCry3", "NekoYawn", "NekoEat",
		"CutinStart", "CutinCat", "CutinStruggle", "CutinEnd", "GongStart", "GongEnd",
		"Win", "Lose", "Conquest", "Don", "Pafu",
	};

	/// <summary>
	/// Both sources stay null until Setup runs, so the music methods and any enabled effect need
	/// Setup to have been called first.
	/// </summary>
	private AudioSource bgmSource;
	private AudioSource seSource;
	private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

	public void Setup()
	{
		// The null check keeps repeated Setup calls from adding more AudioSources; later calls
		// only reload the clips and overwrite the dictionary entries.
		if (bgmSource == null)
		{
			bgmSource = gameObject.AddComponent<AudioSource>();
			// Only the music source loops. Effects use PlayOneShot on seSource, so several effects
			// can overlap on that one source.
			bgmSource.loop = true;
			seSource = gameObject.AddComponent<AudioSource>();
		}
		foreach (string clipName in ClipNames)
		{
			clips[clipName] = Resources.Load<AudioClip>("Sound/" + clipName);
		}
	}

	private bool IsEnableBGM()
	{
		return GameModel.Instance.Setting == null || GameModel.Instance.Setting.isEnableBGM();
	}

	private bool IsEnableSE()
	{
		return GameModel.Instance.Setting == null || GameModel.Instance.Setting.isEnableSE();
	}

	#region BGM
	public void PlayNextBGM()
	{
		// The map scene gets the battle music, and every other scene gets the main music.
		if (Application.loadedLevelName == Constants.Map)
		{
			PlayBattleBGM();
		}
		else
		{
			PlayMainBGM();
		}
	}

	public void PlayMainBGM() { PlayBGM("MainBGM"); }
	public void PlayBattleBGM() { PlayBGM("BattleBGM"); }

	private void PlayBGM(string clipName)
	{
		// The same music already playing goes on without restarting.
		if (bgmSource.clip == clips[clipName] && bgmSource.isPlaying)
		{
			return;
		}
		// The new clip is always assigned, but ToggleBGM starts it only when music is enabled.
		// Switching tracks while music is off leaves the new clip loaded and silent until
		// ToggleBGM runs after the setting turns on.
		bgmSource.Stop();
		bgmSource.clip = clips[clipName];
		ToggleBGM();
	}

	// Plays the current music when BGM is enabled and stops it when not.
	public void ToggleBGM()
	{
		if (!IsEnableBGM())
		{
			bgmSource.Stop();
		}
		else if (!bgmSource.isPlaying)
		{
			bgmSource.Play();
		}
	}

	public void StopBGM()
	{
		bgmSource.Stop();
	}

	/// <summary>
	/// Pause keeps the playback position so ResumeMusic's UnPause can continue from it; StopBGM
	/// does not keep it.
	/// </summary>
	public void PauseMusic()
	{
		bgmSource.Pause();
	}

	public void ResumeMusic()
	{
		bgmSource.UnPause();
	}
	#endregion

	#region SE
	/// <summary>
	/// While effects are disabled, calls are dropped, not queued, so nothing plays later when the
	/// setting turns on.
	/// </summary>
	private void PlaySE(string clipName)
	{
		if (IsEnableSE())
		{
			seSource.PlayOneShot(clips[clipName]);
		}
	}

	public void PlayDecideNormal() { PlaySE("DecideNormal"); }
	public void PlayDecideStrong() { PlaySE("DecideStrong"); }
	public void PlayPopupOpen() { PlaySE("PopupOpen"); }
	public void PlayPopupClose() { PlaySE("PopupClose"); }
	public void PlayTransition() { PlaySE("Transition"); }
	public void PlayPlateDrag() { PlaySE("PlateDrag"); }
	public void PlayPawTap1() { PlaySE("PawTap1"); }
	public void PlayPawTap2() { PlaySE("PawTap2"); }
	public void PlayPawTap3() { PlaySE("PawTap3"); }
	public void PlayPawTapCombo() { PlaySE("PawTapCombo"); }
	public void PlayFortuneShow() { PlaySE("FortuneShow"); }
	public void PlayFortuneTap() { PlaySE("FortuneTap"); }
	public void PlayFortuneGet() { PlaySE("FortuneGet"); }
	public void PlayNekoCry1() { PlaySE("NekoCry1"); }
	public void PlayNekoCry2() { PlaySE("NekoCry2"); }
	public void PlayNekoCry3() { PlaySE("NekoCry3"); }
	public void PlayNekoYawn() { PlaySE("NekoYawn"); }
	public void PlayNekoEat() { PlaySE("NekoEat"); }
	public void PlayCutinStart() { PlaySE("CutinStart"); }
	public void PlayCutinCat() { PlaySE("CutinCat"); }
	public void PlayCutinStruggle() { PlaySE("CutinStruggle"); }
	public void PlayCutinEnd() { PlaySE("CutinEnd"); }
	public void PlayGongStart() { PlaySE("GongStart"); }
	public void PlayGongEnd() { PlaySE("GongEnd"); }
	public void PlayWin() { PlaySE("Win"); }
	public void PlayLose() { PlaySE("Lose"); }
	public void PlayConquest() { PlaySE("Conquest"); }
	public void PlayDon() { PlaySE("Don"); }
	public void PlayPafu() { PlaySE("Pafu"); }
	#endregion
}
