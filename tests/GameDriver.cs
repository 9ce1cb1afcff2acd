using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

// Only one Game may exist at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TIGLP.Tests
{
    /// <summary>
    /// Runs a real Game1 frame by frame under Xvfb, holds keys as a player does, and reads the
    /// game's private state back.
    /// </summary>
    sealed class GameDriver : IDisposable
    {
        /// <summary>
        /// MonoGame's own list of held keys, which the game's platform hands to Keyboard.
        /// </summary>
        static List<Keys> HeldKeys
        {
            get { return (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
        }

        public readonly Game1 Game;
        readonly List<VirtualPad> pads = new List<VirtualPad>();

        public GameDriver(bool trial = true)
        {
            Guide.IsTrialMode = trial;
            Game = new Game1();
            HeldKeys.Clear();
            Game.IsFixedTimeStep = false;
            Frames(1);
        }

        public T Get<T>(string field)
        {
            return (T)Field(field).GetValue(Game);
        }

        public void Set(string field, object value)
        {
            Field(field).SetValue(Game, value);
        }

        static FieldInfo Field(string name)
        {
            return typeof(Game1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
        }

        public Player Player
        {
            get { return Get<Player>("player"); }
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Game.SuppressDraw();
                Game.RunOneFrame();
            }
        }

        /// <summary>
        /// Runs frames until the condition holds, failing after the given number.
        /// </summary>
        public void Until(Func<bool> condition, int limit = 3000)
        {
            for (int i = 0; !condition(); i++)
            {
                Assert.True(i < limit, "condition not reached in " + limit + " frames");
                Frames(1);
            }
        }

        public void Hold(Keys key)
        {
            HeldKeys.Add(key);
        }

        public void Release(Keys key)
        {
            HeldKeys.Remove(key);
        }

        /// <summary>
        /// Presses a key for one frame and releases it for the next.
        /// </summary>
        public void Press(Keys key, int frames = 1)
        {
            Hold(key);
            Frames(frames);
            Release(key);
            Frames(1);
        }

        public string State
        {
            get { return Get<object>("gameState").ToString(); }
        }

        /// <summary>
        /// Leaves the press-start screen with Space, then opens level select and starts the given
        /// entry (1 to 3), and runs until its course has spawned.
        /// </summary>
        public void StartLevel(int entry)
        {
            Press(Keys.Space);
            Press(Keys.Space);
            for (int i = 1; i < entry; i++)
                Press(Keys.Down, 11);
            Press(Keys.Space);
            Until(() => State == "Game" && !Get<bool>("songSpawn"), 500);
        }

        /// <summary>
        /// Picks Resume on the pause menu that a level opens with when no pad is connected.
        /// </summary>
        public void Resume()
        {
            Assert.True(Get<bool>("paused"));
            Press(Keys.Space);
            Assert.False(Get<bool>("paused"));
        }

        /// <summary>
        /// Attaches the given number of pads and presses Start on the last of them through Run(),
        /// until the press-start screen is left and any load is done; the game then goes on
        /// frame by frame with the pads connected.
        /// </summary>
        public void PressStartOnPad(int count = 1)
        {
            for (int i = 0; i < count; i++)
                pads.Add(new VirtualPad());
            Game.Components.Add(new FrameScript(Game, frame =>
            {
                pads[count - 1].Set(VirtualPad.Start, frame == 3);
                return frame < 5 || Get<bool>("showPressStart") || Get<bool>("GameLoadRequested");
            }));
            Game.Run();
        }

        /// <summary>
        /// Runs the body with the local application data folder, where the storage device lives,
        /// pointed at a new temporary folder, which it is handed.
        /// </summary>
        public static void WithDataFolder(Action<string> body)
        {
            string folder = Path.Combine(Path.GetTempPath(), "TIGLP.Tests." + Guid.NewGuid());
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
            try
            {
                body(folder);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Takes the spikes and pits off the course and keeps only its last block, the one that
        /// marks the finish.
        /// </summary>
        public void ClearCourse()
        {
            Get<List<Spike>>("spikes").Clear();
            Get<List<Pit>>("pits").Clear();
            List<Block> blocks = Get<List<Block>>("blocks");
            blocks.RemoveRange(0, blocks.Count - 1);
        }

        /// <summary>
        /// Draws one frame into a render target and returns its pixels.
        /// </summary>
        public Color[] Render()
        {
            using (RenderTarget2D target = new RenderTarget2D(Game.GraphicsDevice, 1280, 720))
            {
                Game.GraphicsDevice.SetRenderTarget(target);
                typeof(Game1).GetMethod("Draw", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Game, new object[] { new GameTime() });
                Game.GraphicsDevice.SetRenderTarget(null);
                Color[] pixels = new Color[1280 * 720];
                target.GetData(pixels);
                return pixels;
            }
        }

        public object Call(string method, params object[] arguments)
        {
            return typeof(Game1).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).Invoke(Game, arguments);
        }

        public void Dispose()
        {
            HeldKeys.Clear();
            pads.ForEach(pad => pad.Dispose());
            Game.Dispose();
            // MonoGame deletes a disposed game's GL context in its Run() loop, which RunOneFrame()
            // never reaches; left over, the next game's Run() crashes deleting it.
            typeof(GraphicsDevice).GetMethod("DisposeContexts", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            Guide.IsTrialMode = true;
        }
    }
}
