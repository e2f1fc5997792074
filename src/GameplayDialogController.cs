/*
 * Shows the level's scripted dialog and pauses the game while each group of phrases is on screen.
 * Awake loads the level's dialog file from Resources, groups phrases by Time and orders the
 * groups. A coroutine waits for each group's time, shows its phrases in file order as the player
 * taps, and resumes play when the group ends or Skip is pressed. BossOver, set by a dying boss,
 * ends the wait for the remaining groups at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

using Random = UnityEngine.Random;

public class GameplayDialogController : MonoBehaviour {
	public GameObject Dialog;
	public tk2dSprite Portrait;
	public tk2dTextMesh Phrase;
	public tk2dUIItem BackgroundUiItem;
	public tk2dUIItem SkipButton;

	private float _startTime;
	private bool _next, _skip;
	private List<IGrouping<float, DialogPhrase>> _dialogGroups;
	[HideInInspector]
	public bool BossOver;
	public bool Shown { get; private set; }

	private float LevelTime { get { return Time.time - _startTime; } }

	private void Awake()
	{
		Dialog.SetActive(false);
		SkipButton.gameObject.SetActive(false);
		BackgroundUiItem.OnClick += () => { _next = true; };
		SkipButton.OnClick += () => { _skip = true; };
		Time.timeScale = 1f;
		Shown = false;
		if (InitDialogs())
		{
			_startTime = Time.time;
			StartCoroutine(ShowDialogCoroutine());
		}
	}

	private bool InitDialogs()
	{
		var json = Resources.Load<TextAsset>("Dialogs/" + PlayerInfoBuffer.Level);
		if (json == null)
		{
			return false;
		}
		List<DialogPhrase> dialogs;
		try
		{
			dialogs = JsonMapper.ToObject<List<DialogPhrase>>(json.text);
		}
		catch (JsonException)
		{
			return false;
		}
		_dialogGroups = dialogs.GroupBy(dialog => dialog.Time, dialog => dialog).OrderBy(dialoggroup => dialoggroup.Key).ToList();
		return true;
	}

	private IEnumerator ShowDialogCoroutine()
	{
		foreach (var dialogGroup in _dialogGroups)
		{
			// LevelTime uses scaled time, so it stands still while a dialog has the game paused.
			while (LevelTime < dialogGroup.Key && !BossOver)
			{
				yield return null;
			}

			SoundManager.SetVolumeMusic(0.2f);
			Dialog.SetActive(true);
			SkipButton.gameObject.SetActive(true);
			// Time.time stops from here, so the waits below use realtimeSinceStartup.
			Time.timeScale = 0f;
			Shown = true;
			foreach (var dialogPhrase in dialogGroup)
			{
				SetPhrase(dialogPhrase);
				float t = Time.realtimeSinceStartup;

				// A 0.2 s real-time pause, followed by clearing _next, keeps the tap that closed
				// the previous phrase from also skipping this one.
				while (Time.realtimeSinceStartup - t < 0.2f)
				{
					yield return null;
				}
				_next = false;

				bool skip = false;
				while (!_next)
				{
					if (_skip)
					{
						skip = true;
						break;
					}
					else
					{
						yield return null;
					}
				}
				if (skip)
				{
					break;
				}
				_next = false;
			}
			// Skip ends only the current group, so later groups still show.
			_skip = false;
			Dialog.SetActive(false);
			SkipButton.gameObject.SetActive(false);
			SoundManager.SetVolumeMusic(1f);
			Time.timeScale = 1f;
			Shown = false;
		}
		BossOver = false;
	}

	private void SetPhrase(DialogPhrase phrase)
	{
		Portrait.SetSprite(phrase.Sprite);
		Phrase.text = TranslationManager.Instance.GetTranslation(phrase.Phrase);
		// Position needs at least two entries.
		Dialog.transform.localPosition = new Vector3(phrase.Position[0], phrase.Position[1], 0f);
	}

	public struct DialogPhrase
	{
		public string Sprite;
		public float Time;
		public int Order;
		public string Phrase;
		public float[] Position;
	}
}
