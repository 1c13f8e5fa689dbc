using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using KnightOfMirror;
using TormeBex;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Buttons of SDL's game controller layout, as the virtual pad takes them.
    public enum PadButton { A = 0, B = 1, X = 2, Y = 3, Back = 4, Start = 6, DPadUp = 11, DPadDown = 12, DPadLeft = 13, DPadRight = 14 }

    // A virtual gamepad through SDL, which MonoGame's GamePad reads like a real one.
    public class VirtualPad
    {
        [DllImport("libSDL2-2.0.so.0")] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport("libSDL2-2.0.so.0")] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport("libSDL2-2.0.so.0")] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport("libSDL2-2.0.so.0")] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        readonly IntPtr handle;

        public VirtualPad()
        {
            int index = SDL_JoystickAttachVirtual(1, 6, 15, 0);
            Assert.True(index >= 0);
            handle = SDL_JoystickOpen(index);
            Assert.NotEqual(IntPtr.Zero, handle);
        }

        public void Set(PadButton button, bool down)
        {
            SDL_JoystickSetVirtualButton(handle, (int)button, (byte)(down ? 1 : 0));
        }

        // Axis 0 is the left stick's X, 1 its Y (SDL's Y grows downwards).
        public void SetAxis(int axis, short value)
        {
            SDL_JoystickSetVirtualAxis(handle, axis, value);
        }
    }

    // The program as Program.Main starts it, with a script that runs once a frame after the
    // game's own Update. The script yields once a frame; the run ends when it finishes.
    public class GameRun : Game1
    {
        public readonly List<VirtualPad> Pads = new List<VirtualPad>();
        public int Frame;
        IEnumerator<bool> script;
        readonly int frameLimit;

        public GameRun(int pads, int frameLimit = 20000, bool antialiasing = false)
        {
            for (int i = 0; i < pads; i++)
                Pads.Add(new VirtualPad());
            // Frames as fast as the machine allows; llvmpipe's 4x antialiasing halves that, so
            // only the start test keeps it.
            IsFixedTimeStep = false;
            var graphics = (GraphicsDeviceManager)Services.GetService(typeof(IGraphicsDeviceManager));
            graphics.SynchronizeWithVerticalRetrace = false;
            if (!antialiasing)
                graphics.PreparingDeviceSettings += (s, e) => e.GraphicsDeviceInformation.PresentationParameters.MultiSampleCount = 0;
            this.frameLimit = frameLimit;
        }

        public GameCore Core
        {
            get { return (GameCore)typeof(Game1).GetField("gameCore", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this); }
        }

        public void Play(Func<GameRun, IEnumerable<bool>> scriptOf)
        {
            script = scriptOf(this).GetEnumerator();
            Run();
            Assert.True(Frame < frameLimit, "the script did not finish in " + frameLimit + " frames: " + CurrentTask + " " + Core.taskBattle.battleStatus);
        }

        // MonoGame is made for one game a process: it deletes a GL context only when the next
        // one is made (after SDL has quit, that next SDL no longer knows it, so it is dropped
        // here), and shuts OpenAL down without letting the next game start it again.
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            var stale = typeof(Microsoft.Xna.Framework.Graphics.GraphicsDevice).GetField("_disposeContexts", BindingFlags.NonPublic | BindingFlags.Static);
            ((List<IntPtr>)stale.GetValue(null)).Clear();
            var soundState = typeof(Microsoft.Xna.Framework.Audio.SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static);
            soundState.SetValue(null, Enum.ToObject(soundState.FieldType, 0));
        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            Frame++;
            if (!script.MoveNext() || Frame >= frameLimit)
                Exit();
        }

        // Frames to wait until the condition holds.
        public IEnumerable<bool> WaitUntil(Func<bool> condition)
        {
            while (!condition())
                yield return true;
        }

        public IEnumerable<bool> Wait(int frames)
        {
            for (int i = 0; i < frames; i++)
                yield return true;
        }

        // Press and release a button on a pad, a few frames each.
        public IEnumerable<bool> Tap(PadButton button, int pad = 0)
        {
            Pads[pad].Set(button, true);
            foreach (bool f in Wait(3)) yield return f;
            Pads[pad].Set(button, false);
            foreach (bool f in Wait(3)) yield return f;
        }

        // Until the task manager has faded into the given task.
        public IEnumerable<bool> WaitForTask(object task)
        {
            return WaitUntil(() => CurrentTask == task && Core.taskManager.GetStatus() == TaskManagerStatus.None);
        }

        // A private field of one of the game's objects.
        public static object Get(object owner, string field)
        {
            return owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }

        // Whether a task's AudioManager has a cue of that name playing or played.
        public static bool Played(AudioManager audioManager, string cue)
        {
            return ((System.Collections.Hashtable)Get(audioManager, "audio")).ContainsKey(cue);
        }

        // From the boot screen to the title, pad 0 taking control.
        public IEnumerable<bool> ToTitle()
        {
            foreach (bool f in WaitUntil(() => Frame > 2)) yield return f;
            foreach (bool f in Tap(PadButton.A)) yield return f;
            foreach (bool f in WaitForTask(Core.taskTitle)) yield return f;
        }

        // From the boot screen through the menus to the battle-level screen.
        public IEnumerable<bool> ToBattleLevel()
        {
            foreach (bool f in ToTitle()) yield return f;
            foreach (bool f in Tap(PadButton.A)) yield return f;
            foreach (bool f in WaitForTask(Core.taskInstruction)) yield return f;
            for (int page = 0; page < 6; page++)
                foreach (bool f in Tap(PadButton.A)) yield return f;
            foreach (bool f in WaitForTask(Core.taskStory)) yield return f;
            foreach (bool f in Tap(PadButton.A)) yield return f;
            foreach (bool f in WaitForTask(Core.taskBattleLevel)) yield return f;
        }

        // On into the first battle.
        public IEnumerable<bool> ToBattle()
        {
            foreach (bool f in ToBattleLevel()) yield return f;
            foreach (bool f in Tap(PadButton.A)) yield return f;
            foreach (bool f in WaitForTask(Core.taskBattle)) yield return f;
        }

        public object CurrentTask
        {
            get { return typeof(TaskManager).GetField("taskCurrent", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Core.taskManager); }
        }
    }
}
