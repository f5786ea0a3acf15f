/*
 * Checks lower layers without the menus: the state machine's callback order, a timeline queue
 * advanced by host frames, a grid's string round trip, and a World stepped by Game.Play. Tests
 * that touch the game call Game.Restart first, because its state is static and shared between
 * tests.
 */
using System.Collections.Generic;
using System.Linq;
using PelroNia.Chemystery.Prototyping.V1;
using PelroNia.Common.Data.Grid;
using PelroNia.Common.Timeline;
using PelroNia.Rockcrash.Data;
using PelroNia.Rockcrash.Data.Actors;
using PelroNia.Rockcrash.Serialization;
using UnityEngine;
using Xunit;

namespace Rockcrash.Tests
{
    public class BuildTests
    {
        /// <summary>
        /// Appends name.Callback to a list that every state of a test shares, so one list records
        /// the interleaving across states.
        /// </summary>
        private class Recording : State
        {
            private readonly string name;
            private readonly List<string> log;

            public Recording(string name, List<string> log) { this.name = name; this.log = log; }

            public override void Enter() => log.Add(name + ".Enter");
            public override void Exit() => log.Add(name + ".Exit");
            public override void PushedDown() => log.Add(name + ".PushedDown");
            public override void PoppedUp() => log.Add(name + ".PoppedUp");
            public override void Update() => log.Add(name + ".Update");
        }

        [Fact]
        public void StateMachinePushPopAndChangeNotifyInOrderAndOnlyTheTopUpdates()
        {
            var log = new List<string>();
            // The expected log traces each call: the constructor enters a; the push pushes a down
            // and enters b; Update reaches only b; ChangeState exits b, pops a up, pushes it down
            // again and enters c; the next pops exit c and raise a, then exit a; the third pop on
            // an empty machine logs nothing.
            var machine = new StateMachine(new Recording("a", log));
            machine.PushState(new Recording("b", log));
            machine.Update();
            machine.ChangeState(new Recording("c", log));
            machine.PopState();
            machine.PopState();
            machine.PopState();

            Assert.Equal(new[]
            {
                "a.Enter", "a.PushedDown", "b.Enter", "b.Update",
                "b.Exit", "a.PoppedUp", "a.PushedDown", "c.Enter",
                "c.Exit", "a.PoppedUp", "a.Exit",
            }, log);
        }

        [Fact]
        public void TimelineQueueRunsItsElementsInOrderAsFramesPass()
        {
            Game.Restart();
            var log = new List<string>();
            TimelineBuilder.Create()
                .WithCoeff(0.5f, c => log.Add("coeff " + (c >= 1f ? "end" : "part")))
                .Wait(0.25f)
                .WithDelegate(null, () => { log.Add("delegate"); return TimelineElementState.Finished; })
                .WithCoeff(0f, c => log.Add("zero " + c))
                .Do(() => log.Add("done"))
                .Play();

            // At 0.3 s the 0.5 s coefficient has not reached 1; by 0.9 s it and the 0.25 s wait
            // are over, the delegate finishes at once, the zero-length coefficient is called with
            // 1, and Do runs once.
            Game.Host.Run(0.3f);
            Assert.DoesNotContain("done", log);
            Assert.DoesNotContain("coeff end", log);

            Game.Host.Run(0.6f);
            Assert.Equal(new[] { "coeff end", "delegate", "zero 1", "done" }, log.Skip(log.Count - 4));
            Assert.Single(log, "done");
        }

        [Fact]
        public void GridSerializerRoundTripKeepsCellsAndActors()
        {
            Game.Restart();
            // In these rows 'i' is at (3,1) and 'O' at (1,1), x being the column and y the row;
            // the round trip must give back the very string Level built.
            var data = Game.Level(10, 0, "#@.*", "#O i").Data;

            var grid = GridSerializer.FromDataString(data);

            Assert.Equal(CellType.Ice, grid[new Coordinate(3, 1)].Type);
            Assert.Equal(ActorType.Boulder, grid[new Coordinate(1, 1)].Actor.Type);
            Assert.Equal(data, GridSerializer.ToDataString(grid));
        }

        [Fact]
        public void WorldMovesThePlayerDigsGrassAndCollectsAGem()
        {
            Game.Restart();
            // Player at (1,1), grass at (2,1), gem at (3,1): the first step digs the grass and
            // counts one step, the second collects the gem.
            var world = Game.Play(Game.Level(30, 1, "#####", "#@.*#", "#####"));
            var gem = world.Grid[new Coordinate(3, 1)].Actor;

            Game.Move(world, Direction.East);
            Assert.Equal(CellType.Empty, Game.CellAt(world, 2, 1));
            Assert.Equal(ActorType.Player, Game.ActorAt(world, 2, 1));
            Assert.Equal(1, world.Stats.StepsTaken);

            Game.Move(world, Direction.East);
            Assert.Equal(ActorType.Player, Game.ActorAt(world, 3, 1));
            Assert.Equal(1, world.Stats.GemsCollected);
            Assert.True(gem.HasBeenDestroyed);
        }
    }
}
