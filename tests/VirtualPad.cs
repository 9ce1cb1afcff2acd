using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;

namespace TIGLP.Tests
{
    /// <summary>
    /// A game controller that SDL adds inside the game's process (there is no gamepad here).
    /// MonoGame registers it when its Run() loop polls SDL's events.
    /// </summary>
    sealed class VirtualPad : IDisposable
    {
        public const int Start = 6;

        const string sdl = "libSDL2-2.0.so.0";

        [DllImport(sdl)]
        static extern int SDL_JoystickAttachVirtual(int type, int axes, int buttons, int hats);

        [DllImport(sdl)]
        static extern int SDL_JoystickDetachVirtual(int index);

        [DllImport(sdl)]
        static extern IntPtr SDL_JoystickOpen(int index);

        [DllImport(sdl)]
        static extern void SDL_JoystickClose(IntPtr joystick);

        [DllImport(sdl)]
        static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        readonly int index;
        readonly IntPtr handle;

        /// <summary>
        /// Attach after the Game is created, once SDL is initialised.
        /// </summary>
        public VirtualPad()
        {
            index = SDL_JoystickAttachVirtual(1, 6, 15, 0);
            handle = SDL_JoystickOpen(index);
        }

        public void Set(int button, bool down)
        {
            SDL_JoystickSetVirtualButton(handle, button, (byte)(down ? 1 : 0));
        }

        public void Dispose()
        {
            SDL_JoystickClose(handle);
            SDL_JoystickDetachVirtual(index);
        }
    }

    /// <summary>
    /// Acts on each frame of a game driven by Run(), and exits it when the script returns false.
    /// </summary>
    sealed class FrameScript : GameComponent
    {
        readonly Func<int, bool> step;
        int frame;

        public FrameScript(Game game, Func<int, bool> step)
            : base(game)
        {
            this.step = step;
        }

        public override void Update(GameTime gameTime)
        {
            Game.SuppressDraw();
            if (!step(frame++))
                Game.Exit();
        }
    }
}
