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
        static int[] Grid(GameObjectActor actor) { return (int[])GameRun.Get(actor, "actionMatrix"); }
        static int Int(object owner, string field) { return (int)GameRun.Get(owner, field); }

        static IEnumerable<bool> WaitFor(GameRun g, TaskBattleStatus status)
        {
            return g.WaitUntil(() => Battle(g).battleStatus == status);
        }

        // The grid after the 3x3 pattern centred on (x, y) flips it.
        static int[] Flipped(int[] grid, int x, int y)
        {
            int[] flipped = (int[])grid.Clone();
            foreach (var (dx, dy) in new[] { (0, -1), (-1, 0), (1, 0), (0, 1) })
                if (x + dx >= 0 && x + dx <= 4 && y + dy >= 0 && y + dy <= 4)
                    flipped[(x + dx) + (y + dy) * 5] ^= 1;
            return flipped;
        }

        // Chooses a row of the player's command list, which offers the attacks unlocked.
        static IEnumerable<bool> Command(GameRun g, int row, params string[] offered)
        {
            foreach (bool f in WaitFor(g, TaskBattleStatus.LeftSideAttackCommand)) yield return f;
            foreach (bool f in g.WaitUntil(() => (Player(g).uiList.status & UserInterfaceStatus.Active) != 0)) yield return f;
            Assert.Equal(new[] { "通常攻撃" }.Concat(offered), (List<string>)GameRun.Get(Player(g).uiList, "item"));
            for (int i = 0; i < row; i++)
                foreach (bool f in g.Tap(PadButton.DPadDown)) yield return f;
            foreach (bool f in g.Tap(PadButton.A)) yield return f;
        }

        // Flips at the pointer until the action time is spent.
        static IEnumerable<bool> SpendActions(GameRun g, TaskBattleStatus control)
        {
            while (Battle(g).battleStatus == control)
                foreach (bool f in g.Tap(PadButton.A)) yield return f;
        }

        static void Play(Func<GameRun, IEnumerable<bool>> script)
        {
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
            Assert.Equal((0, 0), (Int(player, "pointerX"), Int(player, "pointerY")));
            // The stick moves it too.
            g.Pads[0].SetAxis(0, 30000);
            foreach (bool f in g.Wait(3)) yield return f;
            g.Pads[0].SetAxis(0, 0);
            foreach (bool f in g.Wait(3)) yield return f;
            Assert.Equal((1, 0), (Int(player, "pointerX"), Int(player, "pointerY")));

            // A flips the pattern around the pointer and spends one action.
            int[] before = (int[])Grid(player).Clone();
            int actions = Int(player, "actionTime");
            foreach (bool f in g.Tap(PadButton.A)) yield return f;
            Assert.Equal(Flipped(before, 1, 0), Grid(player));
            Assert.Equal(actions - 1, Int(player, "actionTime"));

            foreach (bool f in SpendActions(g, TaskBattleStatus.LeftSideAttackControl)) yield return f;
            int hits = player.GetAttackHitCount(g.Core, Opponent(g));
            foreach (bool f in WaitFor(g, TaskBattleStatus.RightSideAttackWait)) yield return f;

            int damage = 10000 - Opponent(g).life;
            Assert.InRange(damage, 50 * hits, 150 * hits);
            CombinationManager combination = Battle(g).combinationManagerRightSide;
            Assert.Equal(hits, Int(combination, "hitCount"));
            Assert.Equal(damage, Int(combination, "totalDamage"));
            Assert.Equal(hits, Int(Battle(g).battleScore, "maxHit"));
            Assert.Equal(damage, Int(Battle(g).battleScore, "maxDamage"));
        }

        [Fact]
        public void TheOpponentsAttackMeetsThePlayersGuardAndNoHitsIsAPerfectGuard()
        {
            Play(DefenceTurn);
        }

        static IEnumerable<bool> DefenceTurn(GameRun g)
        {
            foreach (bool f in g.ToBattle()) yield return f;
            foreach (bool f in Command(g, 0)) yield return f;
            foreach (bool f in WaitFor(g, TaskBattleStatus.LeftSideAttackControl)) yield return f;
            foreach (bool f in SpendActions(g, TaskBattleStatus.LeftSideAttackControl)) yield return f;

            // The player's grid guards: the opponent hits where both grids are set.
            foreach (bool f in WaitFor(g, TaskBattleStatus.RightSideAttackControl)) yield return f;
            Assert.Equal(10, Grid(Player(g)).Count(cell => cell == 0));
            Assert.Equal(15, Grid(Opponent(g)).Count(cell => cell == 1));
            int life = Player(g).life;
            Array.Clear(Grid(Opponent(g)), 0, 25);
            foreach (bool f in SpendActions(g, TaskBattleStatus.RightSideAttackControl)) yield return f;
            foreach (bool f in WaitFor(g, TaskBattleStatus.RightSideAttack5)) yield return f;

            Assert.Equal(life, Player(g).life);
            Assert.Equal(1, Int(Battle(g).battleScore, "perfectGuard"));
            CombinationManager combination = Battle(g).combinationManagerLeftSide;
            Assert.Equal(0, Int(combination, "hitCount"));
            Assert.True((bool)GameRun.Get(combination, "disp"));
        }
    }
}
