using pledit.CommonUse;
using Xunit;

namespace pledit.Tests
{
    // The checks the analysis dialogs run on what the user types before they start a computation.
    public class InputCheckTests
    {
        [Theory]
        [InlineData("12.5", 0)]
        [InlineData("", 1)]
        [InlineData("-3", 2)]
        [InlineData("1a", 3)]
        [InlineData("007", 4)]
        [InlineData("0.000", 5)]
        [InlineData("123456789", 5)]
        public void TimePointIsCheckedAsTheAnalysisDialogsRead(string input, int expected)
        {
            Assert.Equal(expected, StrOper.IfValidTimePoint(input));
        }
    }
}
