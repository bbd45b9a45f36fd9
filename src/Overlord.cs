using UnityEngine;

/// <summary>
/// What the menu sets before the Game Screen.
/// </summary>
public class Overlord : MonoBehaviour
{
	private static Overlord instance;

	public int currentLevel;
	public int tutorialPhase;
	public bool inTutorial;
	public bool isCustomLevel;
	public int currentCustomLevel;
	public string customLevelPath;
	public bool isDesktop;
	public bool hasCompletedThirdLevelFirstPhase;

	void Awake()
	{
		instance = this;
	}

	public static Overlord Instance
	{
		get { return instance; }
	}
}
