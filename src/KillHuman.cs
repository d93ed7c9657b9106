/*
 * Lets the player kill nearby army units, police and four named pedestrians during an attack. Each
 * frame it measures the distance from this object to every target. It kills the first target found
 * within 10 units: destroys it, shows a matching display and blood effect, adds 20 coins and
 * updates the level counters. Police and army are gathered once in Start, while the pedestrians
 * are looked up by name every frame. endKill hides the effects after 1.4 s and asks GameLogic to
 * show level completion when the current level's goal is met.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KillHuman : MonoBehaviour {
	
	/// <summary>
	/// These are display objects, not the targets themselves. Each one is switched on for the kind
	/// of target just killed and switched off again by endKill.
	/// </summary>
	public GameObject Police;
	public GameObject ManA;
	public GameObject ManB; 
	public GameObject ManC;
	public GameObject ManD;
	
	public GameObject Army;
	
	/// <summary>
	/// blood is activated and played on each kill. particle is spawned at the Player-tagged
	/// object's position.
	/// </summary>
	public GameObject blood;
	public Transform particle;
	
	float distArmy;
	float distPolice;
	float distManA;
	float distManB;
	float distManC;
	float distManD;
	
	/// <summary>
	/// Kill radius in world units. A target counts when its distance is at most this value, so 9.8
	/// counts and 10.2 does not.
	/// </summary>
	float targetDist = 10.0f;
	/// <summary>
	/// Allows one kill per 1.4 s window until endKill clears it; a reloaded scene's
	/// KillHuman starts with it clear.
	/// </summary>
	public bool isCaught= false;
	
	GameObject[] tempPoliceArr;
	GameObject[] tempArmyArr;
	
	List<GameObject> policeArr = new List<GameObject>();
	List<GameObject> armyArr = new List<GameObject>();
	
	// Use this for initialization
	void Start () {
		
		// Tagged objects are collected only here, so police or army that appear later are never
		// targeted.
		tempPoliceArr = GameObject.FindGameObjectsWithTag("Police");
		for(int i =0;i<tempPoliceArr.Length;i++)
		{
			policeArr.Add(tempPoliceArr[i]);
		}
		Debug.Log("police Count : " + policeArr.Count);
		
		tempArmyArr = GameObject.FindGameObjectsWithTag("Army");
		for(int i =0;i<tempArmyArr.Length;i++)
		{
			armyArr.Add(tempArmyArr[i]);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Kills are checked only while an attack runs, the game is neither over nor paused, and
		// the shared isCaught flag is set.
		if(GameManager.Instance.isAttack && !GameManager.Instance.isGameOver && !GameManager.Instance.isPause && GameManager.Instance.isCaught)
		{
			for(int i =0;i<armyArr.Count;i++)
			{
				GameObject army = armyArr[i];
				distArmy = Vector3.Distance(transform.position, army.transform.position);
				// Once the first hit sets the local isCaught, every later target checked this
				// frame fails this test.
				if(distArmy <= targetDist && !isCaught)
				{
					isCaught = true;
					armyArr.Remove(army);
					// Destroying the parent removes the tagged army object together with it.
					Destroy(army.transform.parent.gameObject);
					Army.SetActive(true);
					// Each kill adds 20 to the saved coin total, so 130 becomes 150, and shows the
					// result in CoinsVal.
					int coins = PlayerPrefs.GetInt("total_coins");
					coins += 20;
					GameObject.Find("CoinsVal").GetComponent<UnityEngine.UI.Text>().text = "" + coins;
					PlayerPrefs.SetInt("total_coins", coins);
					// Army kills count toward a goal only on level 3; on other levels they only
					// pay coins.
					if(GameManager.Instance.CurrentLevel == 3)
					{
						GameManager.Instance.armyCount = GameManager.Instance.armyCount + 1;
					}
					
					blood.SetActive(true);
					blood.GetComponent<ParticleSystem>().Play();
					StartCoroutine(endKill());
					GameObject.Find("gameplay_human_death").GetComponent<AudioSource>().Play();
					Instantiate(particle,GameObject.FindWithTag("Player").transform.position, Quaternion.Euler(Vector3.zero));
				}
			}
			
			Debug.Log("police Count : " + policeArr.Count);

			for(int i =0;i<policeArr.Count;i++)
			{
				GameObject police = policeArr[i];
				distPolice = Vector3.Distance(transform.position, police.transform.position);
				if(distPolice <= targetDist && !isCaught)
				{
					// Clearing the shared flag stops this whole block on later frames until other
					// code sets it again. The army and pedestrian branches leave the flag as it
					// is.
					GameManager.Instance.isCaught = false;
					isCaught = true;
					
					Debug.Log("police caught : " + police.transform.name);
					policeArr.Remove(police);
					// Here the tagged object itself is destroyed, not its parent.
					Destroy(police.gameObject);
					Police.SetActive(true);
					int coins = PlayerPrefs.GetInt("total_coins");
					coins += 20;
					GameObject.Find("CoinsVal").GetComponent<UnityEngine.UI.Text>().text = "" + coins;
					PlayerPrefs.SetInt("total_coins", coins);
					// On level 2 police kills count as Objectives, and endKill needs four of them.
					// On level 3 they go to policeCount instead, next to armyCount.
					if(GameManager.Instance.CurrentLevel == 2)
					{
						GameManager.Instance.Objectives = GameManager.Instance.Objectives + 1;
					}
					if(GameManager.Instance.CurrentLevel == 3)
					{
						GameManager.Instance.policeCount = GameManager.Instance.policeCount + 1;
					}
					
					blood.SetActive(true);
					blood.GetComponent<ParticleSystem>().Play();
					StartCoroutine(endKill());
					GameObject.Find("gameplay_human_death2").GetComponent<AudioSource>().Play();
					Instantiate(particle,GameObject.FindWithTag("Player").transform.position, Quaternion.Euler(Vector3.zero));
				}
			}
			// Pedestrians are found by name each frame. Once one is destroyed, Find returns null
			// and its branch is skipped.
			if(GameObject.Find("ManA"))
			{
			distManA = Vector3.Distance(transform.position, GameObject.Find("ManA").transform.position);
			if(distManA <= targetDist && !isCaught)
			{
				isCaught = true;
				
				Destroy(GameObject.Find("ManA").GetComponent<SWS.splineMove>());
				Destroy(GameObject.Find("ManA").gameObject);
				
				ManA.SetActive(true);
				int coins = PlayerPrefs.GetInt("total_coins");
				coins += 20;
				GameObject.Find("CoinsVal").GetComponent<UnityEngine.UI.Text>().text = "" + coins;
				PlayerPrefs.SetInt("total_coins", coins);
				blood.SetActive(true);
				blood.GetComponent<ParticleSystem>().Play();
				StartCoroutine(endKill());
				GameObject.Find("gameplay_human_death").GetComponent<AudioSource>().Play();
					Instantiate(particle,GameObject.FindWithTag("Player").transform.position, Quaternion.Euler(Vector3.zero));
			}
		   }
		    // ManB through ManD repeat the ManA branch. B and D play gameplay_human_death2, while
		    // A and C play gameplay_human_death.
		    if(GameObject.Find("ManB"))
			{
				distManB = Vector3.Distance(transform.position, GameObject.Find("ManB").transform.position);
			if(distManB <= targetDist && !isCaught)
			{
				isCaught = true;
				
				Destroy(GameObject.Find("ManB").GetComponent<SWS.splineMove>());
				Destroy(GameObject.Find("ManB").gameObject);
				
				ManB.SetActive(true);
				int coins = PlayerPrefs.GetInt("total_coins");
				coins += 20;
				GameObject.Find("CoinsVal").GetComponent<UnityEngine.UI.Text>().text = "" + coins;
				PlayerPrefs.SetInt("total_coins", coins);
				blood.SetActive(true);
				blood.GetComponent<ParticleSystem>().Play();
				StartCoroutine(endKill());
				GameObject.Find("gameplay_human_death2").GetComponent<AudioSource>().Play();
					Instantiate(particle,GameObject.FindWithTag("Player").transform.position, Quaternion.Euler(Vector3.zero));
			}
		   }
		   if(GameObject.Find("ManC"))
			{
				distManC = Vector3.Distance(transform.position, GameObject.Find("ManC").transform.position);
			if(distManC <= targetDist && !isCaught)
			{
				isCaught = true;
				
				Destroy(GameObject.Find("ManC").GetComponent<SWS.splineMove>());
				Destroy(GameObject.Find("ManC").gameObject);
				
				ManC.SetActive(true);
				int coins = PlayerPrefs.GetInt("total_coins");
				coins += 20;
				GameObject.Find("CoinsVal").GetComponent<UnityEngine.UI.Text>().text = "" + coins;
				PlayerPrefs.SetInt("total_coins", coins);
				blood.SetActive(true);
				blood.GetComponent<ParticleSystem>().Play();
				StartCoroutine(endKill());
				GameObject.Find("gameplay_human_death").GetComponent<AudioSource>().Play();
					Instantiate(particle,GameObject.FindWithTag("Player").transform.position, Quaternion.Euler(Vector3.zero));
			}
		  }
		   
		  if(GameObject.Find("ManD"))
			{
				distManD = Vector3.Distance(transform.position, GameObject.Find("ManD").transform.position);
			   if(distManD <= targetDist && !isCaught)
			   {
				  isCaught = true;

				
					Destroy(GameObject.Find("ManD").GetComponent<SWS.splineMove>());
					Destroy(GameObject.Find("ManD").gameObject);
				
				
			     ManD.SetActive(true);
				int coins = PlayerPrefs.GetInt("total_coins");
				coins += 20;
				GameObject.Find("CoinsVal").GetComponent<UnityEngine.UI.Text>().text = "" + coins;
				PlayerPrefs.SetInt("total_coins", coins);
				blood.SetActive(true);
				blood.GetComponent<ParticleSystem>().Play();
				StartCoroutine(endKill());
				GameObject.Find("gameplay_human_death2").GetComponent<AudioSource>().Play();
					Instantiate(particle,GameObject.FindWithTag("Player").transform.position, Quaternion.Euler(Vector3.zero));
				}
			}
		}
	}
		
	void OnTriggerStay( Collider col)
	{
	}
	
	 /// <summary>
	 /// Hides every kill display at once, whichever one was shown, before the completion checks
	 /// run.
	 /// </summary>
	 IEnumerator endKill()
	{
		yield return new WaitForSeconds(1.4f);
		blood.GetComponent<ParticleSystem>().Stop();
		blood.SetActive(false);
		Police.SetActive(false);
		ManA.SetActive(false);
		ManB.SetActive(false);
		ManC.SetActive(false);
		ManD.SetActive(false);
		Army.SetActive(false);
		isCaught = false;
		// The checks are independent. Level 1 completes after any kill, level 2 once Objectives
		// reaches 4, and level 3 once policeCount and armyCount each reach 2; for example, 2
		// police and 1 army is not enough. A GameLogic object that handles showLevelComplete must
		// exist.
		if(GameManager.Instance.CurrentLevel == 1)
		{
		GameObject.Find("GameLogic").SendMessage("showLevelComplete");
		}
		if(GameManager.Instance.CurrentLevel == 2 && GameManager.Instance.Objectives >= 4)
		{
		GameObject.Find("GameLogic").SendMessage("showLevelComplete");
		}
		if(GameManager.Instance.CurrentLevel == 3 && GameManager.Instance.policeCount >=2 && GameManager.Instance.armyCount >=2)
		{
		GameObject.Find("GameLogic").SendMessage("showLevelComplete");
		}
	}

}
