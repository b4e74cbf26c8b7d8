/// <summary>
/// Shared enumerations: game type, game mode, crate item, boss, and in SuperPuckJamData the
/// equipment slots, goal selector modes and social achievements and leaderboards. MenuScenes passes
/// GameType to StartGame as an int.
/// </summary>
public enum GameType
{
	Classic = 0,
	Casual = 1
}

public enum GameMode
{
	Normal,
	Scripted,
	Projectiles,
	Choice,
	Boss,
	Tutorial,
	Award
}

// values are indices into GameController.items
public enum CrateItem
{
	Pretzel = 0,
	Hoagie = 1,
	Cash = 2
}

public enum Boss
{
	None,
	Goalie,
	Jamboni,
	Blimp
}

namespace SuperPuckJamData
{
	public enum EquipmentSlot
	{
		Head = 0,
		Face = 1,
		Neck = 2,
		Puck = 3
	}

	public enum GoalSelectorMode
	{
		Normal = 0,
		Weekly = 1,
		Events = 2
	}

	public enum SocialAchievement
	{
		Newbie,
		Daily,
		Rat,
		Veteran,
		Shopper,
		GoalGetter,
		Outfitted,
		ComboKing
	}

	public enum SocialLeaderboard
	{
		Score,
		Distance,
		ScoreTotal,
		DistanceTotal,
		ScoreCasual,
		DistanceCasual,
		ScoreTotalCasual,
		DistanceTotalCasual
	}
}
