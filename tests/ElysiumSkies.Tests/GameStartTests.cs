/*
 * Starts the real game with a fresh GameDriver and runs frames through the loading, splash and
 * title screens, checking that maps loaded and that the back buffer matches the display metrics.
 * It also captures console output to check the mailto link Email.Send writes.
 */
using System;
using System.IO;
using ElysiumSkies.Common.Data;
using ElysiumSkies.Common.Utils;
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
                // The loading screen must appear within 30 seconds; the later waits allow the
                // default 300.
                driver.RunUntilScreen(ScreenNames.LoadingScreen, 30);
                driver.RunUntilScreen(ScreenNames.Splash);
                Assert.NotEmpty(Database.Maps);

                driver.RunUntilScreen(ScreenNames.Title);
                var metrics = Android.Content.Res.Resources.System.DisplayMetrics;
                Assert.Equal(metrics.WidthPixels, driver.Game.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(metrics.HeightPixels, Globals.ResolutionHeight);
            }
        }

        [Fact]
        public void TheErrorReportMailKeepsItsWholeSubjectAndBody()
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                Email.Send("bugs@example.org", "Error & crash", "Steps: 1 # 2?\r\n50%");
            }
            finally
            {
                Console.SetOut(console);
            }

            // Reserved characters in the subject and body are percent-encoded, e.g. a space as
            // %20, & as %26 and CR LF as %0D%0A, so none of them splits the link.
            Assert.Equal("mailto:bugs@example.org?subject=Error%20%26%20crash&body=Steps%3A%201%20%23%202%3F%0D%0A50%25", output.ToString().Trim());
        }
    }
}
