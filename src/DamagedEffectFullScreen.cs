/*
 * Flashes a full-screen damage overlay found under the MainGameUI-tagged object. Starting shows it
 * at full scale and fades its alpha to zero over ScaleingTime. After OpacityTime a coroutine hides
 * it by shrinking it to zero scale and setting alpha back to 1 at once.
 */
using System.Collections;
using UnityEngine;

public class DamagedEffectFullScreen : MonoBehaviour
{
	public float ScaleingTime;
	public float OpacityTime;
	
	private GameObject DamagedEffectFullObject;
	
	private void Start()
	{
		var mainGameUi = GameObject.FindGameObjectWithTag("MainGameUI");
		DamagedEffectFullObject = mainGameUi.transform.Find("DamagedEffectFullObject").gameObject;
		
		StopDamagedEffect();
	}

	public void StopDamagedEffect()
	{
		if( null == DamagedEffectFullObject)
		{
			return;
		}

		TweenAlpha.Begin(DamagedEffectFullObject, 0.0f, 1.0f);
		DamagedEffectFullObject.transform.localScale = Vector3.zero;
	}
	
	public void StartDamagedEffect()
	{		
		if( null == DamagedEffectFullObject)
		{
			return;
		}

		DamagedEffectFullObject.SetActive(true);
		DamagedEffectFullObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		TweenAlpha.Begin(DamagedEffectFullObject, ScaleingTime, 0.0f);
		
		// Restarting the pending hide stops an earlier hit's timer from cutting a newer flash
		// short.
		StopCoroutine("StopDamage");
		StartCoroutine("StopDamage", OpacityTime);
	}
	
	private IEnumerator StopDamage( float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		StopDamagedEffect();
	}
}
