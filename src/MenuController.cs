using UnityEngine;

public class MenuController : MonoBehaviour {

	// Receivers of SoomlaFoo's purchase messages: the bought dino stays unlocked on later launches.
	public void unlockDino2 ()
	{
		PlayerPrefsX.SetBool("dino2_is_lock", true);
	}

	public void unlockDino3 ()
	{
		PlayerPrefsX.SetBool("dino3_is_lock", true);
	}

}
