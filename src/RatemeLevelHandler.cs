using System;
using System.Collections.Generic;

// Asks the player for a rating after each few new levels completed.
public class RatemeLevelHandler
{
	static RatemeLevelHandler instance = new RatemeLevelHandler();
	public int levelsPerRating = 3;
	HashSet<string> completedLevels = new HashSet<string>();

	public static RatemeLevelHandler GetInstance()
	{
		return instance;
	}
	public void CompleteLevel(string levelId, Action askForRating)
	{
		if (completedLevels.Add(levelId) && completedLevels.Count % levelsPerRating == 0)
		{
			askForRating();
		}
	}
}
