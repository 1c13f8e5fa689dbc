/*
 * Drives whole battle turns from the program's start with one virtual pad, reading private fields
 * by reflection to check the grid, pointer, action count, life, hit combination and score. Each
 * test hands a script to Play, which starts a fresh GameRun. The script yields once a frame and
 * chains helpers: ToBattle reaches the battle, Command picks an attack, then taps flip the 5x5
 * grid until the actions are spent and the battle status moves on. Grids are 25 ints in row-major
 * order, with cell (x, y) at index x + y * 5. Flipped and Solve work out flips away from the game,
 * to predict or plan the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using TormeBex;
using Xunit;

namespace Game.Tests
{
    // The battle against the first opponent, from the program's start, with the pad.
    public class BattleTests
    {
        static TaskBattle Battle(GameRun g) { return g.Core.taskBattle; }
        static GameObjectActor Player(GameRun g) { return g.Core.taskBattle.gameObjectLeftSide; }
        static GameObjectActor Opponent(GameRun g) { return g.Core.taskBattle.gameObjectRightSide; }
        /// <summary>
        /// The array returned is the actor's own field, so writing to it (as BattleEnd and Defence
        /// do) changes the game's grid, and a snapshot needs a clone.
        /// </summary>
        static int[] Grid(GameObjectActor actor) { return (int[])GameRun.Get(actor, "actionMatrix"); }
        static int Int(object owner, string field) { return (int)GameRun.Get(owner, field); }

        /// <summary>
        /// Yields a frame at a time until the battle reaches the status. There is no timeout here;
        /// only the run's frame limit stops a wait that never ends.
        /// </summary>
        static IEnumerable<bool> WaitFor(GameRun g, TaskBattleStatus status)
        {
            return g.WaitUntil(() => Battle(g).battleStatus == status);
        }

        // The grid after the 3x3 pattern centred on (x, y) flips it.
        static int[] Flipped(int[] grid, int x, int y)
        {
            // The clone leaves the caller's grid as it was.
            int[] flipped = (int[])grid.Clone();
            // Only the four orthogonal neighbours toggle, not the centre, and neighbours past the
            // 5x5 edge are skipped. Example: (1, 0) toggles indices 0, 2 and 6, since (1, -1) lies
            // above the grid.
            foreach (var (dx, dy) in new[] { (0, -1), (-1, 0), (1, 0), (0, 1) })
                if (x + dx >= 0 && x + dx <= 4 && y + dy >= 0 && y + dy <= 4)
                    flipped[(x + dx) + (y + dy) * 5] ^= 1;
            return flipped;
        }

        // Chooses a row of the player's command list, which offers the attacks unlocked.
        static IEnumerable<bool> Command(GameRun g, int row, params string[] offered)
        {
            foreach (bool f in WaitFor(g, TaskBattleStatus.LeftSideAttackCommand)) yield return f;
            // The list must be active before its items are read and the pad moves in it.
            foreach (bool f in g.WaitUntil(() => (Player(g).uiList.status & UserInterfaceStatus.Active) != 0)) yield return f;
            // The items must be exactly the fixed first entry followed by the offered names in
            // order, so an extra or missing unlocked attack fails here.
            Assert.Equal(new[] { "通常攻撃" }.Concat(offered), (List<string>)GameRun.Get(Player(g).uiList, "item"));
            // Each DPadDown moves one row down from the top, so row 0 takes the first entry.
            for (int i = 0; i < row; i++)
                foreach (bool f in g.Tap(PadButton.DPadDown)) yield return f;
            foreach (bool f in g.Tap(PadButton.A)) yield return f;
        }

        // Flips at the pointer until the action time is spent.
        static IEnumerable<bool> SpendActions(GameRun g, TaskBattleStatus control)
        {
            // Taps A at whatever cell the pointer is on, six frames a tap, until the status
            // changes.
            while (Battle(g).battleStatus == control)
                foreach (bool f in g.Tap(PadButton.A)) yield return f;
        }

        // Flips that turn the grid into the pattern: as many as the actions left.
        static List<(int, int)> Solve(int[] grid, int[] pattern, int flips)
        {
            // With no flips left, the search succeeds only if the grid already equals the pattern.
            // An empty list then means that nothing remains to do.
            if (flips == 0)
                return grid.SequenceEqual(pattern) ? new List<(int, int)>() : null;
            // Depth-first over the 25 cells in order, returning the first sequence found, so up to
            // 25^flips grids are tried. Flips are XOR toggles, so a cell flipped twice cancels
            // out, which lets a shorter answer be padded to use every action.
            for (int cell = 0; cell < 25; cell++)
            {
                List<(int, int)> rest = Solve(Flipped(grid, cell % 5, cell / 5), pattern, flips - 1);
                if (rest != null)
                {
                    // The cell is put in front of the flips that follow it, so the list comes back
                    // in the order to tap.
                    rest.Insert(0, (cell % 5, cell / 5));
                    return rest;
                }
            }
            // Null tells the caller that no sequence of exactly this length reaches the pattern.
            return null;
        }

        static IEnumerable<bool> MovePointer(GameRun g, int x, int y)
        {
            GameObjectActor player = Player(g);
            // X is settled first, then Y, with one tap per cell. The loops expect each tap to move
            // the pointer exactly one cell; if it does not, they run on until the frame limit.
            while (Int(player, "pointerX") != x)
                foreach (bool f in g.Tap(Int(player, "pointerX") < x ? PadButton.DPadRight : PadButton.DPadLeft)) yield return f;
            while (Int(player, "pointerY") != y)
                foreach (bool f in g.Tap(Int(player, "pointerY") < y ? PadButton.DPadDown : PadButton.DPadUp)) yield return f;
        }

        static void Play(Func<GameRun, IEnumerable<bool>> script)
        {
            // A fresh game with one virtual pad for each test, disposed before the next one
            // starts.
            using (GameRun run = new GameRun(1))
                run.Play(script);
        }

        [Fact]
        public void AnAttackTurnMovesThePointerFlipsThePatternAndDamagesByTheHits()
        {
            Play(AttackTurn);
        }

        static IEnumerable<bool> AttackTurn(GameRun g)
        {
            foreach (bool f in g.ToBattle()) yield return f;
            foreach (bool f in Command(g, 0)) yield return f;
            foreach (bool f in WaitFor(g, TaskBattleStatus.LeftSideAttackControl)) yield return f;
            GameObjectActor player = Player(g);

            // The pointer stays on the grid.
            for (int i = 0; i < 3; i++)
                foreach (bool f in g.Tap(PadButton.DPadLeft)) yield return f;
            for (int i = 0; i < 3; i++)
                foreach (bool f in g.Tap(PadButton.DPadUp)) yield return f;
            // However many of the six taps land past the edge, the pointer must end on the
            // top-left cell.
            Assert.Equal((0, 0), (Int(player, "pointerX"), Int(player, "pointerY")));
            // The stick moves it too.
            g.Pads[0].SetAxis(0, 30000);
            // The left stick held right for three frames, then centred for three, must move the
            // pointer one column, from (0, 0) to (1, 0).
            foreach (bool f in g.Wait(3)) yield return f;
            g.Pads[0].SetAxis(0, 0);
            foreach (bool f in g.Wait(3)) yield return f;
            Assert.Equal((1, 0), (Int(player, "pointerX"), Int(player, "pointerY")));

            // A flips the pattern around the pointer and spends one action.
            int[] before = (int[])Grid(player).Clone();
            // The action count is kept so that a single tap can be shown to cost exactly one.
            int actions = Int(player, "actionTime");
            foreach (bool f in g.Tap(PadButton.A)) yield return f;
            // At (1, 0) the expected grid is the snapshot with indices 0, 2 and 6 toggled.
            Assert.Equal(Flipped(before, 1, 0), Grid(player));
            Assert.Equal(actions - 1, Int(player, "actionTime"));

            foreach (bool f in SpendActions(g, TaskBattleStatus.LeftSideAttackControl)) yield return f;
            // Hits are counted from the two grids after the last flip but before the attack lands.
            int hits = player.GetAttackHitCount(g.Core, Opponent(g));
            foreach (bool f in WaitFor(g, TaskBattleStatus.RightSideAttackWait)) yield return f;

            // Damage is measured down from 10000, the opponent's life the test expects at the
            // start. Each hit must deal 50 to 150, so 4 hits allow 200 to 600.
            int damage = 10000 - Opponent(g).life;
            Assert.InRange(damage, 50 * hits, 150 * hits);
            // The right side's combination manager records the player's hits on the opponent. As
            // this is the battle's first attack, the score's maxima must equal this attack's hits
            // and damage.
            CombinationManager combination = Battle(g).combinationManagerRightSide;
            Assert.Equal(hits, Int(combination, "hitCount"));
            Assert.Equal(damage, Int(combination, "totalDamage"));
            Assert.Equal(hits, Int(Battle(g).battleScore, "maxHit"));
            Assert.Equal(damage, Int(Battle(g).battleScore, "maxDamage"));
        }

        [Fact]
        public void LowLifeUnlocksTheSpecialAttacksAndACompletedPatternFiresOne()
        {
            Play(SpecialAttack);
        }

        static IEnumerable<bool> SpecialAttack(GameRun g)
        {
            foreach (bool f in g.ToBattle()) yield return f;
            // Life is lowered before the command list opens, and the test expects these four names
            // to be offered at 1500.
            Player(g).life = 1500;
            // Row 4 is the last name, the attack whose pattern is read below as attack_ID0003S.
            foreach (bool f in Command(g, 4, "バーストビート", "アイスフレアノクターン", "ハーモニースラッシュ", "グランドクロスシンフォニー")) yield return f;
            foreach (bool f in WaitFor(g, TaskBattleStatus.LeftSideAttackControl)) yield return f;
            Assert.Equal(0, Player(g).technical);

            // The grid starts a few flips away from the chosen attack's pattern.
            int[] pattern = new int[25];
            // GetActionMatrix fills the array with the attack's completed pattern.
            g.Core.taskBattle.attack_ID0003S.GetActionMatrix(ref pattern);
            // Exactly as many flips as actions are planned, so the last flip spends the last
            // action and ends the control phase.
            List<(int, int)> flips = Solve(Grid(Player(g)), pattern, Int(Player(g), "actionTime"));
            Assert.NotNull(flips);
            foreach (var (x, y) in flips)
            {
                foreach (bool f in MovePointer(g, x, y)) yield return f;
                foreach (bool f in g.Tap(PadButton.A)) yield return f;
            }
            // Once the grid matches, the battle must reach LeftSideAttack3 with the special flag
            // set and the chosen attack current.
            foreach (bool f in WaitFor(g, TaskBattleStatus.LeftSideAttack3)) yield return f;
            Assert.True(Battle(g).specialAttack);
            Assert.Same(Battle(g).attack_ID0003S, GameRun.Get(Player(g), "currentAttack"));
            foreach (bool f in WaitFor(g, TaskBattleStatus.RightSideAttackWait)) yield return f;
            Assert.True(Opponent(g).life < 10000);
        }

        [Fact]
        public void EachSpecialAttackMatchesOnlyItsOwnCompletedPattern()
        {
            AttackBase[] specials = { new Attack_ID0000S(), new Attack_ID0001S(), new Attack_ID0002S(), new Attack_ID0003S() };
            foreach (AttackBase special in specials)
            {
                int[] grid = new int[25];
                special.GetActionMatrix(ref grid);
                Assert.True(special.CheckActionMatrix(ref grid));
                // Assert.Single passes only when exactly one of the four attacks accepts this
                // grid, so no two of them share a pattern.
                Assert.Single(specials, other => other.CheckActionMatrix(ref grid));
                // Index 12 is the centre cell (2, 2), and toggling it must make the attack's own
                // check fail.
                grid[12] ^= 1;
                Assert.False(special.CheckActionMatrix(ref grid));
            }
        }

        [Theory]
        [InlineData(true, 5, "GAME OVER")]
        [InlineData(false, 1, "BATTLE LEVEL ... 2")]
        public void AWonBattleShowsTheScoreAndGoesOnToTheNextLevelUnlessInTrialMode(bool trial, int level, string shown)
        {
            // Trial mode is a static switch on Guide. The finally sets it back to true, the state
            // the other tests run in.
            Guide.SetTrialModeForTest(trial);
            try
            {
                Play(g => BattleEnd(g, level, shown));
            }
            finally
            {
                Guide.SetTrialModeForTest(true);
            }
        }

        static IEnumerable<bool> BattleEnd(GameRun g, int level, string shown)
        {
            foreach (bool f in g.ToBattle()) yield return f;
            foreach (bool f in Command(g, 0)) yield return f;
            foreach (bool f in WaitFor(g, TaskBattleStatus.LeftSideAttackControl)) yield return f;
            // Every cell of the opponent's guard is open and one hit ends it.
            Opponent(g).life = 1;
            // With every cell of the opponent's guard set to 1 and its life at 1, any hit drops
            // the life to 0.
            Array.Fill(Grid(Opponent(g)), 1);
            foreach (bool f in SpendActions(g, TaskBattleStatus.LeftSideAttackControl)) yield return f;
            foreach (bool f in WaitFor(g, TaskBattleStatus.BattleFinish)) yield return f;
            // Two more frames pass after BattleFinish before the life and score are read.
            foreach (bool f in g.Wait(2)) yield return f;
            Assert.Equal(0, Opponent(g).life);
            Assert.Equal(1, Int(Battle(g).battleScore, "win"));
            int score = Battle(g).battleScore.GetScore();
            Assert.True(score >= 200000);

            // The score panel shows until A goes on to the battle-level screen.
            foreach (bool f in g.WaitUntil(() => !Battle(g).cameraManager.CameraMoveCheck())) yield return f;
            foreach (bool f in g.Tap(PadButton.A)) yield return f;
            foreach (bool f in g.WaitForTask(g.Core.taskBattleLevel)) yield return f;
            TaskBattleLevel battleLevel = g.Core.taskBattleLevel;
            // In trial mode the test expects level 5 and a GAME OVER text; otherwise it expects
            // level 1 and a text naming level 2.
            Assert.Equal(level, Int(battleLevel, "battleLevel"));
            // The score taken to the battle-level task must equal the one the battle computed.
            Assert.Equal(score, Int(battleLevel, "battleScore"));
            Assert.Contains(shown, (List<string>)GameRun.Get(GameRun.Get(battleLevel, "uiText"), "item"));
        }

        [Theory]
        [InlineData(0, true, 75, 125)]
        [InlineData(1, false, 165, 265)]
        [InlineData(2, false, 260, 410)]
        [InlineData(3, false, 350, 550)]
        public void EachOpponentAttacksThePlayersGuard(int level, bool perfectGuard, int min, int max)
        {
            Play(g => Defence(g, level, perfectGuard, min, max));
        }

        static IEnumerable<bool> Defence(GameRun g, int level, bool perfectGuard, int min, int max)
        {
            foreach (bool f in g.ToBattleLevel()) yield return f;
            // The level is set on the battle-level screen before A starts the battle, so the
            // matching opponent is built.
            g.Core.taskBattleLevel.SetBattleLevel(level);
            foreach (bool f in g.Tap(PadButton.A)) yield return f;
            foreach (bool f in g.WaitForTask(g.Core.taskBattle)) yield return f;
            // Example: level 2 expects GameObjectAi_ID0002.
            Assert.Equal("GameObjectAi_ID000" + level, Opponent(g).GetType().Name);
            foreach (bool f in Command(g, 0)) yield return f;
            foreach (bool f in WaitFor(g, TaskBattleStatus.LeftSideAttackControl)) yield return f;
            foreach (bool f in SpendActions(g, TaskBattleStatus.LeftSideAttackControl)) yield return f;

            // The opponent hits where its grid and the player's guard are both set.
            foreach (bool f in WaitFor(g, TaskBattleStatus.RightSideAttackControl)) yield return f;
            // When the opponent's control phase begins, the player's grid must hold exactly 10
            // zero cells.
            Assert.Equal(10, Grid(Player(g)).Count(cell => cell == 0));
            if (perfectGuard)
                Array.Clear(Grid(Opponent(g)), 0, 25);
            int life = Player(g).life;
            foreach (bool f in SpendActions(g, TaskBattleStatus.RightSideAttackControl)) yield return f;
            // As in the attack test, hits are counted before the opponent's attack lands.
            int hits = Opponent(g).GetAttackHitCount(g.Core, Player(g));
            foreach (bool f in WaitFor(g, TaskBattleStatus.RightSideAttack5)) yield return f;

            CombinationManager combination = Battle(g).combinationManagerLeftSide;
            Assert.Equal(hits, Int(combination, "hitCount"));
            Assert.Equal(life - Player(g).life, Int(combination, "totalDamage"));
            // With no hit, perfectGuard is scored 1 and life is unchanged.
            Assert.Equal(hits == 0 ? 1 : 0, Int(Battle(g).battleScore, "perfectGuard"));
            Assert.Equal(hits == 0, Player(g).life == life);
            // Each hit deals the level's min to max, so level 1 with 3 hits costs 495 to 795 life,
            // and no hit costs nothing.
            Assert.InRange(life - Player(g).life, hits * min, hits * max);
            Assert.True((bool)GameRun.Get(combination, "disp"));

            // The next turn begins with the player's attack.
            foreach (bool f in WaitFor(g, TaskBattleStatus.LeftSideAttackCommand)) yield return f;
        }
    }
}
