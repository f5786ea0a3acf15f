/*
 * Shows the world-complete message over ten gem images that fall with gravity and spin. Each gem
 * respawns at the top once it drops below the gem area. The view drives the gems every frame
 * through an UpdateDelegate component, and BindData sets the message and restarts every gem.
 */
using System.Collections.Generic;
using PelroNia.Common;
using PelroNia.Common.Behaviour;
using PelroNia.Common.UI;
using PelroNia.Common.Util;
using UnityEngine;

namespace PelroNia.Rockcrash.Views.WorldComplete
{
    public class WorldCompleteView : UnityView<WorldCompleteState>
    {
        private readonly UnityLabel messageLabel;
        private readonly IList<FallingGem> fallingGems = new List<FallingGem>();

        public WorldCompleteView() : base("UI/Views/WorldCompleteView")
        {
            var backButton = GetControl<UnityButton>("Panel/BackButton");
            // The null check skips the call while no ViewModel is bound.
            backButton.OnPress += (o, e) => { ViewModel?.Back(); };

            messageLabel = GetControl<UnityLabel>("Panel/Message");

            CreateFallingGems();

            var updateDelegate = GameObject.AddComponent<UpdateDelegate>();
            updateDelegate.OnUpdate = Update;
        }

        private void Update()
        {
            foreach (var fallingGem in fallingGems)
            {
                fallingGem.Update();
            }
        }

        protected override void BindData()
        {
            messageLabel.Text = ViewModel.Message;

            foreach (var fallingGem in fallingGems)
            {
                fallingGem.Reset();
            }
        }

        private void CreateFallingGems()
        {
            var gemArea = GetControl<UnityControl>("GemArea");
            var template = GameObject.FindChild("GemArea/GemTemplate");

            for (var i = 0; i < 10; ++i)
            {
                var clone = Object.Instantiate(template);
                var fallingGem = new FallingGem(clone, gemArea);
                fallingGems.Add(fallingGem);
            }
        }

        public class FallingGem : UnityImage
        {
            private readonly UnityControl gemArea;
            private readonly float bottom;
            private float velocity;
            /// <summary>
            /// Reset in the constructor overwrites this value.
            /// </summary>
            private float angularVelocity = 15;

            public FallingGem(GameObject template, UnityControl gemArea) : base(template)
            {
                this.gemArea = gemArea;
                // The respawn threshold is 100 units past the area's height, measured downward
                // from its origin.
                bottom = -gemArea.RectSize.y - 100;

                SetParent(gemArea, false);
                Visible = true;

                Reset();
            }

            public void Reset()
            {
                // Positive y is upward here, so a gem starts with a small upward speed between 0
                // and 5 and then falls.
                velocity = RNG.NextFloat(0, 5);
                angularVelocity = RNG.NextFloat(-30, 30);
                var zAngle = RNG.NextFloat(-90, 90);
                Rotation = Quaternion.Euler(0f, 0f, zAngle);

                var x = RNG.NextFloat(0, gemArea.RectSize.x);
                // Gems respawn 100 units above the area's origin.
                var y = 100;
                Position = new Vector2(x, y);

                var scale = RNG.NextFloat(1, 1.5f);
                Scale = new Vector3(scale, scale, 1);
            }

            public void Update()
            {
                // velocity is added to y once per frame and loses 9.8 × deltaTime each frame,
                // about 0.16 at 60 fps.
                velocity += -9.8f * Time.deltaTime;
                Position = new Vector3(Position.x, Position.y + velocity);
                var spin = Quaternion.Euler(0f, 0f, angularVelocity * Time.deltaTime);
                // Spin is scaled by deltaTime, so angularVelocity is in degrees per second.
                Rotation = spin * Rotation;

                if (Position.y < bottom)
                {
                    Reset();
                }
            }
        }
    }
}
