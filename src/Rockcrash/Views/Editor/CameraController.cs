/*
 * Moves the main camera over a grid world in response to input. The constructor takes Camera.main
 * and centers it on the grid, and Update must then be called once per frame; it checks the
 * keyboard first and then the mouse. Holding W, A, S or D pans at a fixed speed, and pressing R
 * re-centers. Dragging with button Button pans the camera against the pointer. All of these change
 * only x and y, so z keeps the DefaultZ set by centering.
 */
using PelroNia.Rockcrash.Data;
using PelroNia.Chemystery.Test;
using UnityEngine;
using Grid = PelroNia.Rockcrash.Data.Grid;

namespace PelroNia.Rockcrash.Views.Editor
{
    public class CameraController
    {
        private const int Button = 2;

        private const float KeyMoveSpeed = 5;
        private const float DefaultZ = -10;

        private readonly Grid world;
        /// <summary>
        /// Pointer position from the previous frame of a drag. It is reset on the press frame, so
        /// the first held frame measures from the press point and not from an older drag.
        /// </summary>
        private Vector2 lastPosition;

        public Camera Camera { get; }

        public CameraController(Grid world)
        {
            this.world = world;
            this.Camera = Camera.main;
            this.CenterCamera();
        }

        public void Update()
        {
            this.CheckKeyInput();
            this.CheckMouseInput();
        }

        private void CheckKeyInput()
        {
            if (SpecialInput.IsKeyDown(KeyCode.R))
            {
                this.CenterCamera();
            }

            // Opposite keys cancel, so A and D together give zero. Two perpendicular keys give a
            // vector such as (1,1), which is not normalized before it is scaled.
            Vector2 offset = new Vector2();
            if (SpecialInput.IsKeyHeld(KeyCode.A))
            {
                offset += new Vector2(-1, 0);
            }
            if (SpecialInput.IsKeyHeld(KeyCode.D))
            {
                offset += new Vector2(1, 0);
            }
            if (SpecialInput.IsKeyHeld(KeyCode.W))
            {
                offset += new Vector2(0, 1);
            }
            if (SpecialInput.IsKeyHeld(KeyCode.S))
            {
                offset += new Vector2(0, -1);
            }

            // Scaling by frame time makes the speed KeyMoveSpeed units per second. At 60 fps, with
            // deltaTime about 0.0167, one key moves the camera about 0.083 units each frame.
            Vector2 adjustment = offset * Time.deltaTime * KeyMoveSpeed;
            this.Camera.transform.position += new Vector3(adjustment.x, adjustment.y, 0);
        }

        private void CheckMouseInput()
        {
            // The press frame only records the position. Movement starts on the following held
            // frames.
            if (SpecialInput.IsButtonDown(Button))
            {
                this.lastPosition = SpecialInput.MousePosition;
            }
            else if (SpecialInput.IsButtonHeld(Button))
            {
                Vector2 offset = SpecialInput.MousePosition - this.lastPosition;
                this.lastPosition = SpecialInput.MousePosition;

                // Negating the delta moves the camera opposite to the pointer. The result is also
                // multiplied by frame time, so the pan speed depends on the frame rate as well as
                // on how far the pointer moved.
                Vector2 adjustment = -offset * Time.deltaTime;
                this.Camera.transform.position += new Vector3(adjustment.x, adjustment.y, 0);
            }
        }

        private void CenterCamera()
        {
            // Y is negated, so the center lies below the origin. Dividing by 2.0f keeps the half
            // cell of an odd size: a width of 7 gives 3.5. For example, a 10x6 grid with CellSize
            // 32 and PositionScale 16 gives (5,-3)*32/16 = (10,-6).
            Vector2 position = new Vector2(this.world.Size.Width / 2.0f, -this.world.Size.Height / 2.0f);
            position *= this.world.Info.CellSize;
            position /= this.world.Info.PositionScale;

            this.Camera.transform.position = new Vector3(position.x, position.y, DefaultZ);
        }
    }
}
