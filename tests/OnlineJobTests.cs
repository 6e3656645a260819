/*
 * Checks the game's online highscores and battle posting against a separate API process that
 * ApiStandIn launches under mono and queries over HTTP. The first test seeds that process with a
 * battle and expects the game to fetch its highscore on its own. The second plays rounds until one
 * scores, then checks that the battle appears on the server only after the game screen closes. The
 * third runs with no server at all and expects the game to keep only its local list. PlayRound
 * drives the input through the static Keyboard, one frame per iteration.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using K2K_PrinoRo.Others;
using K2K_PrinoRo.Screens;
using Killerdata.Domain.Constants;
using Killerdata.Domain.Entities;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace K2K_PrinoRo.Tests
{
    /// <summary>Online: highscore lists from the Killerdata API, battle data posted when the game screen closes.</summary>
    public class OnlineJobTests
    {
        private const string ApiAddress = "http://localhost:5081/";

        [Fact]
        public void TheServersHighscoreListReachesTheGame()
        {
            using (var api = new ApiStandIn())
            {
                // Seeds the server through its own battle endpoint, so the only way this highscore
                // can reach the game is the game's own fetch.
                api.Post(new BattleDataAggregate
                {
                    GameMode = GameModesEnum.MonsterKill.ToString(),
                    Finished = true,
                    Duration = 60000,
                    Highscore = new Highscore { Name = "Remote", Score = 4321 }
                });

                using (var driver = new GameDriver())
                {
                    // Fetched at the start: in the main menu the game holds the list without being asked.
                    driver.Frames(1);
                    driver.ToMainMenu();
                    // Sleeping 20 ms between frames gives about 2 s of real time, because the
                    // fetch completes outside the frame loop.
                    for (int i = 0; i < 100; i++)
                    {
                        Thread.Sleep(20);
                        driver.Frames(1);
                    }
                    // FirstOrDefault leaves null when the game holds no online list, which the
                    // next assert reports.
                    HighscoreAggregate.HighscoreList online = driver.Game.GetHighscores(GameModesEnum.MonsterKill).HighscoreLists
                        .FirstOrDefault(l => l.HighscoreListType == HighscoreListTypes.Online);
                    Assert.NotNull(online);
                    Assert.Contains(online.Highscores, h => h.Name == "Remote" && h.Score == 4321);
                }
            }
        }

        [Fact]
        public void AFinishedMonsterKillGamesBattleDataReachesTheServerWhenTheGameScreenCloses()
        {
            using (var api = new ApiStandIn())
            using (var driver = new GameDriver())
            {
                GameJobTests.StartRound(driver, false, Keys.RightShift);
                driver.Frames(10);
                driver.Press(Keys.Enter);

                // Play rounds (game over -> Restart) until one scores: a round ends with the player's death.
                ScrGame scrGame = null;
                // Stops at the first round whose highscore is above zero, or after 20 rounds; a
                // round that scores 0 is restarted from the game-over screen.
                for (int round = 0; round < 20 && (scrGame == null || scrGame.BattleDataAggregate.Highscore.Score == 0); round++)
                {
                    if (scrGame != null)
                    {
                        // Waits in real time, then runs two frames before Enter picks Restart.
                        Thread.Sleep(600);
                        driver.Frames(2);
                        driver.Press(Keys.Enter);
                    }
                    // Requires a new ScrGame instance, so the finished screen from the last round
                    // is never read a second time.
                    driver.Until(() => driver.Screen is ScrGame && driver.Screen != scrGame);
                    scrGame = (ScrGame)driver.Screen;
                    PlayRound(driver, scrGame);
                }
                BattleDataAggregate battle = scrGame.BattleDataAggregate;
                Assert.True(battle.Highscore.Score > 0, "no round scored");
                // Matches on both name and score, so an unrelated entry on the server cannot pass
                // the check.
                Func<bool> posted = () => api.Highscores().Any(h => h.Name == battle.Highscore.Name && h.Score == battle.Highscore.Score);
                // Checked while the game screen is still open: posting must wait until that screen
                // closes.
                Assert.False(posted(), "posted before the game screen closed");

                Thread.Sleep(600);
                driver.Frames(2);
                // Escape on the game-over screen goes back to the menus, which closes the game
                // screen and sends the battle data.
                driver.Press(Keys.Escape);
                driver.Until(() => driver.Screen is ScrMenus);

                // What was posted: the kills (who, with which weapons, where), the duration, the highscore.
                Assert.True(battle.Duration > 0);
                // A kill with Killed == -1 and a valid Killer must be in the list.
                Assert.Contains(battle.Kills, kill => kill.Killed == -1 && kill.Killer >= 0);
                Assert.All(battle.Kills, kill => Assert.False(string.IsNullOrEmpty(kill.KillerWeapon) || string.IsNullOrEmpty(kill.KilledWeapon)));
                Assert.All(battle.Kills, kill => Assert.True(kill.KilledX != 0 && kill.KilledY != 0 && kill.KillerX != 0 && kill.KillerY != 0));
                // Polls up to 50 times, 100 ms apart (about 5 s), because the post arrives
                // asynchronously.
                for (int i = 0; i < 50 && !posted(); i++)
                {
                    Thread.Sleep(100);
                }
                Assert.True(posted(), "the battle's highscore is not on the server");
                // The appended "\n" lets the expected line match even when it is the last line of
                // the server's output.
                Assert.Contains("finished True, kills " + battle.Kills.Count + "\n", api.Output + "\n");
            }
        }

        [Fact]
        public void WithoutAServerTheGameGoesOnWithItsLocalList()
        {
            // These settings are serialized as XML and given to the game, with one local
            // MonsterKill entry to recognize later.
            var settings = new UserSettings();
            settings.MonsterKillHighscores.Add(new Highscore { Name = "Local", Score = 77 });
            var xml = new MemoryStream();
            new XmlSerializer(typeof(UserSettings)).Serialize(xml, settings);

            // No ApiStandIn is started here, so any request the game makes to the server fails.
            using (var driver = new GameDriver(Encoding.UTF8.GetString(xml.ToArray())))
            {
                GameJobTests.StartRound(driver, false, Keys.RightShift);

                // Leave the game screen at once (pause menu, "To menu"): its battle data goes nowhere.
                driver.Frames(10);
                driver.Press(Keys.Enter);
                driver.Frames(30);
                // Escape opens the pause menu, then Up and Enter choose "To menu".
                driver.Press(Keys.Escape);
                driver.Press(Keys.Up);
                driver.Press(Keys.Enter);
                driver.Until(() => driver.Screen is ScrMenus);
                // Leaves a second of real time, then 30 frames, for a failed fetch to settle
                // before the lists are read.
                Thread.Sleep(1000);
                driver.Frames(30);

                HighscoreAggregate highscores = driver.Game.GetHighscores(GameModesEnum.MonsterKill);
                // Assert.Single fails if an online list appeared alongside the local one.
                HighscoreAggregate.HighscoreList local = Assert.Single(highscores.HighscoreLists);
                Assert.Equal(HighscoreListTypes.Local, local.HighscoreListType);
                Assert.Equal("Local", Assert.Single(local.Highscores).Name);
            }
        }

        /// <summary>Fires, facing the other way every 3 seconds, until the game is over.</summary>
        private static void PlayRound(GameDriver driver, ScrGame scrGame)
        {
            driver.Until(() => scrGame.State == ScrGame.GameStates.Running);
            // Capped at 60 * 300 = 18000 frames, after which the assert below fails if the game is
            // still running.
            for (int frame = 0; scrGame.State != ScrGame.GameStates.GameOver && frame < 60 * 300; frame++)
            {
                // Fire is held for 5 frames and released for 5, giving a fresh press every 10
                // frames.
                Keyboard.SetKey(Keys.RightControl, frame % 10 < 5);
                // Left is held for frames 0 to 3 and Right for frames 180 to 183 of each 360-frame
                // cycle, so the player turns around every 180 frames.
                Keyboard.SetKey(Keys.Left, frame % 360 < 4);
                Keyboard.SetKey(Keys.Right, frame % 360 >= 180 && frame % 360 < 184);
                driver.Frames(1);
            }
            // Releases all three keys, because Keyboard state carries over into later frames and
            // later tests.
            Keyboard.SetKey(Keys.RightControl, false);
            Keyboard.SetKey(Keys.Left, false);
            Keyboard.SetKey(Keys.Right, false);
            Assert.Equal(ScrGame.GameStates.GameOver, scrGame.State);
        }

        /// <summary>The API stand-in (stubs/KillerdataApi) run on the port the tests' App.config gives the game.</summary>
        private sealed class ApiStandIn : IDisposable
        {
            private readonly Process process;
            private readonly List<string> output = new List<string>();

            public ApiStandIn()
            {
                // The executable is found four directories above the test output directory.
                string exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                    "../../../../stubs/KillerdataApi/bin/Debug/net48/KillerdataApi.exe"));
                process = new Process
                {
                    StartInfo = new ProcessStartInfo("mono", "\"" + exe + "\" 5081")
                    {
                        UseShellExecute = false,
                        RedirectStandardOutput = true
                    }
                };
                // Output arrives on another thread, so the list is locked both here and in Output.
                process.OutputDataReceived += (sender, e) => { lock (output) output.Add(e.Data); };
                process.Start();
                process.BeginOutputReadLine();
                // Polls the highscore endpoint until the server answers, so no test talks to it
                // before it is listening.
                for (int i = 0; ; i++)
                {
                    try
                    {
                        Highscores();
                        return;
                    }
                    catch (WebException)
                    {
                        // Gives up after 101 failed attempts, or at once if the process has
                        // exited; Dispose ends it before the WebException is rethrown.
                        if (i == 100 || process.HasExited)
                        {
                            Dispose();
                            throw;
                        }
                        Thread.Sleep(100);
                    }
                }
            }

            public string Output { get { lock (output) return string.Join("\n", output); } }

            public void Post(BattleDataAggregate battle)
            {
                var request = (HttpWebRequest)WebRequest.Create(ApiAddress + "api/battles");
                request.Method = "POST";
                request.ContentType = "application/json";
                using (Stream stream = request.GetRequestStream())
                    new DataContractJsonSerializer(typeof(BattleDataAggregate)).WriteObject(stream, battle);
                // GetResponse sends the request and throws WebException on an error status; the
                // response is only disposed.
                using (request.GetResponse()) { }
            }

            public List<Highscore> Highscores()
            {
                var request = (HttpWebRequest)WebRequest.Create(ApiAddress + "api/highscores/" + GameModesEnum.MonsterKill);
                request.Timeout = 2000;
                using (WebResponse response = request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                    return ((HighscoreAggregate)new DataContractJsonSerializer(typeof(HighscoreAggregate)).ReadObject(stream))
                        .HighscoreLists.Single().Highscores;
            }

            public void Dispose()
            {
                // Kill throws InvalidOperationException when the process has already exited; that
                // case is ignored.
                try { process.Kill(); } catch (InvalidOperationException) { }
                process.WaitForExit(5000);
                process.Dispose();
            }
        }
    }
}
