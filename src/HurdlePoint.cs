/*
 * Rewards the player for hitting a hurdle. On a collision with a Player-tagged object it adds 10
 * coins to the saved total and to the run's hurdle money, then shows the new total. It also spawns
 * a particle at the contact point and plays a sound chosen by the object's name. The component
 * then removes itself, so each hurdle pays only once.
 */
using UnityEngine;
using System.Collections;

public class HurdlePoint : MonoBehaviour {

	public Transform particle;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnCollisionEnter(Collision col)
	{
		if(gameObject.GetComponent<HurdlePoint>() && col.gameObject.tag == "Player")
		{
			// The saved total is read, incremented and written back. A CoinsVal object with a Text
			// component must exist in the scene, or the lookup chain fails.
			int coins = PlayerPrefs.GetInt("total_coins");
			coins += 10;
			GameManager.Instance.hurdlesMoney += 10;
			GameObject.Find("CoinsVal").GetComponent<UnityEngine.UI.Text>().text = "" + coins;
			PlayerPrefs.SetInt("total_coins", coins);
			
			// Only the first contact point is used to place the effect.
			ContactPoint contact = col.contacts[0];
			Instantiate(particle,contact.point, Quaternion.Euler(Vector3.zero));
			// The name checks are independent and case-sensitive, which is why both truck and
			// Truck are listed. A name that matches several groups plays each matching sound.
			if(gameObject.name.Contains("Sign") || gameObject.name.Contains("Chain"))
			{
				GameObject.Find("BARREL COLLIDES").GetComponent<AudioSource>().Play();
			}

			if(gameObject.name.Contains("Pine") || gameObject.name.Contains("Barrica"))
			{
				GameObject.Find("gameplay_barrel_fall (1)").GetComponent<AudioSource>().Play();
			}
			
			if(gameObject.name.Contains("Fence") || gameObject.name.Contains("Birch") || gameObject.name.Contains("Cone"))
			{
				GameObject.Find("BARREL COLLIDES").GetComponent<AudioSource>().Play();
			}
			
			if(gameObject.name.Contains("Lamp") || gameObject.name.Contains("truck") || gameObject.name.Contains("Truck"))
			{
				GameObject.Find("METAL BARREL COLLISION").GetComponent<AudioSource>().Play();
			}
			
			if(gameObject.name.Contains("Oil"))
			{
				GameObject.Find("OIL BARREL (2)").GetComponent<AudioSource>().Play();
			}
			
			if(gameObject.name.Contains("car") || gameObject.name.Contains("suv") || gameObject.name.Contains("Wooden"))
			{
				GameObject.Find("gameplay_barrel_fall (2)").GetComponent<AudioSource>().Play();
			}
			// Only this component is removed. The object and its physics stay, so later hits still
			// collide but pay nothing.
			Destroy(gameObject.GetComponent<HurdlePoint>());
		}
	}
	
	 IEnumerator destroyGravity()
	{
		yield return new WaitForSeconds(0.05f);
		GetComponent<Rigidbody>().useGravity = false;
	}
	

}
