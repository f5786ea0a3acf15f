/*
 * Runs timelines per owner object. Play creates one BoundPlayer the first time it sees a parent
 * key and hands the built timeline to that player. The BoundPlayer's own GameObject carries an
 * UpdateDelegate, which ticks its TimelinePlayer every frame. StopTimelinePlayer stops the player
 * bound to a parent and does nothing when none exists.
 */
using System.Collections.Generic;
using PelroNia.Common.Behaviour;
using PelroNia.Common.Timeline;
using UnityEngine;

namespace PelroNia.Rockcrash.Proto
{
    public static class BoundTimeline
    {
        private class BoundPlayer
        {
            public TimelinePlayer Player { get; }

            private readonly GameObject playerGameObject;

            public BoundPlayer(string name)
            {
                Player = new TimelinePlayer();
                playerGameObject = new GameObject(name);
                var updatePlayer = playerGameObject.AddComponent<UpdateDelegate>();
                updatePlayer.OnUpdate = Update;
            }

            public void Destroy()
            {
                GameObject.Destroy(playerGameObject);
            }

            private void Update()
            {
                Player.Update();
            }
        }

        /// <summary>
        /// Keyed by the parent object itself. An entry is added once per parent and is not removed
        /// by this class.
        /// </summary>
        private static readonly IDictionary<object, BoundPlayer> boundPlayerByParent =
            new Dictionary<object, BoundPlayer>();

        public static void Play(this TimelineBuilder tb, object parent)
        {
            if (!boundPlayerByParent.TryGetValue(parent, out var boundPlayer))
            {
                // The parent's ToString only names the GameObject; lookups use the parent object,
                // not this name.
                boundPlayer = new BoundPlayer("BoundPlayer:" + parent.ToString());
                boundPlayerByParent[parent] = boundPlayer;
            }

            // A second Play on the same parent reuses its player, so what happens to a timeline
            // still running is decided by TimelinePlayer.Play.
            boundPlayer.Player.Play(tb.ToElement());
        }

        public static void StopTimelinePlayer(this object parent)
        {
            if (!boundPlayerByParent.TryGetValue(parent, out var boundPlayer))
                return;

            boundPlayer.Player.Stop();
        }
    }
}
