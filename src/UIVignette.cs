/*
 * Darkens the screen edges with a vignette image whose opacity depends on the mode. It also
 * flashes a tinted full-screen image that fades out, for example on a checkpoint. initialize keeps
 * one of two vignette images by device ratio and destroys the other, so it must run before show.
 * The fade is a LeanTween value tween whose handle sits in pTweenEffect, so a new flash or a hide
 * can cancel it first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIVignette : UIBaseModule
{
	public enum Mode
	{
		Game,
		Menu,
		Demo
	};


	// ////////////////////////////////////////////////////////////////////////////
	// Public Variables.
	// ////////////////////////////////////////////////////////////////////////////
	
	public Image vignetteNotWide;
	public Image vignetteWide;
	
	public Image inGameEffect;
	
	
	
	// ////////////////////////////////////////////////////////////////////////////
	// Private Variables.
	// ////////////////////////////////////////////////////////////////////////////

	private Image vignette;
	private float fGameAlpha;
	private float fMenuAlpha;
	private float fDemoAlpha;
	private LTDescr pTweenEffect;
	private Color mEffectColor;
	
	
	// ////////////////////////////////////////////////////////////////////////////
	// Functions.
	// ////////////////////////////////////////////////////////////////////////////
	
	private void onTweenEffectUpdate(float f_)
	{
		inGameEffect.color = new Color(mEffectColor.r, mEffectColor.g, mEffectColor.b, f_);
	}

	private void onTweenEffectCompleted()
	{
		pTweenEffect = null;
		inGameEffect.enabled = false;
	}
	
	private void stopTweens()
	{
		if (pTweenEffect != null)
		{
			// Passing true runs the completion callback as the tween is cancelled, which also
			// hides the effect image.
			LeanTween.cancel(pTweenEffect.id, true);
			pTweenEffect = null;
		}
	}

	private void showEffect(float ratio_, Color color_)
	{
		stopTweens();

		// Alpha animates from ratio_ down to 0 over 1.5 seconds. onCheckpoint passes 1.0, so its
		// yellow flash starts fully opaque.
		pTweenEffect = LeanTween.value(gameObject, ratio_, 0, 1.5f);
		pTweenEffect.setEase(LeanTweenType.easeInOutQuad);
		pTweenEffect.setOnUpdate(onTweenEffectUpdate);
		pTweenEffect.setOnComplete(onTweenEffectCompleted);
		
		mEffectColor = color_;
		inGameEffect.enabled = true;
	}

	public override void initialize()
	{
		if (Device.isRatio4_iPad())
		{
			// Device.isRatio4_iPad gives game 0.8 and demo 0.9. Other devices get 0.9 and 1.0.
			// Menu stays 0.7 on both.
			vignette = vignetteNotWide;
			Destroy(vignetteWide.gameObject);

			fGameAlpha = 0.8f;
			fDemoAlpha = 0.9f;
		}
		else
		{
			vignette = vignetteWide;
			Destroy(vignetteNotWide.gameObject);
			
			fGameAlpha = 0.9f;
			fDemoAlpha = 1.0f;
		}
		vignette.enabled = true;
		fMenuAlpha = 0.7f;
	}

	public void show(Mode mode_, bool show_)
	{
		if (show_)
		{
			if (mode_ == Mode.Game)
			{
				vignette.color = new Color(1.0f, 1.0f, 1.0f, fGameAlpha);
			}
			else if (mode_ == Mode.Menu)
			{
				vignette.color = new Color(1.0f, 1.0f, 1.0f, fMenuAlpha);
			}
			else if (mode_ == Mode.Demo)
			{
				vignette.color = new Color(1.0f, 1.0f, 1.0f, fDemoAlpha);
			}
			vignette.enabled = true;
		}
		else
		{
			stopTweens();
		}
		// The flash image is hidden on both show and hide calls.
		inGameEffect.enabled = false;
		base.show(show_);
	}

	public void onCheckpoint()
	{
		UIManager.pThis.moduleVignette.showEffect(1.0f, Color.yellow);
	}
	
	public void onHit(float ratio_)
	{
	}
}
