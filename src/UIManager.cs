/*
 * Drives the in-game HUD and the flow panels. Each hit adds the level number to the score, and the
 * best score is kept under the PlayerPrefs key "Score". Target dots track hits on the current
 * platform, and floor dots mark finished floors. At game over one rewarded-video revive is offered
 * per attempt, otherwise the game restarts. A passed level pauses the spin, waits two seconds,
 * shows an interstitial and starts the next level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
	[SerializeField]
	private GameObject levelPassedPanel;

	[SerializeField]
	private Text levelPassedTxt;

	[SerializeField]
	private GameObject bossComingPanel;

	[SerializeField]
	private Text scoreTxt;

	private int bestScore;

	private Coroutine scoreBigCoroutine;

	[SerializeField]
	private Transform targetObj;

	[SerializeField]
	private List<Dot> targetDots;

	[SerializeField]
	private List<Dot> FloorDots;

	[SerializeField]
	private GameObject continuePanel;

	[SerializeField]
	private Image circle;

	[SerializeField]
	private GameObject adsObj;

	[SerializeField]
	private Text continueScoreTxt;

	[SerializeField]
	private Text restartTxt;

	[SerializeField]
	private Text curLevelTxt;

	[SerializeField]
	private Text nextLevelTxt;

	[SerializeField]
	private GameObject startPanel;

	[SerializeField]
	private GameObject settingObj;

	[SerializeField]
	private GameObject btnNoAds;

	[SerializeField]
	private GameObject btnSkin;

	[SerializeField]
	private GameObject btnSound;

	[SerializeField]
	private GameObject btnNoSound;

	/// <summary>
	/// Counts revives used since the last restart or passed level; the check in ShowContinuePanel
	/// allows only one.
	/// </summary>
	private int reviveCount;

	private void Awake()
	{
		SetScore();
	}

	public void ShowContinuePanel()
	{
		bool canRevive = AdsManager.instance.IsRewardedVideoAvailable() && reviveCount < 1;
		continuePanel.SetActive(canRevive);
		if (canRevive)
		{
			StartCoroutine(FilledContinue());
			StartCoroutine(NothankContinue());
			ShowTargetInfo(false);
		}
		else
		{
			OnBtnRestart();
		}
	}

	/// <summary>
	/// Drains the circle from full at a quarter per second, so it empties in about four seconds. It
	/// stops early once the continue panel is hidden.
	/// </summary>
	private IEnumerator FilledContinue()
	{
		circle.fillAmount = 1f;
		adsObj.SetActive(true);
		while (circle.fillAmount > 0f)
		{
			if (!continuePanel.activeInHierarchy)
			{
				yield break;
			}
			circle.fillAmount -= Time.deltaTime / 4f;
			yield return null;
		}
		adsObj.SetActive(false);
	}

	/// <summary>
	/// Hides the restart text, then after one second fades it in at full alpha per second. It is
	/// fully shown about two seconds after the panel opens.
	/// </summary>
	private IEnumerator NothankContinue()
	{
		Color _txtColor = restartTxt.color;
		_txtColor.a = 0f;
		restartTxt.color = _txtColor;
		yield return new WaitForSeconds(1f);
		while (restartTxt.color.a < 1f)
		{
			if (!continuePanel.activeInHierarchy)
			{
				yield break;
			}
			_txtColor.a += Time.deltaTime;
			restartTxt.color = _txtColor;
			yield return null;
		}
		_txtColor.a = 1f;
		restartTxt.color = _txtColor;
	}

	/// <summary>
	/// The interstitial gets no callback, and the restart runs straight after it without waiting.
	/// </summary>
	public void OnBtnRestart()
	{
		AdsManager.instance.ShowInterstitial(null);
		OnRestart();
	}

	private void OnRestart()
	{
		reviveCount = 0;
		ShowTargetInfo(true);
		ShowStartPanel(true);
		continuePanel.SetActive(false);
		Core.GameController.RestartGame();
	}

	public void OnBtnContinue()
	{
		AdsManager.instance.ShowVideo(OnRevive);
	}

	/// <summary>
	/// A false result returns early and leaves the continue panel open.
	/// </summary>
	private void OnRevive(bool isSuccess)
	{
		if (!isSuccess)
		{
			return;
		}
		reviveCount++;
		ShowTargetInfo(true);
		continuePanel.SetActive(false);
		Core.GameController.gameState = GameState.Playing;
		Core.SpinManager.PauseSpin(false);
	}

	public void LevelPassed(int _level)
	{
		reviveCount = 0;
		Core.GameController.gameState = GameState.Pass;
		levelPassedPanel.SetActive(true);
		levelPassedTxt.text = "LEVEL " + _level + " PASSED";
		StartCoroutine(ShowLevelPassed());
	}

	/// <summary>
	/// Pauses the spin and hides the target dots for two seconds before the interstitial and the
	/// next level.
	/// </summary>
	private IEnumerator ShowLevelPassed()
	{
		Core.SpinManager.PauseSpin(true);
		ShowTargetInfo(false);
		yield return new WaitForSeconds(2f);
		AdsManager.instance.ShowInterstitial(null);
		ShowNextLevel();
	}

	private void ShowNextLevel()
	{
		ShowTargetInfo(true);
		levelPassedPanel.SetActive(false);
		Levels.Manager.SetLevel();
		Core.GameController.StartGame();
	}

	/// <summary>
	/// Grows the dot pool to the platform's target count but never shrinks it; surplus dots are
	/// only hidden. With 3 dots and 5 targets, 2 dots are made. A later 2-target platform shows
	/// dots 1–2 and hides dots 3–5.
	/// </summary>
	public void SetTargetInfo()
	{
		if (targetDots.Count < Levels.Manager.curPlatform.totalTargetCount)
		{
			int missingDots = Levels.Manager.curPlatform.totalTargetCount - targetDots.Count;
			for (int i = 1; i <= missingDots; i++)
			{
				Dot dot = Instantiate(Resources.Load("Prefabs/TargetDot") as GameObject).GetComponent<Dot>();
				dot.transform.SetParent(targetObj);
				dot.transform.localScale = Vector3.one;
				targetDots.Add(dot);
			}
		}
		for (int j = 1; j <= targetDots.Count; j++)
		{
			Dot dot = targetDots[j - 1];
			if (j <= Levels.Manager.curPlatform.totalTargetCount)
			{
				dot.gameObject.SetActive(true);
				dot.IsShow(false);
				dot.ChangeBgColor();
			}
			else
			{
				dot.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Lights the dot at the current hit count, then increments the count. Once the count reaches
	/// the number of dots, nothing changes, including the count.
	/// </summary>
	public void SetTargetUI()
	{
		if (Levels.Manager.curPlatform.hitTargetCount >= targetDots.Count)
		{
			return;
		}
		targetDots[Levels.Manager.curPlatform.hitTargetCount].IsShow(true);
		Levels.Manager.curPlatform.hitTargetCount++;
	}

	public void ShowTargetInfo(bool _isShow)
	{
		targetObj.gameObject.SetActive(_isShow);
	}

	public void SetFloorDone(int _floor)
	{
		// Floor numbers are 1-based, so floor 1 lights the first dot.
		FloorDots[_floor - 1].IsShow(true);
	}

	public void SetFloorToDo()
	{
		foreach (Dot floorDot in FloorDots)
		{
			floorDot.IsShow(false);
		}
	}

	public void SetLevel()
	{
		curLevelTxt.text = Levels.Manager.curLevel.ToString();
		nextLevelTxt.text = (Levels.Manager.curLevel + 1).ToString();
	}

	public void SetBossComing(bool isShow)
	{
		bossComingPanel.SetActive(isShow);
	}

	public void SetScore()
	{
		// GetInt gives 0 when no score has been saved, and the label then shows a plain "0".
		bestScore = PlayerPrefs.GetInt("Score");
		if (bestScore > 0)
		{
			scoreTxt.text = "BEST:" + bestScore.ToString();
		}
		else
		{
			scoreTxt.text = "0";
		}
	}

	public void AddScore()
	{
		// Adds the current level number: at level 3 a score of 10 becomes 13. Against a best of
		// 12, the new score is saved and labelled as a new best.
		Levels.Manager.curScore += Levels.Manager.curLevel;
		string scorePrefix = string.Empty;
		string continueScorePrefix = string.Empty;
		if (Levels.Manager.curScore > bestScore)
		{
			scorePrefix += "BEST:";
			bestScore = Levels.Manager.curScore;
			PlayerPrefs.SetInt("Score", bestScore);
			continueScorePrefix += "NEW BEST:\n";
		}
		scoreTxt.text = scorePrefix + Levels.Manager.curScore;
		continueScoreTxt.text = continueScorePrefix + Levels.Manager.curScore;
		// A running scale animation is stopped first; two at once would cancel out and never end.
		if (scoreBigCoroutine != null)
		{
			StopCoroutine(scoreBigCoroutine);
		}
		scoreBigCoroutine = StartCoroutine(PlayScoreTextBig());
	}

	/// <summary>
	/// Grows the score text by 10 units per second until its z scale reaches 1.5, then shrinks it
	/// back to 1. It ends by snapping the scale to exactly 1.
	/// </summary>
	private IEnumerator PlayScoreTextBig()
	{
		bool isBack = false;
		Vector3 _fromScale = Vector3.one;
		Vector3 _toScale = _fromScale * 1.5f;
		while (!isBack)
		{
			scoreTxt.transform.localScale += Vector3.one * Time.deltaTime * 10f;
			if (scoreTxt.transform.localScale.z >= _toScale.z)
			{
				isBack = true;
			}
			yield return null;
		}
		bool isReturn = false;
		while (!isReturn)
		{
			scoreTxt.transform.localScale -= Vector3.one * Time.deltaTime * 10f;
			if (scoreTxt.transform.localScale.z <= _fromScale.z)
			{
				isReturn = true;
			}
			yield return null;
		}
		scoreTxt.transform.localScale = _fromScale;
	}

	public void ShowStartPanel(bool isShow)
	{
		startPanel.SetActive(isShow);
		if (isShow)
		{
			// When settingObj is active in the hierarchy, the toggle below turns it off and shows
			// the no-ads button.
			settingObj.SetActive(true);
			OnBtnSetting();
		}
	}

	public void OnBtnNoAds()
	{
		AdsManager.instance.BuyNoAds();
	}

	public void OnBtnRestore()
	{
		AdsManager.instance.RestorePurchases();
	}

	public void OnBtnSetting()
	{
		// The no-ads button shows only while settings are being closed, so it and the settings
		// panel swap visibility.
		btnNoAds.SetActive(settingObj.activeInHierarchy);
		settingObj.SetActive(!settingObj.activeInHierarchy);
		if (settingObj.activeInHierarchy)
		{
			SetSoundSpr();
		}
	}

	public void OnBtnSound()
	{
		float volume = PlayerPrefs.GetFloat("volume", 1f);
		// The stored volume defaults to 1. Any value above 0 becomes mute (0), and 0 becomes full
		// volume (1).
		volume = volume > 0f ? 0f : 1f;
		Core.audioManager.SetVolume(volume);
		SetSoundSpr();
	}

	private void SetSoundSpr()
	{
		bool isMute = Core.audioManager.isMute;
		btnSound.SetActive(!isMute);
		btnNoSound.SetActive(isMute);
	}
}
