using Xunit;

namespace Tests
{
    public class RulesTests
    {
        [Theory]
        [InlineData(1023, "1023")]
        [InlineData(1536, "1.50K")]
        [InlineData(2 * 1024 * 1024, "2.00M")]
        [InlineData(3.0 * 1024 * 1024 * 1024, "3.00B")]
        public void MoneyIsShownIn1024Steps(double amount, string shown) => Assert.Equal(shown, Store.GetFileSize(amount));
    }
}
