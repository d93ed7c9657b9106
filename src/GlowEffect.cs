/*
 * Pulses the alpha of this object's UI Image between about 0 and 1 in steps of 0.09 every 0.1 s.
 * Each coroutine restarts itself and hands over to the other when it reaches its bound.
 */
using UnityEngine;
using System.Collections;

public class GlowEffect : MonoBehaviour {

	float alphaVal = 0;

	// Use this for initialization
	void Start () {
				StartCoroutine(increaseAlpha());
	}
		
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator increaseAlpha()
	{
		yield return new WaitForSeconds(.1f);
		// From 0, eleven steps reach 0.99 and a twelfth gives 1.08, so the top alpha passes 1
		// before decreaseAlpha takes over.
		if(alphaVal<1)
		{
			alphaVal += 0.09f;
			gameObject.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, alphaVal);
		}
		else
		{
			StopAllCoroutines();
			StartCoroutine(decreaseAlpha());
			yield return new WaitForSeconds(.001f);
		}
		StartCoroutine(increaseAlpha());
	}
	
	IEnumerator decreaseAlpha()
	{
		yield return new WaitForSeconds(.1f);
		if(alphaVal>0)
		{
			alphaVal -= 0.09f;
			gameObject.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, alphaVal);
		}
		else
		{
			StopAllCoroutines();
			StartCoroutine(increaseAlpha());
			yield return new WaitForSeconds(.001f);
		}
		StartCoroutine(decreaseAlpha());
	}
}
