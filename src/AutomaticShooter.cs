/*
 * Fires timed shots from a per-level JSON file of numbered patterns: once shooting starts, each
 * frame fires the due entries of the current pattern, then moves to the next pattern number.
 */
using UnityEngine;
using SimpleJSON;
using Controller;

public class AutomaticShooter : MonoBehaviour
{
	public TextAsset jsonFile;
	SimpleJSON.JSONNode jsonData;

	public int spawnIndex;

	int pattern_to_spawn;

	const int _WAIT_TIME = 0;
	const int _TYPE = 1;
	const int _DIR = 2;

	public bool canAutomaticShoot ;
	public int shooterID;
	public int rotation;
	// Use this for initialization
	void Start ()
	{
		jsonFile = Resources.Load<TextAsset> ("Levels/Automatic Shooter/patterns-"+Overlord.Instance.currentLevel);

		pattern_to_spawn = 1;

		jsonData = JSON.Parse (jsonFile.text);

		// For example, shooter 1 gets 0 and shooter 3 gets 180.
		rotation = ((shooterID-1) * 90) % 360;
	}



	// Update is called once per frame
	void Update ()
	{

		// Shooting switches on the first frame a cinematic runs and stays on.
		if ( !canAutomaticShoot && Controller.Game_C.Instance.inCinematic)
		{
			canAutomaticShoot = true;
			Debug.Log (Controller.Game_C.Instance.songPosition);
		}
		if ( canAutomaticShoot)
		{
			CheckForNextShooting (pattern_to_spawn.ToString());
			 
		}


	}

	void CheckForNextShooting (string id)
	{

		float songPosition = Game_C.Instance.songPosition;
		for ( int i = spawnIndex; i < jsonData[id].Count ; i++)
		{
			// An entry fires 0.3 seconds after its listed time; later entries wait for a later
			// frame.
			if ( songPosition < jsonData [id] [i] [_WAIT_TIME].AsFloat +0.3f)
				return;
			
			
			ShootInDirection (i,id);
			// Lets a partly fired pattern resume here next frame without repeating shots.
			spawnIndex = i + 1;
		}


		// Reached only when every remaining entry has fired.
		GetNextPatternToSpawn ();
		spawnIndex = 0;
	}

	void ShootInDirection(int index ,  string patternID)
	{
		string type = jsonData [patternID] [index] [ _TYPE].Value ;

		if ( type == "enemy")
		{
			string direction = jsonData [patternID] [index] [_DIR].Value.ToUpper ();
			Enums.Direction dir = Helper.String_To_Direction (direction);
			Enums.Direction rotatedDir = Helper.AddRotationToDirection ( dir , rotation);
			this.GetComponent<Player.Model> ().Shoot (rotatedDir);}
	}



	void GetNextPatternToSpawn ()
	{
		pattern_to_spawn++;
	}
}
