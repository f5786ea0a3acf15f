namespace PelroNia.Rockcrash.Behaviour
{
	using System;
	using Chemystery.Test;
	using UnityEngine.EventSystems;
	using Common.Data.Grid;
	using UnityEngine;

	/// <summary>
	/// Pointer events drive the direction, so a drag that leaves the pad reports None, and
	/// re-entering with the button held resumes a direction.
	/// </summary>
	public class DPadInput : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, IDragHandler
	{
		private RectTransform rect;
		private Direction direction;
		private bool inBounds;

		public float DeadZoneSize = 10;
		public bool OutputDirectionChanges = true;

		public Action<Direction> OnDirectionChanged { get; set; }

		public Direction Direction
		{
			get { return direction; }
			set { SetDirection(value); }
		}

		public void Awake()
		{
			rect = GetComponent<RectTransform>();
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			Direction = GetDirectionFromQuadrant(eventData);
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			Direction = Direction.None;
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			inBounds = true;

			// see if we should set it based on the "mouse button" being down
			if (SpecialInput.IsButtonHeldUI(0))
			{
				Direction = GetDirectionFromQuadrant(eventData);
			}
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			inBounds = false;
			Direction = Direction.None;
		}

		private Direction GetDirectionFromQuadrant(PointerEventData eventData)
		{
			Vector2 position;

			// couldn't get the local position
			if (!GetControlPosition(eventData, out position))
				return Direction.None;

			// use a dead zone in the middle to reduce jigging
			if (Mathf.Abs(position.x) < DeadZoneSize && Mathf.Abs(position.y) < DeadZoneSize)
				return Direction.None;

			// The two diagonals y=x and y=-x split the pad into four triangles. For example,
			// (5,20) lies above both lines and gives North, while (20,5) gives East. Points on a
			// diagonal favour North or the side that checks >=.
			var aboveLine1 = position.y >= position.x;
			var aboveLine2 = position.y >= -position.x;

			return aboveLine1 ?
				aboveLine2 ? Direction.North : Direction.West :
				aboveLine2 ? Direction.East : Direction.South;
		}

		private bool GetControlPosition(PointerEventData eventData, out Vector2 position)
		{
			// this provides a true click position but we don't know
			// the button sizes without more work
			return RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, eventData.position, null, out position);
		}

		/// <summary>
		/// Listeners are only notified on an actual change, so repeated drag events with the same
		/// quadrant are silent.
		/// </summary>
		private void SetDirection(Direction value)
		{
			// don't fire changes unnecessarily
			if (direction == value)
				return;

			direction = value;

			// we could just use the property on poll to get changes 
			if (OnDirectionChanged != null)
				OnDirectionChanged(direction);
		}

		public void OnDrag(PointerEventData eventData)
		{
			// Drags that continue outside the pad are ignored after exit has already reset the
			// direction to None.
			if (!inBounds) return;
			Direction = GetDirectionFromQuadrant(eventData);
		}
	}
}
