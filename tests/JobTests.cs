/*
 * Drives a real Game1 through GameDriver, one test per job a player meets: start-up, menus, level
 * select, runs, pause, practice, the trial barrier, finishing, medals, saving and the no-profile
 * notice. Each game lives in a using block, and tests that need two games build them one after the
 * other, since only one Game may exist at a time. Press(key) spends its hold frames plus one
 * released frame, and Press(Keys.Down, 11) moves a menu selection by one entry. Results come from
 * Game1's private fields by name, so renaming such a field fails only when the test runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace TIGLP.Tests
{
    /// <summary>
    /// One test a job of the game, through Game1 as Program runs it.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void StartLoadsEveryAssetShowsPressStartAndPlaysTheMenuSong()
        {
            using (GameDriver game = new GameDriver())
            {
                // Collects every private instance field of the four asset types, so the count
                // below covers all loaded assets without a hand-kept list.
                FieldInfo[] assets = typeof(Game1).GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                    .Where(f => f.FieldType == typeof(Texture2D) || f.FieldType == typeof(SpriteFont) || f.FieldType == typeof(SoundEffect) || f.FieldType == typeof(Song)).ToArray();
                // Expects 57 such fields, so adding or removing a Texture2D, SpriteFont,
                // SoundEffect or Song field in Game1 changes this sum.
                Assert.Equal(48 + 1 + 3 + 5, assets.Length);
                // The driver's constructor has already run one frame, and every asset field must
                // be filled by then.
                Assert.All(assets, f => Assert.NotNull(f.GetValue(game.Game)));
                Assert.Equal("Menu", game.State);
                Assert.True(game.Get<bool>("showPressStart"));
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                Assert.Same(game.Get<Song>("menutrack"), MediaPlayer.Queue.ActiveSong);
            }
        }

        [Fact]
        public void SpaceLeavesThePressStartScreenWithTheLocalProfileSaving()
        {
            using (GameDriver game = new GameDriver())
            {
                // The GamerServices collection returns a signed-in profile only for
                // PlayerIndex.One, and this keyboard Space must leave the press-start screen with
                // saving on and no disabled-profile notice, unlike the second-pad test below.
                game.Press(Keys.Space);
                game.Frames(5);
                Assert.False(game.Get<bool>("showPressStart"));
                Assert.False(game.Get<bool>("doNotSave"));
                Assert.False(game.Get<bool>("showDisabledProfile"));
            }
        }

        [Fact]
        public void MenuMovesOpensMedalsAndStatsAndExits()
        {
            using (GameDriver game = new GameDriver())
            {
                bool exited = false;
                // The Exiting handler records whether choosing the last entry ends the game.
                game.Game.Exiting += (sender, e) => exited = true;
                game.Press(Keys.Space);
                // Selection starts at 1 after the press-start screen, so one move down lands on 2,
                // the medals entry.
                game.Press(Keys.Down, 11);
                Assert.Equal(2, game.Get<int>("menuSelection"));
                game.Press(Keys.Space);
                Assert.True(game.Get<bool>("showMedals"));
                game.Press(Keys.B);
                Assert.False(game.Get<bool>("showMedals"));
                // B closed the medals screen without moving the selection, so the next move down
                // reaches 3, the stats entry.
                game.Press(Keys.Down, 11);
                game.Press(Keys.Space);
                Assert.True(game.Get<bool>("showStats"));
                game.Press(Keys.B);
                Assert.False(game.Get<bool>("showStats"));
                game.Press(Keys.Up, 11);
                Assert.Equal(2, game.Get<int>("menuSelection"));
                // From 2, four moves would reach 6, but the trial menu has five entries and the
                // selection stops at 5; the full-version menu in RuleTests stops at 4.
                game.Press(Keys.Down, 11);
                game.Press(Keys.Down, 11);
                game.Press(Keys.Down, 11);
                game.Press(Keys.Down, 11);
                Assert.Equal(5, game.Get<int>("menuSelection"));
                Assert.False(exited);
                // In the trial the fifth entry quits, so Exiting fires on this Space.
                game.Press(Keys.Space);
                Assert.True(exited);
            }
        }

        [Fact]
        public void BuyInTheTrialShowsTheBuyErrorFromMenuPauseAndBarrier()
        {
            using (GameDriver game = new GameDriver())
            {
                game.Press(Keys.Space);
                // Three moves from 1 reach entry 4, the trial's buy entry, which raises
                // showBuyError; B clears it.
                for (int i = 0; i < 3; i++)
                    game.Press(Keys.Down, 11);
                game.Press(Keys.Space);
                Assert.True(game.Get<bool>("showBuyError"));
                game.Press(Keys.B);
                Assert.False(game.Get<bool>("showBuyError"));

                // Three moves up bring the selection back to 1 before StartLevel presses its
                // Spaces.
                game.Press(Keys.Up, 11);
                game.Press(Keys.Up, 11);
                game.Press(Keys.Up, 11);
                game.StartLevel(1);
                // The level opens on its pause menu, as no pad is connected; two moves down from
                // Resume reach that menu's buy entry.
                game.Press(Keys.Down, 11);
                game.Press(Keys.Down, 11);
                game.Press(Keys.Space);
                Assert.True(game.Get<bool>("showBuyError"));
                game.Press(Keys.B);
                Assert.False(game.Get<bool>("showBuyError"));

                // With the spikes gone the run cannot crash, and the barrier is put at x 430, a
                // little past the x of 400 where the player stands in RuleTests, so its message
                // comes within ten frames.
                game.Get<IList>("spikes").Clear();
                game.Set("barrierPosition", new Vector2(430, -5));
                game.Until(() => game.Get<bool>("barrierMessage"), 10);
                game.Frames(1);
                game.Press(Keys.Space);
                Assert.True(game.Get<bool>("showBuyError"));
                game.Press(Keys.B);
                Assert.False(game.Get<bool>("showBuyError"));
            }
        }

        [Fact]
        public void LevelSelectStartsLevelTwoAndKeepsTheOthersLockedInTheTrial()
        {
            using (GameDriver game = new GameDriver())
            {
                game.Press(Keys.Space);
                // The first Space leaves the press-start screen and the second opens level select.
                game.Press(Keys.Space);
                Assert.True(game.Get<bool>("levelSelect"));
                // Entry 2 is locked in the trial: Space on it keeps level select open, so the next
                // move reaches entry 3, whose Space leaves the state on Menu too.
                game.Press(Keys.Down, 11);
                game.Press(Keys.Space);
                game.Press(Keys.Down, 11);
                Assert.Equal(3, game.Get<int>("menuSelection"));
                game.Press(Keys.Space);
                Assert.Equal("Menu", game.State);
                game.Press(Keys.B);
                Assert.False(game.Get<bool>("levelSelect"));

                // Reopening level select and pressing Space starts entry 1, which is level 2: the
                // state goes through preGame, the fade reaches full, and only then does the Game
                // state begin.
                game.Press(Keys.Space);
                game.Press(Keys.Space);
                Assert.Equal("preGame", game.State);
                game.Until(() => game.Get<float>("fadeColourAlpha") >= 1f, 100);
                game.Until(() => game.State == "Game", 100);
                Assert.Equal(2, game.Get<int>("levelNumb"));
                Assert.Equal(1, game.Get<int>("attempt"));
                Assert.Same(game.Get<Song>("soundtrack2"), MediaPlayer.Queue.ActiveSong);
            }
        }

        [Fact]
        public void RunSpawnsJumpsLandsCrashesRestartsAndFlipsGravity()
        {
            using (GameDriver game = new GameDriver())
            {
                // Three Spaces: leave press-start, open level select, start entry 1.
                game.Press(Keys.Space);
                game.Press(Keys.Space);
                game.Press(Keys.Space);
                game.Until(() => game.State == "Game", 200);
                // The Game state begins with the course still spawning: songSpawn is set and no
                // spike exists yet, and spikes appear once songSpawn clears.
                Assert.True(game.Get<bool>("songSpawn"));
                Assert.Empty(game.Get<List<Spike>>("spikes"));
                game.Until(() => !game.Get<bool>("songSpawn"), 300);
                Assert.NotEmpty(game.Get<List<Spike>>("spikes"));
                // The level opens paused without a pad, so Resume is needed before the run moves.
                game.Resume();

                game.Frames(6);
                game.Press(Keys.Space);
                Assert.Equal(1, game.Player.numbJumps);
                game.Frames(5);
                // Y grows downward and the player rests at 500 on the floor, so Y below 450 five
                // frames after the jump shows it rising.
                Assert.True(game.Player.position.Y < 450);

                // Left running, the course ends the attempt: a crash spreads 51 particles, and the
                // restart raises attempt to 2 and clears crashed before the course spawns again.
                game.Until(() => game.Get<bool>("crashed"), 100);
                Assert.Equal(51, game.Get<List<Particle>>("particles").Count);
                game.Until(() => game.Get<int>("attempt") == 2, 100);
                Assert.False(game.Get<bool>("crashed"));
                game.Until(() => !game.Get<bool>("songSpawn"), 300);
                Assert.NotEmpty(game.Get<List<Spike>>("spikes"));

                // On the cleared course a block added at (600, 500) through Game1's own block
                // method is the one thing to land on; after the jump the player must rest on it at
                // Y 451, where the floor would give 500.
                game.ClearCourse();
                game.Call("block", 600, 500);
                game.Press(Keys.Space);
                game.Until(() => game.Player.position.Y == 451 && !game.Player.jump, 40);

                // Setting imaginaryMove to 14580 moves the run to where gravity flips: invert is
                // still off after three frames and on after the fourth, and the player then
                // settles at Y 300, the inverted resting place also seen in RuleTests.
                game.Set("imaginaryMove", 14580);
                game.Frames(3);
                Assert.False(game.Get<bool>("invert"));
                game.Frames(1);
                Assert.True(game.Get<bool>("invert"));
                game.Until(() => game.Player.position.Y == 300 && !game.Player.jump, 40);
            }
        }

        [Fact]
        public void PauseMenuResumesTheRunAndFadesBackToTheMenu()
        {
            using (GameDriver game = new GameDriver())
            {
                game.StartLevel(1);
                // StartLevel leaves the level paused, so imaginaryMove holds still for ten frames
                // and grows only after Resume.
                int move = game.Get<int>("imaginaryMove");
                game.Frames(10);
                Assert.Equal(move, game.Get<int>("imaginaryMove"));
                game.Resume();
                game.Frames(10);
                Assert.True(game.Get<int>("imaginaryMove") > move);
            }
            using (GameDriver game = new GameDriver())
            {
                game.StartLevel(1);
                // The second pause entry leaves the level: pausedFade starts at once, and within
                // 100 frames the state is back on Menu with the menu song.
                game.Press(Keys.Down, 11);
                game.Press(Keys.Space);
                Assert.True(game.Get<bool>("pausedFade"));
                game.Until(() => game.State == "Menu", 100);
                Assert.Same(game.Get<Song>("menutrack"), MediaPlayer.Queue.ActiveSong);
            }
        }

        [Fact]
        public void PracticeDropsFlagsRestartsAtTheChosenOneAndEndsOnBack()
        {
            using (GameDriver game = new GameDriver())
            {
                game.StartLevel(1);
                game.Resume();
                // Each Y drops one practice flag and ten are the most, so the eleventh press adds
                // none and flagsLeft ends at 0.
                for (int i = 0; i < 11; i++)
                    game.Press(Keys.Y);
                Assert.True(game.Get<bool>("practiceMode"));
                Assert.Same(game.Get<Song>("practiceTrack"), MediaPlayer.Queue.ActiveSong);
                Assert.Equal(10, game.Get<List<Flag>>("flags").Count);
                Assert.Equal(0, game.Get<int>("flagsLeft"));
                // origImaginaryMove keeps the run's imaginaryMove at each flag, indexed like the
                // flags.
                List<int> flagMoves = game.Get<List<int>>("origImaginaryMove");

                // A crash in practice restarts at the last flag, index 9, and both imaginaryMove
                // and the player's position come back to what that flag stored.
                game.Until(() => game.Get<bool>("crashed"), 100);
                game.Until(() => !game.Get<bool>("crashed"), 100);
                Assert.Equal(9, game.Get<int>("flagNumb"));
                Assert.Equal(flagMoves[9], game.Get<int>("imaginaryMove"));
                Assert.Equal(game.Player.origPosition[9], game.Player.position);

                // N steps to the flag before and M to the one after; each time the expected move
                // is that flag's stored one plus 10, unlike the exact value after a crash restart.
                game.Press(Keys.N);
                Assert.Equal(8, game.Get<int>("flagNumb"));
                Assert.Equal(flagMoves[8] + 10, game.Get<int>("imaginaryMove"));
                game.Press(Keys.M);
                Assert.Equal(9, game.Get<int>("flagNumb"));
                Assert.Equal(flagMoves[9] + 10, game.Get<int>("imaginaryMove"));

                // Back does not end practice at once: it stays on until the next crash restart,
                // which clears the flags and gives back all ten.
                game.Press(Keys.Back);
                Assert.True(game.Get<bool>("practiceMode"));
                game.Until(() => game.Get<bool>("crashed"), 100);
                game.Until(() => !game.Get<bool>("crashed"), 100);
                Assert.False(game.Get<bool>("practiceMode"));
                Assert.Empty(game.Get<List<Flag>>("flags"));
                Assert.Equal(10, game.Get<int>("flagsLeft"));
            }
        }

        [Fact]
        public void TrialBarrierStopsLevelTwoKeepsItsProgressAndBReturnsToTheMenu()
        {
            using (GameDriver game = new GameDriver())
            {
                game.StartLevel(1);
                game.Resume();
                // ClearCourse leaves nothing to crash into, so the run goes on until the trial
                // barrier stops it and pauses the game.
                game.ClearCourse();
                game.Until(() => game.Get<bool>("barrierMessage"), 2000);
                Assert.True(game.Get<bool>("paused"));
                float progress = game.Get<float>("noFlagProgress2");
                // Level 2's progress is imaginaryMove over 51700, so a move of 25850 would give
                // 0.5; the barrier must come past 0.3.
                Assert.Equal(game.Get<int>("imaginaryMove") / 51700f, progress);
                Assert.True(progress > 0.3f);
                game.Frames(1);
                // B on the barrier message returns to the menu, and the progress reached is kept.
                game.Press(Keys.B);
                game.Until(() => game.State == "Menu", 100);
                Assert.Equal(progress, game.Get<float>("noFlagProgress2"));
            }
        }

        [Fact]
        public void FinishingALevelCelebratesSetsFullProgressUnlocksItsMedalAndReturnsToTheMenu()
        {
            // IsTrialMode is false for this game; in the trial the barrier test shows the run
            // stopped partway.
            using (GameDriver game = new GameDriver(trial: false))
            {
                game.StartLevel(1);
                game.Resume();
                game.ClearCourse();
                // After ClearCourse, block 0 is the finish block; moving it to x 8520 brings it to
                // the player within ten frames.
                game.Get<List<Block>>("blocks")[0].position.X = 8520;
                game.Until(() => game.Player.finished, 10);
                // By the time the celebration passes half alpha, progress is full at 1, medal4 is
                // set and the medal notice is up; the menu and its song follow.
                game.Until(() => game.Get<float>("finishAlpha") > 0.5f, 400);
                Assert.Equal(1f, game.Get<float>("noFlagProgress2"));
                Assert.True(game.Get<bool>("medal4"));
                Assert.True(game.Get<bool>("medalUnlock"));
                game.Until(() => game.State == "Menu", 500);
                Assert.Same(game.Get<Song>("menutrack"), MediaPlayer.Queue.ActiveSong);
            }
        }

        [Fact]
        public void HundredthAttemptUnlocksMedalTwoAndTheMedalsScreenCoversTheLockedOnes()
        {
            using (GameDriver game = new GameDriver())
            {
                game.StartLevel(1);
                game.Resume();
                // Setting attempt to 99 makes the next crash restart the 100th attempt, which sets
                // medal2 but not medal1, and its notice reaches full alpha within 20 frames.
                game.Set("attempt", 99);
                game.Until(() => game.Get<int>("attempt") == 100, 200);
                Assert.True(game.Get<bool>("medal2"));
                Assert.False(game.Get<bool>("medal1"));
                game.Until(() => game.Get<float>("medalAlpha") >= 1f, 20);
            }
            using (GameDriver game = new GameDriver())
            {
                // A new game with medal2 set opens the medals screen, runs 60 frames, then renders
                // it.
                game.Set("medal2", true);
                game.Press(Keys.Space);
                game.Press(Keys.Down, 11);
                game.Press(Keys.Space);
                game.Frames(60);
                Color[] screen = game.Render();
                // Pixels are indexed y * 1280 + x, so these read (255, 300), (255, 440) and (240,
                // 440); the test takes row 300 as a locked medal and row 440 as an unlocked one,
                // and the two on row 440 must match and differ from row 300.
                Color locked = screen[300 * 1280 + 255];
                Color unlocked = screen[440 * 1280 + 255];
                Assert.NotEqual(locked, unlocked);
                Assert.Equal(screen[440 * 1280 + 240], unlocked);
            }
        }

        [Fact]
        public void ChosenDeviceGetsTheSaveOnRestartAndANewGameLoadsItBack()
        {
            // WithDataFolder points XDG_DATA_HOME at a new temporary folder, so the storage
            // device's SavedGames folder lives under home and is deleted afterwards.
            GameDriver.WithDataFolder(home =>
            {
                using (GameDriver game = new GameDriver())
                {
                    // Start on the first pad goes through Run(), and the storage selector hands
                    // back its one device at once.
                    game.PressStartOnPad();
                    Assert.NotNull(game.Get<StorageDevice>("device"));
                    game.StartLevel(1);
                    // One jump, then attempt 99 so the next restart is the 100th; by then the save
                    // file must be in the TIGLP container under SavedGames.
                    game.Frames(6);
                    game.Press(Keys.Space);
                    game.Set("attempt", 99);
                    game.Until(() => game.Get<int>("attempt") == 100, 200);
                    Assert.True(File.Exists(Path.Combine(home, "SavedGames", "TIGLP", "GameDataTIGLP.sav")));
                }
                using (GameDriver game = new GameDriver())
                {
                    // The second game loads that file after its own Start press: the one jump and
                    // medal2 come back, and totalAttempts is 1 though attempt was set to 99.
                    game.PressStartOnPad();
                    Assert.Equal(1, game.Player.numbJumps);
                    Assert.Equal(1, game.Get<int>("totalAttempts"));
                    Assert.True(game.Get<float>("noFlagProgress2") > 0);
                    Assert.True(game.Get<bool>("medal2"));
                    Assert.False(game.Get<bool>("medal1"));
                }
            });
        }

        [Fact]
        public void PadWithoutAProfileShowsTheNoticeAndTurnsSavingOff()
        {
            using (GameDriver game = new GameDriver())
            {
                // Start is pressed on the second of two pads, so controller becomes
                // PlayerIndex.Two; the GamerServices collection returns no profile there, and the
                // notice shows, saving turns off and no device is chosen.
                game.PressStartOnPad(2);
                Assert.Equal(PlayerIndex.Two, game.Get<PlayerIndex>("controller"));
                Assert.True(game.Get<bool>("showDisabledProfile"));
                Assert.True(game.Get<bool>("doNotSave"));
                Assert.Null(game.Get<StorageDevice>("device"));
                game.Frames(1);
                // Space closes the notice, but saving stays off.
                game.Press(Keys.Space);
                Assert.False(game.Get<bool>("showDisabledProfile"));
                Assert.True(game.Get<bool>("doNotSave"));
            }
        }

        [Fact]
        public void LevelsThreeAndFourSpawnTheirOwnCoursesAndRunTheirOwnTriggers()
        {
            using (GameDriver game = new GameDriver(trial: false))
            {
                // Entry 2 starts level 3 with its own song and course, whose first spike is at
                // (1500, 500).
                game.StartLevel(2);
                Assert.Equal(3, game.Get<int>("levelNumb"));
                Assert.Same(game.Get<Song>("soundtrack3"), MediaPlayer.Queue.ActiveSong);
                Assert.Equal(new Vector2(1500, 500), game.Get<List<Spike>>("spikes")[0].position);
                game.Resume();
                game.ClearCourse();

                // Each imaginaryMove set jumps to a trigger of level 3: at 16290 a black rectangle
                // shows, and once the background fade ends showBg is off.
                game.Set("imaginaryMove", 16290);
                game.Until(() => game.Get<bool>("showBlackRect"), 3);
                game.Until(() => !game.Get<bool>("fadeBg"), 30);
                Assert.False(game.Get<bool>("showBg"));

                // At 18140 blocks start to fall and the second background shows; a block added
                // then moves down 13 per frame, so from 500 it is at 539 after three frames.
                game.Set("imaginaryMove", 18140);
                game.Until(() => game.Get<bool>("blocksFall"), 3);
                Assert.True(game.Get<bool>("showBg2"));
                game.Call("block", 345, 500);
                Block falling = game.Get<List<Block>>("blocks").Last();
                game.Frames(3);
                Assert.Equal(500 + 3 * 13, falling.position.Y);

                // At 33590 falling stops and blocks rise: a block added at 500 is at 1250 after
                // the next frame and then climbs back until it lands at 500.
                game.Set("imaginaryMove", 33590);
                game.Until(() => game.Get<bool>("blocksRise"), 3);
                Assert.False(game.Get<bool>("blocksFall"));
                game.Call("block", 1300, 500);
                Block rising = game.Get<List<Block>>("blocks").Last();
                game.Frames(1);
                Assert.Equal(1250, rising.position.Y);
                game.Until(() => rising.landed, 60);
                Assert.Equal(500, rising.position.Y);
            }
            using (GameDriver game = new GameDriver(trial: false))
            {
                // Entry 3 starts level 4, whose course comes mirrored as RuleTests checks, so its
                // first block sits at Y 450.
                game.StartLevel(3);
                Assert.Equal(4, game.Get<int>("levelNumb"));
                Assert.Same(game.Get<Song>("soundtrack4"), MediaPlayer.Queue.ActiveSong);
                Assert.Equal(new Vector2(1450, 500), game.Get<List<Spike>>("spikes")[0].position);
                Assert.Equal(new Vector2(4050, 450), game.Get<List<Block>>("blocks")[0].position);
                game.Resume();
                game.Frames(6);
                game.Press(Keys.Space);
                // Right after the jump press the player is at Y 300, and the floor's Y is past 550
                // until gravity exceeds 1, when it is back at exactly 550.
                Assert.Equal(300, game.Player.position.Y);
                Assert.True(game.Get<Vector2>("floorPosition").Y > 550);
                game.Until(() => game.Player.gravity > 1, 20);
                Assert.Equal(550, game.Get<Vector2>("floorPosition").Y);
            }
        }
    }
}
