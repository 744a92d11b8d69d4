/*
 * Builds messages with typed values and reads them back from their string form, and checks how
 * parsing treats a dangling key and empty input.
 */
using Xunit;

public class OMMessageTest
{
	[Fact]
	public void RoundTripKeepsSenderAndTypedValues()
	{
		OMMessage message = new OMMessage("G:1");
		message.AddInteger("round_id", 3);
		message.AddBoolean("i_won", true);
		message.AddString("image_list", "4,1,7");

		OMMessage read = OMMessage.GetMessageObject(message.ToString());

		Assert.Equal("G:1", read.sender);
		Assert.Equal(3, read.GetInteger("round_id"));
		Assert.True(read.GetBoolean("i_won"));
		Assert.Equal("4,1,7", read.GetString("image_list"));
		// A key that was never added reads as -1.
		Assert.Equal(-1, read.GetInteger("missing"));
	}

	[Fact]
	public void TrailingKeyWithoutValueIsDroppedAndEmptyIsNull()
	{
		// After the sender, tokens pair up as key and value; the odd last token has no value, so
		// it is dropped and GetString falls back to the given default.
		OMMessage read = OMMessage.GetMessageObject("G:2-`#score-`#40-`#late");

		Assert.Equal(40, read.GetInteger("score"));
		Assert.Equal("none", read.GetString("late", "none"));
		Assert.Equal("G:2", OMMessage.GetMessageObject("G:2").sender);
		Assert.Null(OMMessage.GetMessageObject(string.Empty));
	}
}
