/*
 * Process-wide TimelinePlayer driven by Unity's frame loop. The static constructor runs on first
 * use and creates a GameObject whose UpdateDelegate calls the player's Update every frame.
 */
namespace PelroNia.Common.Timeline
{
    using System.Collections.Generic;
    using Common.Behaviour;
    using UnityEngine;

    public static class GlobalTimeline
    {
        /// <summary>
        /// Elements played here advance on the next frame's Update, not immediately.
        /// </summary>
        private static readonly TimelinePlayer GlobalPlayer = new TimelinePlayer();

        static GlobalTimeline()
        {
            var gameObject = new GameObject("TimelineManager");
            // Kept across scene loads, since this constructor never runs again.
            GameObject.DontDestroyOnLoad(gameObject);
            var updateDelegate = gameObject.AddComponent<UpdateDelegate>();
            updateDelegate.OnUpdate = Update;
        }

        public static void Play(ITimelineElement element)
        {
            GlobalPlayer.Play(element);
        }

        public static ITimelineElement PlayAll(IEnumerable<ITimelineElement> elements)
        {
            // Returns the wrapping queue element so the caller can watch its State to see when it
            // completes.
            var queueElement = new QueueTimelineElement(elements);
            GlobalPlayer.Play(queueElement);
            return queueElement;
        }

        private static void Update()
        {
            GlobalPlayer.Update();
        }
    }
}
