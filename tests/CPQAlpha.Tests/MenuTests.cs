/*
 * Tests the main menu and the credits screen in two ways. One launches the built game as its own
 * process and sends real key presses to its window with xdotool. The other works in-process on the
 * shared GameFixture game: it sets the state manager's state and private fields by reflection,
 * then runs single frames with chosen keys held. All in-process tests share one game and the state
 * singletons, so each test first sets the state and menu index it relies on.
 */
using System;
using System.Diagnostics;
using System.Threading;
using CPQAlpha.State;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CPQAlpha.Tests
{
    [Collection("Game")]
    public class MenuTests
    {
        private readonly GameFixture fixture;

        public MenuTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Starts the game as a user does, holds each key in its window for a moment and returns
        /// the exit code.
        /// </summary>
        public static int RunGame(params string[] keys)
        {
            // Standard error is redirected so it can be searched for "Exception" once the game has
            // exited. The working directory is the test output folder, where "dotnet CPQAlpha.dll"
            // is run.
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "CPQAlpha.dll") { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardError = true };
            using (Process game = Process.Start(info))
            {
                // With --sync the search waits until the process shows a visible window. Its
                // output lists one window id per line, and the first is used.
                string window = Xdotool("search --sync --onlyvisible --pid " + game.Id).Split('\n')[0];
                Xdotool("windowfocus --sync " + window);
                foreach (string key in keys)
                {
                    // The pause lets the window come up and the previous key take effect. Keydown
                    // and keyup are 0.2 seconds apart so the key stays held across frames.
                    Thread.Sleep(1000);
                    Xdotool("keydown " + key + " sleep 0.2 keyup " + key);
                }
                // The game gets 20 seconds to end on its own, or the test fails.
                Assert.True(game.WaitForExit(20000), "the game did not end");
                Assert.DoesNotContain("Exception", game.StandardError.ReadToEnd());
                return game.ExitCode;
            }
        }

        /// <summary>
        /// Output is read to the end before waiting, so a full pipe cannot block the child process.
        /// </summary>
        private static string Xdotool(string arguments)
        {
            using (Process process = Process.Start(new ProcessStartInfo("xdotool", arguments) { RedirectStandardOutput = true }))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void TheGameStartsOnPlayAndQuitTwoLinesBelowEndsIt()
        {
            // From Play at index 0, two Downs reach Quit and Return ends the game with exit code
            // 0.
            Assert.Equal(0, RunGame("Down", "Down", "Return"));
        }

        [Fact]
        public void UpAndDownMoveTheSelectionEnterOpensTheCreditsAndEscapeComesBack()
        {
            AState menu = MenuMainState.Get();
            GameStateManager.Get().SetState(menu);
            // The menu singleton keeps its index between tests, so it is reset to 0 here.
            GameFixture.SetField(menu, "menuIndex", 0);
            fixture.Frame(Keys.Down);
            fixture.Frame();
            fixture.Frame(Keys.Down);
            fixture.Frame(Keys.Up);
            // Trace: Down moves 0 to 1, the empty frame releases the key, Down again gives 2, and
            // Up gives 1. Only a new press moves the selection.
            Assert.Equal(1, GameFixture.Field<int>(menu, "menuIndex"));

            // Running the visit twice shows that the credits open and close again after a return,
            // with the same menu instance and index 1 kept.
            for (int visit = 0; visit < 2; ++visit)
            {
                fixture.Frame(Keys.Enter);
                fixture.Frame();
                fixture.Frame();
                Assert.IsType<MenuCreditState>(GameStateManager.Get().State);
                fixture.Frame(Keys.Escape);
                Assert.Same(menu, GameStateManager.Get().State);
                Assert.Equal(1, GameFixture.Field<int>(menu, "menuIndex"));
            }
        }

        [Fact]
        public void AMouseButtonChangedOnTheScreenBeforeDoesNotLeaveTheCredits()
        {
            AState credits = MenuCreditState.Get();
            credits.SetPreviousState(MenuMainState.Get());
            // The left button is stored as pressed, as if left over from the screen before. The
            // real mouse then reads released, and that change must not count as a click that
            // leaves the credits.
            GameFixture.SetField(credits, "previousMouseState", new MouseState(0, 0, 0, ButtonState.Pressed, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
            GameStateManager.Get().SetState(credits);
            fixture.Frame();
            fixture.Frame();
            Assert.Same(credits, GameStateManager.Get().State);
            // Escape leaves the credits for the main menu set as previous state above.
            fixture.Frame(Keys.Escape);
        }
    }
}
