using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Xunit;

// MonoGame holds one Game per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Fireworks.Tests
{
    /// <summary>
    /// Runs a Game1 frame by frame as its own loop does (SDL events, then a tick), with
    /// virtual pads and key presses fed through the SDL library that MonoGame loads.
    /// </summary>
    sealed class Session : IDisposable
    {
        const string Sdl = "libSDL2-2.0.so.0";
        [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(Sdl)] static extern int SDL_PushEvent(byte[] sdlEvent);

        public const int A = 0, B = 1, X = 2, Y = 3, Back = 4, Start = 6;

        public readonly Game1 Game = new Game1();
        public bool Exited;
        readonly object platform;
        readonly MethodInfo pumpEvents;

        public Session()
        {
            platform = typeof(Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
            pumpEvents = platform.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance);
            // One Update a frame, so a test sees each step of the game.
            Game.IsFixedTimeStep = false;
            Game.Exiting += (sender, e) => Exited = true;
            Frames(1);
        }

        public ScreenManager Screens
        {
            get { return Game.Components.OfType<ScreenManager>().Single(); }
        }

        public List<GameScreen> Stack
        {
            get { return Field<List<GameScreen>>(Screens, "screens"); }
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count && !Exited; i++)
            {
                pumpEvents.Invoke(platform, null);
                Game.RunOneFrame();
            }
        }

        /// <summary>
        /// Runs frames until the condition holds, and fails after a bound.
        /// </summary>
        public void Until(Func<bool> condition)
        {
            for (int i = 0; i < 2000 && !condition(); i++)
                Frames(1);
            Assert.True(condition());
        }

        /// <summary>
        /// Plugs in a virtual game controller, the next free pad.
        /// </summary>
        public IntPtr AttachPad()
        {
            IntPtr pad = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
            Frames(2);
            return pad;
        }

        public void Hold(IntPtr pad, int button, bool down)
        {
            SDL_JoystickSetVirtualButton(pad, button, (byte)(down ? 1 : 0));
            Frames(2);
        }

        public void Press(IntPtr pad, int button)
        {
            Hold(pad, button, true);
            Hold(pad, button, false);
        }

        public void PressSpace()
        {
            foreach (int type in new[] { 0x300, 0x301 })
            {
                byte[] keyEvent = new byte[56];
                BitConverter.GetBytes(type).CopyTo(keyEvent, 0);
                BitConverter.GetBytes(32).CopyTo(keyEvent, 20);
                SDL_PushEvent(keyEvent);
                Frames(2);
            }
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }
}
