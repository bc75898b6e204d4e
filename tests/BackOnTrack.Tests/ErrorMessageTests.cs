using BOT;
using Xunit;

namespace BackOnTrack.Tests
{
    // The last-run error details: an engine code is turned into the key of its message.
    public class ErrorMessageTests
    {
        [Fact]
        public void EachCodeFindsItsMessageAndAnUnknownOneTheGenericMessage()
        {
            Assert.Equal("strBOTError_OptCanceled", ErrorArray.TheOnly.GetResourceKey(BOTError.BOTError_Cancelled));
            Assert.Equal("strBOTError_OptCanceled", ErrorArray.TheOnly.GetResourceKey(BOTError.BOTERROR_USERCANCEL));
            Assert.Equal("strGenericError", ErrorArray.TheOnly.GetResourceKey((BOTError)(-1)));
        }
    }
}
