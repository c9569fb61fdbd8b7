using UnityEngine;

/// <summary>
/// The sound effects. Spawned from Resources on every stage load: the first copy is kept across
/// scenes and later copies remove themselves.
/// </summary>
public class SEManager : SingletonMonoBehaviourWithDestroy<SEManager>
{
	public AudioSource Click;
	public AudioSource Cutter;
	public AudioSource Cut;
	public AudioSource Button;
	public AudioSource Pon_Delete;
	public AudioSource Roll;
	public AudioSource Cleared;
	public AudioSource Open;
	public AudioSource ShowHint;
	public AudioSource Makimodoshi;
	public AudioSource Slide;
	public AudioSource Slide2;
	public AudioSource Mistake;
	public AudioSource StagePressed;

	protected override void Init()
	{
		//保存されていたらミュート（"isEnabledSE" が 0 以外）
		if (PlayerPrefs.GetInt("isEnabledSE", 0) != 0)
		{
			SoundOff();
		}
	}

	public void SoundOn()
	{
		SetVolume(1.0f);
	}

	public void SoundOff()
	{
		SetVolume(0.0f);
	}

	void SetVolume(float volume)
	{
		foreach (AudioSource source in GetComponentsInChildren<AudioSource>(true))
		{
			source.volume = volume;
		}
	}
}
