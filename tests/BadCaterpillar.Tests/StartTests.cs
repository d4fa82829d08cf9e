using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BadCaterpillar.Tests
{
    [Collection("Game1")]
    public class StartTests
    {
        [Fact]
        public void Job1_SplashIntroAndTitlePassByTheirTimers()
        {
            float introSeen = 0;
            new GameScript()
                .Until(() => Program.CurrentGameMode == Game1.GameMode.IntroEnemies)
                .Do(() => introSeen = Program.ElapsedTime)
                .Until(() => Program.CurrentGameMode == Game1.GameMode.TitleScreen)
                .Frames(5)
                .Do(() => Assert.Equal(Game1.GameMode.TitleScreen, Program.CurrentGameMode))
                .Run();
            Assert.True(introSeen > 0);
        }
    }
}
