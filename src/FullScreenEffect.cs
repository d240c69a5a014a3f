/*
 * Flashes a full-screen sprite. StartEffect shows the object and fades the sprite in; the
 * StopDamage coroutine waits, fades it out and deactivates the object. Init sets the alpha to zero
 * once, so the first flash starts from transparent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FullScreenEffect : MonoBehaviour {

	[SerializeField]
	private UISprite effectSprite;

	private bool isInit = false;

	private bool coroutinePlaying = false;

	[SerializeField]
	private float fadeInTime = 1f;
    [SerializeField]
    private float opacityTime = 1f;
	[SerializeField]
	private float fadeOutTime = 0.2f;

	private void Init()
	{
		if(isInit) return;
		isInit = true;

		TweenAlpha.Begin(effectSprite.gameObject, 0, 0f);
	}

	private void Awake()
	{
		Init();
	}

	public void StopEffect()
	{
		if(null == effectSprite) return;
		TweenAlpha.Begin(effectSprite.gameObject, fadeOutTime, 0f);
	}

	public void StartEffect()
	{
		if(null == effectSprite) return;
		Init();

        gameObject.SetActive(true);

		TweenAlpha.Begin(effectSprite.gameObject, fadeInTime, 1f);
		// Stopped by name because it is started by name; a second StartEffect restarts the wait
		// instead of running two timers.
		StopCoroutine("StopDamage");
		// The wait counts from the start of the fade-in, so with the defaults (1 s in, 1 s hold)
		// the fade-out begins just as the sprite reaches full alpha.
		StartCoroutine("StopDamage", opacityTime);
	}

	/// <summary>
	/// Disabling the object stops its coroutines, so a flash cut short here is reset to transparent
	/// and the flag is cleared.
	/// </summary>
	private void OnDisable()
	{
		if(coroutinePlaying)
		{
			if(effectSprite != null)
				effectSprite.alpha = 0f;
			gameObject.SetActive(false);
			coroutinePlaying = false;
		}
	}

	IEnumerator StopDamage( float waitTime )
	{
		coroutinePlaying = true;

		yield return new WaitForSeconds(waitTime);
		StopEffect();

		yield return new WaitForSeconds(fadeOutTime);
		coroutinePlaying = false;

		gameObject.SetActive(false);
	}
}// FullScreenEffect
