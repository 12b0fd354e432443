using ElysiumSkies.Common.Data;
using ElysiumSkies.Screens;
using Xunit;

namespace ElysiumSkies.Tests
{
    [Collection("Globals")]
    public class GameStartTests
    {
        [Fact]
        public void TheGameLoadsThenShowsTheSplashAndTheTitle()
        {
            using (var driver = new GameDriver())
            {
                driver.RunUntilScreen(ScreenNames.LoadingScreen, 30);
                driver.RunUntilScreen(ScreenNames.Splash);
                Assert.NotEmpty(Database.Maps);

                driver.RunUntilScreen(ScreenNames.Title);
                var metrics = Android.Content.Res.Resources.System.DisplayMetrics;
                Assert.Equal(metrics.WidthPixels, driver.Game.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(metrics.HeightPixels, Globals.ResolutionHeight);
            }
        }
    }
}
