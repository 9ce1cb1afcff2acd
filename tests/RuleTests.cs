/*
 * Checks the rules the jobs rest on: obstacle fading, the player's jump and fall, pixel collision,
 * level-four mirroring and row placement, the practice restore, the full-version menu and reading
 * a short save. The fading test builds obstacles with null textures and updates them by hand;
 * every other test opens a GameDriver for a running Game1, whose keyboard, loaded texture data or
 * private members it uses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace TIGLP.Tests
{
    /// <summary>
    /// The rules that the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Screen rectangle passed to each Update, the same 1280 by 720 that GameDriver.Render
        /// draws.
        /// </summary>
        static readonly Rectangle bounds = new Rectangle(0, 0, 1280, 720);

        [Fact]
        public void ObstaclesFadeInOnScreenAndOutNearTheLeftEdge()
        {
            // All four start at x 1190, inside the 1280-wide bounds, so they fade in and out on
            // the same updates.
            Block block = new Block(null, 1190, 500);
            Spike spike = new Spike(null, 1190, 500);
            Pit pit = new Pit(null, 1190);
            Flag flag = new Flag(null, new Vector2(1190, 500), 0, null);
            Action update = () =>
            {
                block.Update(null, bounds);
                spike.Update(null, bounds);
                pit.Update(null, bounds);
                flag.Update(null, bounds);
            };

            for (int i = 0; i < 2; i++)
                update();
            // fade is not set while fading in: after two updates none has it.
            Assert.False(block.fade || spike.fade || pit.fade || flag.fade);
            for (int i = 0; i < 6; i++)
                update();
            // After eight updates the block, spike and pit are at 120 in each channel while the
            // flag is already white; after fifteen all four are at 255.
            Color half = new Color(120, 120, 120, 120);
            Assert.Equal(new[] { half, half, half, Color.White }, new[] { block.colour, spike.colour, pit.colour, flag.colour });
            for (int i = 0; i < 7; i++)
                update();
            Color full = new Color(255, 255, 255, 255);
            Assert.Equal(new[] { full, full, full, full }, new[] { block.colour, spike.colour, pit.colour, flag.colour });
            Assert.False(block.fade || spike.fade || pit.fade || flag.fade);

            // Fading out starts on the update after the block's X drops below 200, and 13 more
            // updates take all four to zero in each channel with fade cleared again.
            while (block.position.X >= 200)
                update();
            update();
            Assert.True(block.fade && spike.fade && pit.fade && flag.fade);
            for (int i = 0; i < 13; i++)
                update();
            Color gone = new Color(0, 0, 0, 0);
            Assert.Equal(new[] { gone, gone, gone, gone }, new[] { block.colour, spike.colour, pit.colour, flag.colour });
            Assert.False(block.fade || spike.fade || pit.fade || flag.fade);
        }

        [Fact]
        public void PlayerJumpsFallsAndLandsUprightAndInverted()
        {
            // The driver is opened for its keyboard: Player.Update sees the Space held through it.
            using (GameDriver game = new GameDriver())
            {
                Player player = new Player(PlayerIndex.One);
                // With spaceReleased2 false and Space held, six updates make no jump and the
                // seventh does.
                player.spaceReleased2 = false;
                game.Hold(Keys.Space);
                for (int i = 0; i < 6; i++)
                    player.Update(null, bounds);
                Assert.False(player.jump);
                player.Update(null, bounds);
                Assert.True(player.jump);
                game.Release(Keys.Space);

                float top = player.position.Y;
                while (player.jump)
                {
                    player.Update(null, bounds);
                    top = Math.Min(top, player.position.Y);
                }
                // Upright, the player rests at (400, 500); the peak must be 90 to 100 above it,
                // and landing restores Y 500, rotation 0 and one counted jump.
                Assert.InRange(top, 400, 410);
                Assert.Equal(new Vector2(400, 500), player.position);
                Assert.Equal(0, player.rotation);
                Assert.Equal(1, player.numbJumps);

                // Inverted, the resting Y is 300 and the jump goes downward, reaching 390 to 400
                // before coming back to 300.
                player.invert = true;
                player.position.Y = 300;
                game.Hold(Keys.Space);
                player.Update(null, bounds);
                game.Release(Keys.Space);
                float bottom = player.position.Y;
                while (player.jump)
                {
                    player.Update(null, bounds);
                    bottom = Math.Max(bottom, player.position.Y);
                }
                Assert.InRange(bottom, 390, 400);
                Assert.Equal(300, player.position.Y);
                Assert.Equal(new Rectangle(400, 300, 50, 20), player.bottomRect);

                player.invert = false;
                // A fall from Y -3000 starting at gravity 0 checks the speed the player ends with:
                // gravity must be between 40 and 41.3 on landing, and it still lands at exactly
                // 500.
                player.position.Y = -3000;
                player.jump = true;
                player.gravity = 0;
                while (player.jump)
                    player.Update(null, bounds);
                Assert.InRange(player.gravity, 40, 41.3f);
                Assert.Equal(500, player.position.Y);
            }
        }

        [Fact]
        public void CollisionNeedsOpaquePixelsOfBothShapesInTheOverlap()
        {
            using (GameDriver game = new GameDriver())
            {
                // Pixel data comes from the loaded textures, so this test needs the game's
                // content.
                Color[] playerData = game.Get<Color[]>("playerTextureData");
                Color[] spikeData = game.Get<Color[]>("spikeTextureData");
                Color[] invertedSpikeData = game.Get<Color[]>("invertSpikeTextureData");
                Rectangle shape = new Rectangle(0, 0, 50, 50);
                // The obstacle's shape stays at the origin and the player's 50 by 50 rectangle is
                // placed at (x, y); a hit needs opaque pixels of both in the overlap.
                Func<Color[], int, int, bool> hits = (data, x, y) => (bool)game.Call("IntersectPixels", shape, data, new Rectangle(x, y, 50, 50), playerData);

                Assert.True(hits(spikeData, 0, 0));
                // At (-40, -40) and (-40, 40) the overlap is the obstacle's top-left or
                // bottom-left 10 by 10 corner: the upright spike hits only at the bottom-left and
                // the inverted one only at the top-left, and at (60, 0) the rectangles do not
                // meet.
                Assert.False(hits(spikeData, -40, -40));
                Assert.True(hits(spikeData, -40, 40));
                Assert.False(hits(spikeData, 60, 0));
                Assert.False(hits(invertedSpikeData, -40, 40));
                Assert.True(hits(invertedSpikeData, -40, -40));
            }
        }

        [Fact]
        public void LevelFourMirrorsBlocksAndSpikesAndRowsMirrorOnEveryLevel()
        {
            using (GameDriver game = new GameDriver())
            {
                List<Block> blocks = game.Get<List<Block>>("blocks");
                List<Spike> spikes = game.Get<List<Spike>>("spikes");
                // On the level the game starts with, block(100, 50) and spike(100, 0) keep their
                // Y.
                game.Call("block", 100, 50);
                game.Call("spike", 100, 0);
                Assert.Equal(new[] { 50f, 0f }, new[] { blocks.Last().position.Y, spikes.Last().position.Y });

                // On level 4 both become 500 minus the given Y: 50 gives 450 and 0 gives 500.
                game.Set("levelNumb", 4);
                game.Call("block", 100, 50);
                game.Call("spike", 100, 0);
                Assert.Equal(new[] { 450f, 500f }, new[] { blocks.Last().position.Y, spikes.Last().position.Y });

                game.Set("levelNumb", 2);
                blocks.Clear();
                spikes.Clear();
                // blockH and spikeH fill 4325 to 4425 every 50, three items each, and even on
                // level 2 their Y is mirrored the same way: 145 gives 355.
                game.Call("blockH", 4325, 4425, 145);
                game.Call("spikeH", 4325, 4425, 145);
                Vector2[] row = { new Vector2(4325, 355), new Vector2(4375, 355), new Vector2(4425, 355) };
                Assert.Equal(row, blocks.Select(b => b.position));
                Assert.Equal(row, spikes.Select(s => s.position));
            }
        }

        [Fact]
        public void PracticeRestoresEveryObjectAndPlacesTheOtherFlagsOnTheCourse()
        {
            using (GameDriver game = new GameDriver())
            {
                game.StartLevel(1);
                game.Resume();
                // Flags are dropped at two points of the run with frames between them, so their
                // stored states differ.
                game.Frames(5);
                game.Press(Keys.Y);
                game.Frames(19);
                game.Press(Keys.Y);
                game.Frames(5);
                List<Flag> flags = game.Get<List<Flag>>("flags");

                // Hold with a single frame, not Press, makes the checks see the state on the frame
                // of the jump back to flag 0, before another frame moves the course.
                game.Hold(Keys.N);
                game.Frames(1);
                Assert.Equal(0, game.Get<int>("flagNumb"));
                // Every block, spike and pit must be back at the position, alpha and, where
                // stored, fade held at index 0.
                Assert.All(game.Get<List<Block>>("blocks"), b => Assert.Equal((b.origPosition[0], b.origAlpha[0], b.origFade[0]), (b.position, b.alphaValue, b.fade)));
                Assert.All(game.Get<List<Spike>>("spikes"), s => Assert.Equal((s.origPosition[0], s.origAlpha[0], s.origFade[0]), (s.position, s.alphaValue, s.fade)));
                Assert.All(game.Get<List<Pit>>("pits"), p => Assert.Equal((p.origPosition[0], p.origAlpha[0]), (p.position, p.alphaValue)));
                Assert.Equal(flags[0].origPosition, flags[0].position);
                List<int> moves = game.Get<List<int>>("origImaginaryMove");
                // The later flag stays ahead on the course: its stored position moves right by the
                // gap in imaginaryMove between the two flags, so a gap of 100 moves it 100
                // further.
                Assert.Equal(flags[1].origPosition + new Vector2(moves[1] - moves[0], 0), flags[1].position);
                Assert.Equal(game.Get<List<float>>("origBarrierX")[0], game.Get<Vector2>("barrierPosition").X);
            }
        }

        [Fact]
        public void FullVersionMenuHasFourEntriesAndTheFourthExits()
        {
            using (GameDriver game = new GameDriver(trial: false))
            {
                bool exited = false;
                game.Game.Exiting += (sender, e) => exited = true;
                game.Press(Keys.Space);
                for (int i = 0; i < 4; i++)
                    game.Press(Keys.Down, 11);
                Assert.Equal(4, game.Get<int>("menuSelection"));
                game.Press(Keys.Space);
                Assert.True(exited);
            }
        }

        [Fact]
        public void SaveThatEndsBeforeTheLevelFourFieldsLoadsThemAtZero()
        {
            GameDriver.WithDataFolder(home =>
            {
                // The save goes where the storage device looks: SavedGames under XDG_DATA_HOME, in
                // the TIGLP container.
                string folder = Directory.CreateDirectory(Path.Combine(home, "SavedGames", "TIGLP")).FullName;
                using (BinaryWriter writer = new BinaryWriter(File.Create(Path.Combine(folder, "GameDataTIGLP.sav"))))
                {
                    // Six bools with only the third true, then 40 and 7 as ints and four floats of
                    // 0.25; the file ends there.
                    for (int i = 0; i < 6; i++)
                        writer.Write(i == 2);
                    writer.Write(40);
                    writer.Write(7);
                    for (int i = 0; i < 4; i++)
                        writer.Write(0.25f);
                }
                using (GameDriver game = new GameDriver())
                {
                    // These fields lie past the file's end, so set in memory first they show
                    // whether the load resets them to zero and false.
                    game.Set("practiceProgress4", 0.5f);
                    game.Set("medal8", true);
                    // The selector completes at once, so the device is set directly without a pad
                    // press and GetSavedData reads the file right away.
                    game.Set("device", StorageDevice.EndShowSelector(StorageDevice.BeginShowSelector(PlayerIndex.One, null, null)));
                    game.Call("GetSavedData");
                    // The third bool lands in medal3, 40 in numbJumps, 7 in totalAttempts and 0.25
                    // in noFlagProgress3; the missing fields load as zero and no disabled-device
                    // notice is raised.
                    Assert.True(game.Get<bool>("medal3"));
                    Assert.Equal(40, game.Player.numbJumps);
                    Assert.Equal(7, game.Get<int>("totalAttempts"));
                    Assert.Equal(0.25f, game.Get<float>("noFlagProgress3"));
                    Assert.Equal(0f, game.Get<float>("practiceProgress4"));
                    Assert.False(game.Get<bool>("medal8"));
                    Assert.False(game.Get<bool>("showDisabledDevice"));
                }
            });
        }
    }
}
