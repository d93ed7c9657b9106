/*
 * Holds the game's shared state in one lazily created object that any script reaches through
 * Instance. Other scripts read and write its public fields directly. resetValues clears the
 * per-run flags and counters before a new attempt.
 */
using UnityEngine;

public class GameManager  {
	
	private static GameManager instance;   
	
	public int CurrentLevel = 1;
	public int selectedPlayer = 2;
	
	public string GameStatus;
	public float CurrentTime;
	public int Objectives;
	public int Horse = 3;
	
	public int level1Reward = 20;
    public int level2Reward = 80;
    public int level3Reward = 80;
    public int level4Reward = 20;
    public int level5Reward = 20;
    public int level6Reward = 20;
	
	public int hurdlesMoney;
	public int policeCount;
	public int armyCount;
	public int tankCount;
	
	public bool reward;
	public bool nextMsg;
	public bool LevelUpdated;
	public bool isFirstTime;
	public bool showAd;
	public bool death;
	
	public int Position;
	public bool Start;
	public bool isGameOver;
	public bool isGameComplete;
	public bool isCaught;
	
	public bool isPause;
	public bool isAttack;

	/// <summary>
	/// The private constructor leaves Instance as the only way to obtain the object.
	/// </summary>
	private GameManager(){}
	
	public static GameManager Instance
	{
		get{
			// The object is created on first access and kept for the rest of the run. It is not a
			// MonoBehaviour, so loading a scene does not reset its values.
			if(instance == null)
			{
				instance = new GameManager();
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Leaves CurrentLevel, selectedPlayer, Horse, the reward values and the remaining flags
	/// untouched, so those carry over into the next attempt.
	/// </summary>
	public void resetValues()
	{
		isGameOver = false;
		isGameComplete = false;
		isCaught = false;
		isPause = false;
		isAttack = false;
		hurdlesMoney = 0;
		Objectives = 0; 
		policeCount = 0;
	    armyCount = 0;
	    tankCount = 0;
	}
}
