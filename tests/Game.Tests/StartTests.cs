using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void RegisterLogsInAndOpensTheMenu()
        {
            using (var play = new Play())
            {
                Assert.Equal("LoginScene", play.Scene);
                play.Register();
                Assert.Contains("text CoinsText: 0", play.Show());
            }
        }
    }
}
