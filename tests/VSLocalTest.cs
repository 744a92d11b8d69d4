/*
 * Plays a local two-player game. Plain taps score for player 1 and taps marked right score for
 * player 2. A wrong tap locks a player for about a second. Lock buttons appear later in a round
 * and block the other side for about three seconds. Two round wins bring up the end board.
 */
using UnityEngine;
using Xunit;

public class VSLocalTest : TestGame
{
	private static void WinRoundAsPlayer1()
	{
		Do("tap Diff1", "tap Diff2", "tap Diff3");
		Wait(2.1f);
	}

	[Fact]
	public void TwoPlayersFindWrongTapsLocksAndTheEndBoard()
	{
		Start();
		Do("click MainGUI ClickVSGame");
		Wait(2.1f);

		Do("tap Diff1", "tap Diff2 right", "tap Diff3");
		Assert.Equal(2, Game.player1RoundRecord);
		Assert.Equal(1, Game.player2RoundRecord);
		// After a wrong click, player 1's tap on Diff4 is ignored until 1.1 s have passed.
		Do("mouse 100 300", "click VSLocalGUI PlayerWrongClick", "tap Diff4");
		Assert.Equal(2, Game.player1RoundRecord);
		Wait(1.1f);
		Do("tap Diff4");
		Assert.Equal(1, Game.player1WinCount);
		// Player 1's won round fills the first star with player 1's image.
		Assert.Equal("imgStarPlayer1", Screen<VSLocalGUI>().imgStar[0].renderer.material.mainTexture.name);

		Wait(2.1f);
		Assert.False(Active("btnLockPlayer1"));
		Wait(20);
		Assert.True(Active("btnLockPlayer1") && Active("btnLockPlayer2"));
		// Player 1's lock blocks player 2's tap, and the lock is gone after 3.1 s.
		Do("click VSLocalGUI PlayerOneLockClick", "tap Diff1 right");
		Assert.Equal(0, Game.player2RoundRecord);
		Assert.False(Active("btnLockPlayer2"));
		Wait(3.1f);
		Do("tap Diff1 right");
		Assert.Equal(1, Game.player2RoundRecord);

		Do("tap Diff2", "tap Diff3", "tap Diff4");
		Wait(2.1f);
		WinRoundAsPlayer1();
		Assert.True(Active("VSEndBoardGUI"));
		VSEndBoardGUI end = Screen<VSEndBoardGUI>();
		Assert.Equal(end.player1.transform.position, end.objWin.transform.position);
		Assert.Equal(end.player2.transform.position, end.objLose.transform.position);

		// Replay sets both win counts back to zero and closes the end board.
		Do("click VSEndBoardGUI ClickReplayGame");
		Assert.Equal(0, Game.player1WinCount);
		Assert.Equal(0, Game.player2WinCount);
		Assert.False(Active("VSEndBoardGUI"));
	}
}
