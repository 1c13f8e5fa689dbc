/*
 * Starts the program with zero, one or two virtual pads and taps through the screens before a
 * battle: the boot screen, the title list and credits, the instruction pages, the story, the
 * battle-level screen and the marketplace request in trial mode. Each test runs a fresh GameRun
 * whose script yields a frame at a time. Checks read the current task and private fields of the
 * task objects by reflection, and sound cues through Played. Some checks run inside the script;
 * others run after Play returns, on the state the run stopped in.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using TormeBex;
using Xunit;

namespace Game.Tests
{
    // The screens before the battle, driven through the game's own input from the program's start.
    public class MenuTests
    {
        [Fact]
        public void TheProgramStartsOnTheBootScreenWithEveryAssetLoaded()
        {
            // This is the only test that keeps antialiasing. With no pads and 30 idle frames, the
            // game must still be on its boot task.
            using (GameRun run = new GameRun(0, antialiasing: true))
            {
                run.Play(g => g.Wait(30));
                Assert.Same(run.Core.taskStartup, run.CurrentTask);
                // Every public field of GameCore whose type is a class, strings excepted, must be
                // set by then.
                foreach (var field in typeof(GameCore).GetFields())
                {
                    if (field.FieldType.IsClass && field.FieldType != typeof(string))
                        Assert.True(field.GetValue(run.Core) != null, field.Name + " is not set");
                }
            }
        }

        [Fact]
        public void AButtonOnTheSecondPadMakesItTheControllingPlayer()
        {
            using (GameRun run = new GameRun(2))
            {
                run.Play(g => SecondPad(g));
                // The controlling index is the second player's, the pad that pressed first.
                Assert.Equal(PlayerIndex.Two, run.Core.currentPlayerIndex);
                Assert.Same(run.Core.taskInstruction, run.CurrentTask);
            }
        }

        static IEnumerable<bool> SecondPad(GameRun g)
        {
            foreach (bool f in g.Wait(3)) yield return f;
            // B on the second pad at the boot screen must take control and move on to the title.
            foreach (bool f in g.Tap(PadButton.B, 1)) yield return f;
            foreach (bool f in g.WaitForTask(g.Core.taskTitle)) yield return f;
            // The first pad no longer drives the menu.
            foreach (bool f in g.Tap(PadButton.A, 0)) yield return f;
            // After A on the first pad, 90 frames must pass with the title still current.
            foreach (bool f in g.Wait(90)) yield return f;
            Assert.Same(g.Core.taskTitle, g.CurrentTask);
            foreach (bool f in g.Tap(PadButton.A, 1)) yield return f;
            foreach (bool f in g.WaitForTask(g.Core.taskInstruction)) yield return f;
        }

        [Fact]
        public void TitleListMovesOpensAndClosesTheCreditsAndQuits()
        {
            using (GameRun run = new GameRun(1))
            {
                // Finished is set only if the script reaches its last line.
                bool finished = false;
                run.Play(g => Title(g, () => finished = true));
                // The quit row ended the game before the script could finish.
                Assert.False(finished);
                Assert.Same(run.Core.taskTitle, run.CurrentTask);
            }
        }

        static IEnumerable<bool> Title(GameRun g, System.Action finished)
        {
            foreach (bool f in g.ToTitle()) yield return f;
            TaskTitle title = g.Core.taskTitle;
            UserInterfaceBase list = (UserInterfaceBase)GameRun.Get(title, "uiList");
            UserInterfaceBase credits = (UserInterfaceBase)GameRun.Get(title, "uiText");

            // Up on the first row stays there, silent.
            foreach (bool f in g.Tap(PadButton.DPadUp)) yield return f;
            // Up on the top row plays no click and keeps select at 0. Down plays the click and
            // moves to row 1.
            Assert.False(GameRun.Played(title.audioManager, "se_system_click"));
            Assert.Equal(0, GameRun.Get(list, "select"));
            foreach (bool f in g.Tap(PadButton.DPadDown)) yield return f;
            Assert.True(GameRun.Played(title.audioManager, "se_system_click"));
            Assert.Equal(1, GameRun.Get(list, "select"));

            // The credits row opens the credits; A or B closes them.
            foreach (PadButton close in new[] { PadButton.A, PadButton.B })
            {
                // Row 1 stays selected after the credits close, so each A reopens them. The loop
                // closes them once with A and once with B.
                foreach (bool f in g.Tap(PadButton.A)) yield return f;
                Assert.Equal(UserInterfaceStatus.Show, credits.status & UserInterfaceStatus.Show);
                Assert.Equal(UserInterfaceStatus.None, list.status & UserInterfaceStatus.Show);
                foreach (bool f in g.Tap(close)) yield return f;
                Assert.Equal(UserInterfaceStatus.None, credits.status & UserInterfaceStatus.Show);
                // The list must be active again once the credits are hidden.
                Assert.NotEqual(UserInterfaceStatus.None, list.status & UserInterfaceStatus.Active);
            }

            // The last row quits.
            foreach (bool f in g.Tap(PadButton.DPadDown)) yield return f;
            // Down reaches the last row and A quits. The run ends before the five frames of
            // waiting pass, so finished is never called.
            foreach (bool f in g.Tap(PadButton.A)) yield return f;
            foreach (bool f in g.Wait(5)) yield return f;
            finished();
        }

        [Fact]
        public void InstructionPagesGoForwardOnAAndBackOnBAndTheLastOneOpensTheStory()
        {
            using (GameRun run = new GameRun(1))
            {
                run.Play(g => Instruction(g));
                Assert.Same(run.Core.taskStory, run.CurrentTask);
            }
        }

        static IEnumerable<bool> Instruction(GameRun g)
        {
            foreach (bool f in g.ToTitle()) yield return f;
            foreach (bool f in g.Tap(PadButton.A)) yield return f;
            foreach (bool f in g.WaitForTask(g.Core.taskInstruction)) yield return f;
            TaskInstruction instruction = g.Core.taskInstruction;

            // B on the first page leaves it at page 0.
            foreach (bool f in g.Tap(PadButton.B)) yield return f;
            Assert.Equal(0, GameRun.Get(instruction, "instructionPage"));
            foreach (bool f in g.Tap(PadButton.A)) yield return f;
            Assert.Equal(1, GameRun.Get(instruction, "instructionPage"));
            foreach (bool f in g.Tap(PadButton.B)) yield return f;
            Assert.Equal(0, GameRun.Get(instruction, "instructionPage"));
            // Pages 1 to 5 each take one A, and the task stays the same through page 5.
            for (int page = 1; page <= 5; page++)
            {
                foreach (bool f in g.Tap(PadButton.A)) yield return f;
                Assert.Equal(page, GameRun.Get(instruction, "instructionPage"));
            }
            Assert.Same(instruction, g.CurrentTask);
            // One more A leaves for the story, six A taps in all from page 0, as ToBattleLevel
            // counts them.
            foreach (bool f in g.Tap(PadButton.A)) yield return f;
            foreach (bool f in g.WaitForTask(g.Core.taskStory)) yield return f;
        }

        [Fact]
        public void StoryOpensTheBattleLevelScreenWhichOpensTheFirstBattle()
        {
            using (GameRun run = new GameRun(1))
            {
                run.Play(g => g.ToBattle());
                Assert.Same(run.Core.taskBattle, run.CurrentTask);
                // The first battle's opponent must be GameObjectAi_ID0000.
                Assert.IsType<GameObjectAi_ID0000>(run.Core.taskBattle.gameObjectRightSide);
            }
        }
    
        [Fact]
        public void InTrialModeXOpensTheMarketplaceOnlyForASignedInControllingPlayer()
        {
            try
            {
                using (GameRun run = new GameRun(1))
                    run.Play(g => Marketplace(g));
            }
            finally
            {
                // Sign-ins are static, so signing everyone out in the finally keeps them from
                // reaching later tests.
                Gamer.SignOutAllForTest();
            }
        }

        static IEnumerable<bool> Marketplace(GameRun g)
        {
            foreach (bool f in g.ToTitle()) yield return f;
            UserInterfaceBase list = (UserInterfaceBase)GameRun.Get(g.Core.taskTitle, "uiList");
            // Requests are counted from here, so only this script's taps count.
            int requests = Guide.MarketplaceRequests;

            // Nobody signed in: X is swallowed and the menu still works.
            foreach (bool f in g.Tap(PadButton.X)) yield return f;
            // With nobody signed in, X adds no request, and down still moves the list to row 1.
            Assert.Equal(requests, Guide.MarketplaceRequests);
            foreach (bool f in g.Tap(PadButton.DPadDown)) yield return f;
            Assert.Equal(1, GameRun.Get(list, "select"));

            // Another player signed in is not the controlling one.
            Gamer.SignInForTest(PlayerIndex.Two);
            // Pad 0 took control in ToTitle, so the second player's sign-in still gives no
            // request.
            foreach (bool f in g.Tap(PadButton.X)) yield return f;
            Assert.Equal(requests, Guide.MarketplaceRequests);

            Gamer.SignInForTest(PlayerIndex.One);
            foreach (bool f in g.Tap(PadButton.X)) yield return f;
            // Once the first player signs in, X makes one request for that player. Trial mode
            // stays on, the list keeps row 1 and the title stays current.
            Assert.Equal(requests + 1, Guide.MarketplaceRequests);
            Assert.Equal(PlayerIndex.One, Guide.MarketplacePlayer);
            Assert.True(Guide.IsTrialMode);
            Assert.Equal(1, GameRun.Get(list, "select"));
            Assert.Same(g.Core.taskTitle, g.CurrentTask);
        }
    }
}
