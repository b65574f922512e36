/*
 * Runs a scene puzzle in which items from the bag decide between one success and five named
 * failures. Those items are used on the man, the dark clouds, the knock points and the lightning
 * figure. Btn_Man records item choices in IsBD, IsContributes and the "ManWithHummer" operation.
 * Btn_DarkClouds needs the hammer sprite to set "LeadThunder" and reveal Thor, and Btn_Thor with
 * the box calls Succ. Three actions route to DoFail: using the box on the man, knocking a fourth
 * time, or clicking the clouds after the contributes item. DoFail then plays the matching
 * animation, registers a Mission22 collectible and opens the fail result after a delay.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Takeout2
{
public class Mission24 : MissionBase
{
public Image Chat;
public Image ChatNeed;
public Image[] Hole;
public Image[] ContributesImages;
public Image[] BDImages;
public Image Panel1;
public Image Panel3;
public Image ManStand;
public Image ManJump;
public Image ManWithHummer;
public RectTransform ManHummerLeg;
public Image ManLead;
public Image ManDrawFire;
public Image Thor;
public Image DarkClouds;
public Image[] PlaneExplosion;
public Image ManJumpPanel3;
public Image ManBeingHit;
public Image ManBlownAway;
public Image ManFall;
public Image Smoke;
public Image DeadBox;
public Image Wind;
public RectTransform[] Cloud;
private bool IsBD;
private bool IsContributes;
private Window_Bag Bag;
/// <summary>
/// Counts knocks that have opened a hole. Both knock positions share it and it indexes Hole, so
/// Hole needs at least three entries.
/// </summary>
private int KnockNumber;

private void Start()
{
	Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
	UIRoot.Instance.m_LoadingBg.raycastTarget = true;
	Chat.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
	ChatNeed.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo).OnComplete(delegate
	{
		UIRoot.Instance.m_LoadingBg.raycastTarget = false;
		// Only after the intro ends do the clouds start drifting to (800, 420) over 7 seconds,
		// jumping back to their start on each loop.
		DarkClouds.rectTransform.DOAnchorPos(new Vector2(800f, 420f), 7f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
	});
}

public void Btn_Man()
{
	Chat.DOComplete();
	ChatNeed.DOComplete();
	if (Bag.IsSelect("M9Box"))
	{
		Bag.UseItem(remove: true);
		// The bamboo item takes priority. With both items used, the box leads to ManBeingHit
		// rather than ManBlownAway; with neither, it leads to ManDashed.
		if (IsBD)
		{
			DoFail("ManBeingHit");
		}
		else if (IsContributes)
		{
			DoFail("ManBlownAway");
		}
		else
		{
			DoFail("ManDashed");
		}
	}
	else if (Bag.IsSelect("M9BambooDragonfly"))
	{
		Bag.UseItem(remove: true);
		IsBD = true;
		RefreshBD();
	}
	else if (Bag.IsSelect("M9Contributes"))
	{
		Bag.UseItem(remove: true);
		IsContributes = true;
		RefreshContributes();
	}
	else if (Bag.IsSelect("M9Hummer"))
	{
		Bag.UseItem(remove: true);
		ManStand.SetActive(false);
		ManWithHummer.SetActive(true);
		// Btn_Knock checks this operation flag, not the sprite.
		GameDataManager.SetOperation("ManWithHummer");
	}
	else
	{
		ChatNeed.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
		Chat.DOFade(1f, 1f).SetLoops(2, LoopType.Yoyo);
	}
}

public void Btn_ManHummer()
{
	// Uses up the box only after lightning has been led; this handler has no other effect.
	if (Bag.IsSelect("M9Box") && GameDataManager.GetOperation("LeadThunder"))
	{
		Bag.UseItem(remove: true);
	}
}

public void Btn_Knock(int index)
{
	// Knocking is ignored once the lightning figure is shown.
	if (Thor.isActiveAndEnabled)
	{
		return;
	}
	if (GameDataManager.GetOperation("ManWithHummer"))
	{
		if (index == 0)
		{
			// Index 0 puts the man on the left facing normally; any other index puts him at x 90,
			// mirrored by the negative x scale.
			ManWithHummer.rectTransform.anchoredPosition = new Vector2(-50f, 87f);
			ManWithHummer.rectTransform.localScale = new Vector3(1f, 1f, 1f);
			UIRoot.Instance.m_LoadingBg.raycastTarget = true;
			SoundManager.Instance.PlayEffect(SoundName.effect_Smash);
			// Six yoyo loops of 0.1 s swing the leg 50 degrees and back three times, blocking taps
			// for 0.6 s.
			ManHummerLeg.DOLocalRotate(new Vector3(0f, 0f, 50f), 0.1f).SetLoops(6, LoopType.Yoyo).OnComplete(delegate
			{
				UIRoot.Instance.m_LoadingBg.raycastTarget = false;
				// Example: knocks one to three open Hole[0], Hole[1] and Hole[2]; the fourth finds
				// KnockNumber at 3 and fails with PlaneBreak.
				if (KnockNumber < 3)
				{
					Hole[KnockNumber].SetActive(true);
					KnockNumber++;
				}
				else
				{
					DoFail("PlaneBreak");
				}
			});
		}
		else
		{
			ManWithHummer.rectTransform.anchoredPosition = new Vector2(90f, 87f);
			ManWithHummer.rectTransform.localScale = new Vector3(-1f, 1f, 1f);
			UIRoot.Instance.m_LoadingBg.raycastTarget = true;
			SoundManager.Instance.PlayEffect(SoundName.effect_Smash);
			ManHummerLeg.DOLocalRotate(new Vector3(0f, 0f, 50f), 0.1f).SetLoops(6, LoopType.Yoyo).OnComplete(delegate
			{
				UIRoot.Instance.m_LoadingBg.raycastTarget = false;
				if (KnockNumber < 3)
				{
					Hole[KnockNumber].SetActive(true);
					KnockNumber++;
				}
				else
				{
					DoFail("PlaneBreak");
				}
			});
		}
	}
}

public void Btn_DarkClouds()
{
	// Works only while the man holds the hammer sprite.
	if (!ManWithHummer.isActiveAndEnabled)
	{
		return;
	}
	SoundManager.Instance.PlayEffect(SoundName.effect_GroundLightning);
	// With the contributes item used, striking the clouds fails instead of leading the lightning.
	if (IsContributes)
	{
		DoFail("DrawFireOneself");
		return;
	}
	GameDataManager.SetOperation("LeadThunder");
	// Turning off the clouds' raycast stops a second strike.
	DarkClouds.GetComponent<Image>().raycastTarget = false;
	UIRoot.Instance.m_LoadingBg.raycastTarget = true;
	ManWithHummer.SetActive(false);
	ManLead.SetActive(true);
	CoroutineManager.Instance.DelayStart(1f, delegate
	{
		UIRoot.Instance.m_LoadingBg.raycastTarget = false;
		ManLead.SetActive(false);
		SoundManager.Instance.PlayEffect(SoundName.effect_LightningSurround);
		Thor.SetActive(true);
		// The figure then bobs between its start and (190, 20) once per second until Succ pauses
		// it.
		Thor.rectTransform.DOAnchorPos(new Vector2(190f, 20f), 1f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
	});
}

public void Btn_Thor()
{
	if (Bag.IsSelect("M9Box"))
	{
		Bag.UseItem(remove: true);
		Succ();
	}
}

private void RefreshContributes()
{
	// Shows or hides the whole group according to the flag; Btn_Man calls it only after setting
	// the flag true.
	if (IsContributes)
	{
		for (int i = 0; i < ContributesImages.Length; i++)
		{
			ContributesImages[i].SetActive(true);
		}
	}
	else
	{
		for (int j = 0; j < ContributesImages.Length; j++)
		{
			ContributesImages[j].SetActive(false);
		}
	}
}

private void RefreshBD()
{
	if (IsBD)
	{
		for (int i = 0; i < BDImages.Length; i++)
		{
			BDImages[i].SetActive(true);
		}
	}
	else
	{
		for (int j = 0; j < BDImages.Length; j++)
		{
			BDImages[j].SetActive(false);
		}
	}
}

private void ManDash()
{
	// Second half of the ManDashed failure. It switches to Panel3 and shrinks the man to 0.6 while
	// he drops to (0, -300) over 2 s. It then shakes the panel, and a second later fades the smoke
	// over 2 s and shows the box.
	Panel3.SetActive(true);
	Panel1.SetActive(false);
	ManJumpPanel3.rectTransform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), 2f);
	ManJumpPanel3.rectTransform.DOAnchorPos(new Vector2(0f, -300f), 2f).SetEase(Ease.InSine).OnComplete(delegate
	{
		SoundManager.Instance.PlayEffect(SoundName.effect_ManDrop);
		ManJumpPanel3.SetActive(false);
		ManFall.SetActive(true);
		Panel3.GetComponent<RectTransform>().DOShakePosition(1.5f, new Vector2(30f, 30f)).SetEase(Ease.Linear);
		CoroutineManager.Instance.DelayStart(1f, delegate
		{
			ManFall.SetActive(false);
			Smoke.SetActive(true);
			Smoke.DOFade(0f, 2f);
			DeadBox.SetActive(true);
		});
	});
}

public override void DoFail(string operationName)
{
	base.DoFail(operationName);
	// Each branch plays its own sequence, registers one Mission22 collectible and opens the fail
	// result after a delay sized to the animation. Any other name gets only the base handling.
	if (operationName == "ManBlownAway")
	{
		ManStand.SetActive(false);
		ManJump.SetActive(true);
		ManJump.rectTransform.DOAnchorPos(new Vector2(0f, -900f), 1.5f).SetEase(Ease.InSine).OnComplete(delegate
		{
			Panel3.SetActive(true);
			Panel1.SetActive(false);
			ManJumpPanel3.rectTransform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 1f);
			ManJumpPanel3.rectTransform.DOAnchorPos(new Vector2(0f, 250f), 1f).SetEase(Ease.InSine).OnComplete(delegate
			{
				SoundManager.Instance.PlayEffect(SoundName.effect_wind);
				ManJumpPanel3.SetActive(false);
				ManBlownAway.SetActive(true);
				Wind.SetActive(true);
				ManBlownAway.rectTransform.DOAnchorPos(new Vector2(420f, ManBlownAway.rectTransform.anchoredPosition.y), 4f);
				for (int i = 0; i < Cloud.Length; i++)
				{
					Cloud[i].DOAnchorPos(new Vector2(Cloud[i].anchoredPosition.x + 80f, Cloud[i].anchoredPosition.y), 3f);
				}
			});
		});
		GameDataManager.AddCollect("M22Collect1", MissionType.Mission22);
		// The 7 s wait covers the 1.5 s jump, the 1 s rise and most of the 4 s drift before the
		// result appears.
		CoroutineManager.Instance.DelayStart(7f, delegate
		{
			Window_Result.Fail(25);
		});
	}
	else if (operationName == "ManDashed")
	{
		ManStand.SetActive(false);
		ManJump.SetActive(true);
		ManJump.rectTransform.DOAnchorPos(new Vector2(0f, -900f), 1.5f).SetEase(Ease.InSine).OnComplete(delegate
		{
			ManDash();
		});
		GameDataManager.AddCollect("M22Collect2", MissionType.Mission22);
		// The 7 s wait covers the 6.5 s of jump, fall, one-second pause and smoke fade.
		CoroutineManager.Instance.DelayStart(7f, delegate
		{
			Window_Result.Fail(2);
		});
	}
	else if (operationName == "PlaneBreak")
	{
		PlaneExplosion[0].SetActive(true);
		SoundManager.Instance.PlayEffect(SoundName.effect_Explosion);
		// The remaining explosions follow half a second later, and the result opens one second
		// after that.
		CoroutineManager.Instance.DelayStart(0.5f, delegate
		{
			PlaneExplosion[1].SetActive(true);
			PlaneExplosion[2].SetActive(true);
		});
		GameDataManager.AddCollect("M22Collect3", MissionType.Mission22);
		CoroutineManager.Instance.DelayStart(1.5f, delegate
		{
			Window_Result.Fail(37);
		});
	}
	else if (operationName == "DrawFireOneself")
	{
		ManWithHummer.SetActive(false);
		ManLead.SetActive(true);
		// The lead sprite shows for 1.5 s before the struck sprite, which stays for 1.5 s until
		// the result.
		CoroutineManager.Instance.DelayStart(1.5f, delegate
		{
			ManLead.SetActive(false);
			ManDrawFire.SetActive(true);
		});
		GameDataManager.AddCollect("M22Collect4", MissionType.Mission22);
		CoroutineManager.Instance.DelayStart(3f, delegate
		{
			Window_Result.Fail(38);
		});
	}
	else if (operationName == "ManBeingHit")
	{
		ManStand.SetActive(false);
		ManJump.SetActive(true);
		ManJump.rectTransform.DOAnchorPos(new Vector2(0f, -900f), 1.5f).SetEase(Ease.InSine).OnComplete(delegate
		{
			Panel3.SetActive(true);
			Panel1.SetActive(false);
			ManJumpPanel3.rectTransform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 1f);
			ManJumpPanel3.rectTransform.DOAnchorPos(new Vector2(0f, 250f), 1f).SetEase(Ease.InSine).OnComplete(delegate
			{
				SoundManager.Instance.PlayEffect(SoundName.effect_ManDrop);
				ManJumpPanel3.SetActive(false);
				ManBeingHit.SetActive(true);
			});
		});
		GameDataManager.AddCollect("M22Collect5", MissionType.Mission22);
		// The 3.5 s wait leaves one second after the 2.5 s jump and rise before the result.
		CoroutineManager.Instance.DelayStart(3.5f, delegate
		{
			Window_Result.Fail(39);
		});
	}
}

public override void Succ()
{
	base.Succ();
	// Pausing the bobbing loop first keeps it from fighting the 1 s flight up to (180, 900).
	Thor.rectTransform.DOPause();
	Thor.rectTransform.DOAnchorPos(new Vector2(180f, 900f), 1f);
	CoroutineManager.Instance.DelayStart(2f, delegate
	{
		Window_Result.Succ();
	});
}
}
}
