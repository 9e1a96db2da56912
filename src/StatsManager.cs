/*
 * Fills the stats page text fields based on how far GameData.currentFloatingPage is from -2.
 * Between 0.05 and 1.5 away, every change of that value writes random numbers and clears
 * isUpdated. Within 0.05, it writes the real GameData totals once, until the page moves away
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsManager : MonoBehaviour
{

	public Text statHintsAvailable;
	public Text statSecretsFound;
	public Text statLevelsCompleted;
	public Text statTimeWasted;
	public Text secretText;
	private int secretNumber = 42;
	private float lastFloatingChapter = 0.0f;
	private bool isUpdated = false;

	void Update ()
	{
		if(System.Math.Abs(GameData.currentFloatingPage + 2) > 0.05f && System.Math.Abs(GameData.currentFloatingPage + 2) < 1.5f)
		{
			if(!Mathf.Approximately(GameData.currentFloatingPage, lastFloatingChapter))
			{
				// The integer Random.Range excludes its maximum, so this gives 1 to 8, and the
				// doubled value is an even number from 2 to 16.
				var hintsAvailableNumber = Random.Range (1, 9);
				this.statHintsAvailable.text = ((hintsAvailableNumber + hintsAvailableNumber) + ""); 
				hintsAvailableNumber = Random.Range (0, 7);
				// The second number is drawn from above the first, so the shown count stays below
				// its total.
				this.statSecretsFound.text = (hintsAvailableNumber + "/" + Random.Range (1 + hintsAvailableNumber, 9));
				hintsAvailableNumber = Random.Range (0, 90);
				this.statLevelsCompleted.text = (hintsAvailableNumber + "/" + Random.Range (1 + hintsAvailableNumber, 99));
				this.statTimeWasted.text = (Random.Range (10, 99) + "h " + Random.Range (10, 59) + "m");
				isUpdated = false;
			}
			Debug.Log("IN STATS MANAGER !");
		}
		lastFloatingChapter = GameData.currentFloatingPage;
		if (!isUpdated &&  System.Math.Abs(GameData.currentFloatingPage + 2) <= 0.05f) {
			Debug.Log("IN STATS MANAGER @");
			// The outer test allows exactly 0.05 but this one does not, so at that value nothing
			// is written and isUpdated stays false.
			if(System.Math.Abs(GameData.currentFloatingPage + 2) < 0.05f)
			{
				this.statHintsAvailable.text = "" + GameData.hintsAvailable;
				var secretsFoundNumber = 0;
				foreach(bool useless  in GameData.eggStatus)
					if(useless)
						secretsFoundNumber++;
				
				// Every true entry is counted, but the total shown is the array length minus one.
				this.statSecretsFound.text = (secretsFoundNumber + "/" + (GameData.eggStatus.Length - 1));
				
				var levelsCompletedNumber = 0;
				var totalLevels = 0;
				// Both loops start at index 1, so row 0 and column 0 are never counted. Only a
				// value of 1 counts as completed.
				for(var i = 1; i < GameData.chapterStars.Length; i++)
				{
					for(var j = 1; j < GameData.chapterStars [i].Length; j++)
					{
						totalLevels++;
						if(GameData.chapterStars [i] [j] == 1)
							levelsCompletedNumber++;
					}
				}
				
				this.statLevelsCompleted.text = (levelsCompletedNumber + "/" + totalLevels);
				
				// 7380 seconds gives 2h and 3m, because the remainder after full hours is 180
				// seconds.
				this.statTimeWasted.text = ((int)(GameData.totalTimeWasted / 3600) + "h " + (int)(GameData.totalTimeWasted % 3600) / 60 + "m");
				Debug.Log ("Updating Stats......");
				secretText.text = GetSecretNumber ();
				isUpdated = true;
			}}
	}

	private string GetSecretNumber()
	{

		// Each cast gives a random letter from 'A' to 'Y', since 90 is excluded. With 600 seconds
		// played, the numbers are 10 * 43 = 430 and 600 * 42 = 25200.
		return "#" + ((char)Random.Range (65, 90)) + ((int)GameData.totalTimeWasted / 60)*(secretNumber+1) + ((char)Random.Range (65, 90)) + ((char)Random.Range (65, 90)) + 
			((int)GameData.totalTimeWasted)*(secretNumber) + ((char)Random.Range (65, 90)) + ((char)Random.Range (65, 90))
			;
	}
}
