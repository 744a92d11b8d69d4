/**
 * List of Soung Effects
 */
public enum SoundEffectType
{
	ButtonClick,
	Fail,
	LocalVSEnd,
	TimeUp,
	Blocking,
	CorrectMark,
	GameOver,
	Clock,
	VSAttack,
	WrongMark,
	WinRound,
	NearNoTime
};

/**
 * Game status: Paused, Started or Ended
 */
public enum GameStatus
{
	PAUSED,
	STARTED,
	ENDED
};

/**
 * Game Modes
 */
public enum GameMode
{
	Classic,
	VS,
	ONLINE,
	ONLINE_VS,
	ONLINE_COOP,
	ONLINE_READY,
	SHOP,
	Rank,
	Main,
	AboutUs,
	Language
};

/// <summary>
/// UNKNOWN until a match mode is chosen; COOP is the value the game logic checks.
/// </summary>
public enum OnlineGameMode {
	UNKNOWN,
	COOP,
	VS
};
