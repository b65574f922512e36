/*
 * Runs a motorcycle ride mission driven by bag items used on the rider. Btn_Man branches on IsRun.
 * Before the ride, a hot dog starts the motor, the 10-second scroll of MovePanel and the water
 * drain in Update, and oil can be added ahead of time. During the ride, oil restarts a stalled
 * bike and water items refill the bar. A check four seconds into the ride reads the shared
 * "AddOil" operation flag to decide whether the bike stalls. The ride ends through Succ when the
 * scroll completes, or through DoFail when WaterBar reaches zero; both clear IsRun so Update
 * stops.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Takeout2
{
public class Mission23 : MissionBase
{
/// <summary>
/// Lerp factor per frame for the water fill image: at 0.5 the image closes half its gap to the
/// target each frame, so the smoothing speed depends on frame rate.
/// </summary>
private float speed = 0.5f;
private float WaterML = 100f;
/// <summary>
/// Water level on a 0 to 10 scale; Update divides it by 10 to get the fill amount, and refills are
/// clamped to 10.
/// </summary>
private float WaterBar = 10f;
private float WaterNowTargetValue = 1f;
/// <summary>
/// Drain per second: from a full bar of 10, the rider runs dry after about 6.7 seconds without a
/// refill.
/// </summary>
private float WaterSpeed = 1.5f;
/// <summary>
/// Seconds until the next tired sound; Update resets it to 2 after each play.
/// </summary>
private float PlayTime = 2f;
public RectTransform MovePanel;
public Image Chat;
public Image ChatNeed;
public Image ChatFail;
public RectTransform[] Wheel;
public Image BlackSmoke;
public Image ManBlackLine;
public Image ManAddOil;
public Image ManLackWater;
public Image ManOnMotor;
public Image ManThirsty;
public RectTransform ManMove;
public Image WaterImage;
public GameObject WaterCount;
/// <summary>
/// True only between the hot dog start and Succ or DoFail; it gates the drain in Update and picks
/// which half of Btn_Man applies.
/// </summary>
private bool IsRun;
private Window_Bag Bag;

private void Start()
{
	Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
	// Blocks taps with the loading background until the intro bubbles have faded in and back out
	// (two yoyo loops of one second each).
	UIRoot.Instance.m_LoadingBg.raycastTarget = true;
	Chat.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
	ChatNeed.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo).OnComplete(delegate
	{
		UIRoot.Instance.m_LoadingBg.raycastTarget = false;
	});
}

private void Update()
{
	if (!IsRun)
	{
		return;
	}
	WaterBar -= Time.deltaTime * WaterSpeed;
	WaterNowTargetValue = WaterBar / 10f;
	WaterImage.fillAmount = Mathf.Lerp(WaterImage.fillAmount, WaterNowTargetValue, speed);
	// DoFail clears IsRun, so the Thirst failure fires once rather than every frame.
	if (WaterBar <= 0f)
	{
		WaterBar = 0f;
		DoFail("Thirst");
	}
	else
	{
		// The countdown stops once it goes negative, and the next block plays the sound and resets
		// it, so the tired sound repeats about every two seconds while water remains.
		if (PlayTime > 0f)
		{
			PlayTime -= Time.deltaTime;
		}
		if (PlayTime < 0f)
		{
			SoundManager.Instance.PlayEffect(SoundName.effect_ManTired);
			PlayTime = 2f;
		}
	}
}

public void Btn_Man()
{
	// Completing any running fades and shakes first lets a new tap restart the bubble animations
	// from their end state instead of stacking tweens.
	Chat.DOComplete();
	ChatNeed.DOComplete();
	ChatFail.DOComplete();
	BlackSmoke.DOComplete();
	ManMove.DOComplete();
	if (IsRun)
	{
		if (Bag.IsSelect("M3BarrelsOfOil"))
		{
			Bag.UseItem(remove: true);
			// DOPlay resumes the wheel spin and the panel scroll paused by the four-second stall,
			// so the rest of the scroll continues and its completion can still call Succ.
			Wheel[0].DOPlay();
			Wheel[1].DOPlay();
			MovePanel.DOPlay();
			GameDataManager.SetOperation("AddOil");
		}
		else if (Bag.IsSelect("M3Water"))
		{
			Bag.UseItem(remove: true);
			// Example: at 8.5, a plain water adds 3 to reach 11.5, which is clamped to 10.
			WaterBar += 3f;
			if (WaterBar >= 10f)
			{
				WaterBar = 10f;
			}
		}
		else if (Bag.IsSelect("M3BottledWater"))
		{
			Bag.UseItem(remove: true);
			Bag.GetItem(GameDataManager.GetItemInfo("M3EmptyBarrel"));
			WaterBar += 5f;
			if (WaterBar >= 10f)
			{
				WaterBar = 10f;
			}
		}
		else if (!GameDataManager.GetOperation("AddOil"))
		{
			// Reached only when no listed item is selected and oil was never added; replays the
			// failure bubble.
			Chat.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
			ChatFail.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
		}
	}
	else if (Bag.IsSelect("M3HotDog"))
	{
		Bag.UseItem(remove: true);
		SoundManager.Instance.PlayEffect(SoundName.effect_Motor4);
		GameDataManager.SetOperation("SetM3HotDog");
		// Each 0.1 s loop adds another -15 degrees, so the wheels turn 150 degrees per second
		// without end until paused.
		Wheel[0].DOLocalRotate(new Vector3(0f, 0f, -15f), 0.1f).SetLoops(-1, LoopType.Incremental);
		Wheel[1].DOLocalRotate(new Vector3(0f, 0f, -15f), 0.1f).SetLoops(-1, LoopType.Incremental);
		WaterCount.SetActive(true);
		IsRun = true;
		CoroutineManager.Instance.DelayStart(1f, delegate
		{
			ManOnMotor.SetActive(false);
			ManThirsty.SetActive(true);
		});
		// Four seconds in, a bike without oil stalls: the wheels and the scroll pause, the rider
		// shakes and smoke puffs. Oil given later resumes them through the running branch.
		CoroutineManager.Instance.DelayStart(4f, delegate
		{
			if (!GameDataManager.GetOperation("AddOil"))
			{
				Wheel[0].DOPause();
				Wheel[1].DOPause();
				MovePanel.DOPause();
				ManMove.DOShakeAnchorPos(2f, 4f, 3);
				SoundManager.Instance.PlayEffect(SoundName.effect_Motor6);
				BlackSmoke.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
				Chat.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
				ChatFail.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
			}
		});
		// Pausing this tween during a stall also pauses its clock, so the 10 seconds count only
		// time spent moving.
		MovePanel.DOAnchorPos(new Vector2(-1280f, 0f), 10f).SetEase(Ease.Linear)
			.OnComplete(delegate
			{
				Succ();
			});
	}
	else if (Bag.IsSelect("M3BarrelsOfOil"))
	{
		Bag.UseItem(remove: true);
		ManOnMotor.SetActive(false);
		ManAddOil.SetActive(true);
		UIRoot.Instance.m_LoadingBg.raycastTarget = true;
		GameDataManager.SetOperation("AddOil");
		CoroutineManager.Instance.DelayStart(1f, delegate
		{
			ManOnMotor.SetActive(true);
			ManAddOil.SetActive(false);
			Bag.GetItem(GameDataManager.GetItemInfo("M3EmptyBarrel"));
			UIRoot.Instance.m_LoadingBg.raycastTarget = false;
		});
	}
	else if (Bag.IsSelect("M3Water"))
	{
		// Before the ride, water is used up with no effect on WaterBar, which starts full.
		Bag.UseItem(remove: true);
	}
	else if (Bag.IsSelect("M3BottledWater"))
	{
		Bag.UseItem(remove: true);
		Bag.GetItem(GameDataManager.GetItemInfo("M3EmptyBarrel"));
	}
	else
	{
		Chat.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
		ChatNeed.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
	}
}

public override void DoFail(string operationName)
{
	base.DoFail(operationName);
	IsRun = false;
	if (operationName == "Thirst")
	{
		MovePanel.DOPause();
		Wheel[0].DOPause();
		Wheel[1].DOPause();
		ManLackWater.SetActive(true);
		ManOnMotor.SetActive(false);
		ManThirsty.SetActive(false);
		// A thirst failure registers a collectible under Mission9 before the fail result opens two
		// seconds later.
		GameDataManager.AddCollect("M9Collect1", MissionType.Mission9);
		CoroutineManager.Instance.DelayStart(2f, delegate
		{
			Window_Result.Fail(14);
		});
	}
}

public override void Succ()
{
	base.Succ();
	// Stops the water drain so the rider cannot fail from thirst while riding off.
	IsRun = false;
	SoundManager.Instance.PlayEffect(SoundName.effect_Motor);
	ManMove.DOAnchorPos(new Vector2(530f, -240f), 3f).SetEase(Ease.Linear).OnComplete(delegate
	{
		Window_Result.Succ();
	});
}
}
}
