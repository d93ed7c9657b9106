/*
 * On first launch, when the saved isFirstTime flag is false, sets that flag and writes the
 * starting values: zero coins, a track counter of 1 and three other flags set to false.
 */
using UnityEngine;

public class LockInApps : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		if(!PlayerPrefsX.GetBool("isFirstTime"))
		{
		PlayerPrefsX.SetBool("isFirstTime", true);
		PlayerPrefsX.SetBool("dinoattack_remove_ads", false);
		PlayerPrefsX.SetBool("dino2_is_lock", false);
		PlayerPrefsX.SetBool("dino3_is_lock", false);
		PlayerPrefs.SetInt("total_coins", 0);
		PlayerPrefs.SetInt("trackcounter", 1);
		
		}
	}

}
