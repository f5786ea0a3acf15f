/*
 * Moves a player image either straight to a point or along a path of points, building a timeline
 * that tweens through each segment in turn. Animating stays true from the start of a multi-point
 * path until the timeline's final step restores the rotation and the resting image. Offset is
 * added to every position placed on screen.
 */
namespace PelroNia.Rockcrash.Proto
{
	using System;
	using Common.UI;
	using UnityEngine;
	using System.Collections.Generic;
	using Common.Timeline;

	public class PlayerControl : UnityImage
	{
		private const string StayImageName = "World/Gizmo/Dude";
		private const string TravelImageName = "Proto/TestPlane";

		public bool Animating { get; private set; }

		public Vector2 Offset { get; set; } = Vector2.zero;

		public PlayerControl(string controlPath) : base(controlPath)
		{}

		public void SnapTo(Vector2 position)
		{
			BringToFront();
			Position = position + Offset;
		}

		public void FollowPath(IList<Vector2> positions, float moveDuration = 0.2f, bool useTravelImage = false)
		{
			if (positions.Count == 0) return;
			if (positions.Count == 1)
			{
				SnapTo(positions[0]);
				return;
			}

			Animating = true;
			BringToFront();

			var timeline = TimelineBuilder.Create();

			if (useTravelImage)
				timeline.Do(() => ImageName = TravelImageName);

			// All segment timings hang off this one instant, so segment i starts at startTime + i
			// * moveDuration; with 0.2 s segments, the third (i = 2) starts 0.4 s in.
			var startTime = Time.time;

			for (int i = 0; i < positions.Count-1; i++)
			{
				var startPos = positions[i];
				var endPos = positions[i+1];

				if (useTravelImage)
				{
					var delta = endPos - startPos;
					// Turned as the timeline reaches each segment, so the marker faces along it.
					timeline.Do(() => Rotation = Quaternion.FromToRotation(new Vector3(0, 1, 0), delta));
				}

				timeline.WithDelegate(
					() => TimelineElementState.Running,
					MovePlayer(startPos, endPos, startTime + i * moveDuration, moveDuration));
			}

			timeline.Do(() =>
			{
				Rotation = Quaternion.identity;
				ImageName = StayImageName;
				Animating = false;

			});

			timeline.Play();
		}

		private Func<TimelineElementState> MovePlayer(Vector2 startPos, Vector2 endPos, float startTime, float duration)
		{
			var delta = endPos - startPos;

			return () =>
			{
				// Elapsed is the fraction of the duration that has passed. Clamping stops the
				// image from overshooting endPos, while the unclamped value decides when the
				// segment reports Finished.
				var elapsed = (Time.time - startTime) / duration;
				var t = Mathf.Clamp(elapsed, 0, 1);

				Position = startPos + Offset + t * delta;

				return elapsed < 1 ? TimelineElementState.Running : TimelineElementState.Finished;
			};
		}
	}
}
