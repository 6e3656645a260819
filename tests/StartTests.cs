using K2K_PrinoRo.Screens;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace K2K_PrinoRo.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartGoesThroughLoadingStartScreenAndCreditsToTheMainMenu()
        {
            using (var driver = new GameDriver())
            {
                driver.Frames(1);
                Assert.IsType<ScrLoad>(driver.Screen);
                driver.ToMainMenu();
            }
        }
    }
}
