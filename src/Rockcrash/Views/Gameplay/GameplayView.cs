/*
 * Draws the in-game panel for a GameplayState: the time, steps and gem labels, icons for held
 * collectibles, and pause, options and direction-pad input, which it forwards to the state.
 * BindData subscribes to the world's stats and to the player's held-collectibles collection.
 * UnbindData unsubscribes and resets the animated boxes. A stat change refreshes the whole panel,
 * while collection adds and removes create or destroy single icons. The time box steps its own
 * timeline player from Update so it can be stopped, while the gem pulse plays on a timeline the
 * box keeps no handle to.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using PelroNia.Common;
using PelroNia.Common.Data.Grid;
using PelroNia.Common.Timeline;
using PelroNia.Common.UI;
using PelroNia.Rockcrash.Data.Actors;
using PelroNia.Rockcrash.Data;
using PelroNia.Rockcrash.Prototype;
using PelroNia.Rockcrash.Views.Notebook;
using UnityEngine;

namespace PelroNia.Rockcrash.Views.Gameplay
{
    public class GameplayView : UnityView<GameplayState>
    {
        /// <summary>
        /// A row of icons in which each held item is a clone of the Template child, tracked in a
        /// list so it can be removed or cleared later.
        /// </summary>
        private class CollectedItemsControl : UnityControl
        {
            readonly GameObject template;
            readonly List<UnityImage> collectibleImages = new List<UnityImage>();

            public CollectedItemsControl(string controlPath) : base(controlPath)
            {
                template = GameObject.FindChild("Template");
            }

            public void Add(ActorType actorType)
            {
                var gameObject = UnityEngine.Object.Instantiate(template, GameObject.transform);
                // Clones are activated explicitly, so they show whatever the template's own active
                // state is.
                gameObject.SetActive(true);

                var image = new UnityImage(gameObject);
                // The icon's sprite comes from the type's gizmo info; Remove later finds the icon
                // by this same sprite name.
                var spriteName = GameData.Static.GizmoInfoByType[actorType].SpriteName;

                image.ImageName = spriteName;
                collectibleImages.Add(image);
            }

            public void Remove(ActorType actorType)
            {
                var info = GameData.Static.GizmoInfoByType[actorType];
                // Matches by sprite name, so with two items of one type either of the two
                // identical icons may go. First throws if no icon has that sprite.
                var image = collectibleImages.First(ci => ci.ImageName == info.SpriteName);
                collectibleImages.Remove(image);
                image.Destroy();
            }

            public void Clear()
            {
                // Every icon is destroyed before the list is emptied, so none stay in the scene.
                foreach (var ci in collectibleImages)
                {
                    ci.Destroy();
                }

                collectibleImages.Clear();
            }
        }

        public class GemBox : UnityControl
        {
            /// <summary>
            /// The last count shown; a pulse plays only when a new value differs from it.
            /// </summary>
            int collectedGems = 0;

            public GemBox(string controlPath) : base(controlPath)
            {
            }

            public void SetCollectedGems(int gems)
            {
                if (collectedGems == gems)
                {
                    return;
                }

                collectedGems = gems;

                // The pulse scales from 1 to 1.2 over 0.2, then back to 1 over 0.1.
                TimelineBuilder.Create()
                    .WithCoeff(0.2f, Lerp(1f, 1.2f))
                    .WithCoeff(0.1f, Lerp(1.2f, 1f))
                    .Play();
            }

            public void Reset()
            {
                // Zeroed on unbind, so the first refresh of the next level, with 0 gems, does not
                // pulse.
                collectedGems = 0;
            }

            private Action<float> Lerp(float start, float end)
            {
                var delta = end - start;

                // For coefficient c the x and y scale is start + c × delta, and z stays 1; going
                // from 1 to 1.2, c = 0.5 gives 1.1.
                return c =>
                {
                    var val = start + c * delta;
                    Scale = new Vector3(val, val, 1f);
                };
            }
        }

        public class TimeBox : UnityControl
        {
            /// <summary>
            /// The box has its own player so that Stop can cancel the shakes and Update can step
            /// them.
            /// </summary>
            TimelinePlayer player = new TimelinePlayer();

            public TimeBox(string controlPath) : base(controlPath)
            {
            }

            public void Update()
            {
                player.Update();
            }

            /// <summary>
            /// Waits for delay, then plays count shakes back to back. Each shake is 0.4 of rotation
            /// plus a 0.6 idle, so one shake takes 1 and ten shakes take 10.
            /// </summary>
            public void Start(float delay, int count)
            {
                var builder = TimelineBuilder.Create();

                builder.Add(new ElapsedTimeElement(delay));

                for (var i = 0; i < count; i++)
                {
                    builder.Add(GetShake());
                }

                player.Play(builder.ToElement());
            }

            public void Stop()
            {
                player.Stop();
                // Stopping mid-shake could leave the box tilted, so the rotation is set back to
                // zero.
                Rotation = Quaternion.Euler(Vector3.zero);
            }

            private ITimelineElement GetShake()
            {
                // A bleep, then a rotation about z through 0, −10, 10, −10, 10 and back to 0
                // degrees over 0.05 + 0.1 + 0.1 + 0.1 + 0.05 = 0.4, then an idle of 0.6.
                return TimelineBuilder.Create()
                    .Do(() =>
                    {
                        AudioManager.PlaySFX("Audio/SFX/Arcade-Bleep");
                    })
                    .WithCoeff(0.05f, Lerp(0f, -10f))
                    .WithCoeff(0.1f, Lerp(-10f, 10f))
                    .WithCoeff(0.1f, Lerp(10f, -10f))
                    .WithCoeff(0.1f, Lerp(-10f, 10f))
                    .WithCoeff(0.05f, Lerp(10f, 0f))
                    .Add(new ElapsedTimeElement(0.6f))
                    .ToElement();
            }

            private Action<float> Lerp(float startAngle, float endAngle)
            {
                var delta = endAngle - startAngle;

                // The angle is start + c × delta; for example, −10 to 10 at c = 0.5 gives 0.
                return c =>
                {
                    var val = startAngle + c * delta;
                    Rotation = Quaternion.Euler(0f, 0f, val);
                };
            }
        }

        /// <summary>
        /// Waits a fixed number of seconds by adding up frame time, finishing on the first update
        /// where the total reaches the duration. A zero or negative duration finishes on its first
        /// update.
        /// </summary>
        public class ElapsedTimeElement : TimelineElement
        {
            float elapsedTime;
            readonly float duration;

            public ElapsedTimeElement(float duration)
            {
                this.duration = duration;
            }

            public override TimelineElementState Update()
            {
                // elapsedTime is never reset, so once finished this element keeps reporting
                // Finished.
                elapsedTime += Time.deltaTime;
                return elapsedTime < duration ? TimelineElementState.Running : TimelineElementState.Finished;
            }
        }

        readonly TimeBox timeBox;
        readonly GemBox gemBox;
        readonly UnityLabel timeRemainingLabel;
        readonly UnityLabel gemsCollectedLabel;
        readonly UnityLabel stepsTakenLabel;

        readonly DirectionPadControl directionPad;
        readonly CollectedItemsControl collectedItemsControl;

        public GameplayView() : base("UI/Views/GameplayView")
        {
            timeBox = GetControl<TimeBox>("InfoPanel/TimeBox");
            timeRemainingLabel = GetControl<UnityLabel>("InfoPanel/TimeBox/TimeRemaining");
            stepsTakenLabel = GetControl<UnityLabel>("InfoPanel/StepsBox/StepsTaken");

            gemBox = GetControl<GemBox>("InfoPanel/GemsBox");
            gemsCollectedLabel = GetControl<UnityLabel>("InfoPanel/GemsBox/GemsCollected");

            var pauseButton = GetControl<UnityButton>("PauseButton");

            // ViewModel is null while no state is bound, so button presses then do nothing.
            pauseButton.OnPress += (o, e) =>
            {
                ViewModel?.Pause();
            };
            var optionsButton = GetControl<UnityButton>("OptionsButton");
            optionsButton.OnPress += (o, e) =>
            {
                ViewModel?.ShowOptions();
            };

            // The direction pad is a shared instance rather than a child control, and its handler
            // writes straight into the bound state.
            directionPad = DirectionPadControl.Instance;
            directionPad.OnDirectionChanged += (o, e) =>
            {
                if (ViewModel == null) return;
                ViewModel.DPadDirection = e.Direction;
            };

            collectedItemsControl = GetControl<CollectedItemsControl>("CollectedItems");
        }

        public void StartSimulation()
        {
            var time = ViewModel.World.Stats.TimeRemaining;
            // The shakes fill the last 10 seconds of the remaining time, one per second. With 60
            // remaining, the box waits 50 and then shakes 10 times. With under 10 remaining the
            // delay is negative, so shaking starts at once.
            var delay = time - 10f;

            timeBox.Start(delay, 10);
        }

        public void Update()
        {
            timeBox.Update();
        }

        protected override void BindData()
        {
            // Subscribed before the first refresh, so no change after that refresh is missed.
            ViewModel.World.Stats.PropertyChanged += HandlePropertyChanged;

            UpdateInfoPanel();

            // Icons left over from a previous level are removed before collection changes are
            // followed.
            collectedItemsControl.Clear();
            ViewModel.World.Player.CollectiblesHeld.CollectionChanged += HandleCollectiblesHeldChanged;
        }

        protected override void UnbindData()
        {
            // Stops the shake timeline and straightens the box before the shared view is used
            // again.
            timeBox.Stop();
            gemBox.Reset();

            ViewModel.World.Stats.PropertyChanged -= HandlePropertyChanged;
            ViewModel.World.Player.CollectiblesHeld.CollectionChanged -= HandleCollectiblesHeldChanged;
        }

        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateInfoPanel();
        }

        private void HandleCollectiblesHeldChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are handled; other actions, such as Reset, leave the icons as
            // they are.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (var added in e.NewItems.Cast<ActorType>())
                        {
                            collectedItemsControl.Add(added);
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (var removed in e.OldItems.Cast<ActorType>())
                        {
                            collectedItemsControl.Remove(removed);
                        }
                        break;
                    }
            }
        }

        private void UpdateInfoPanel()
        {
            // One decimal place; for example, 12.34 shows as 12.3.
            timeRemainingLabel.Text = $"{ViewModel.World.Stats.TimeRemaining:0.0}";
            stepsTakenLabel.Text = $"{ViewModel.World.Stats.StepsTaken}";

            var gems = ViewModel.World.Stats.GemsCollected;

            gemBox.SetCollectedGems(gems);

            // Shown as collected over required, for example 2/3.
            gemsCollectedLabel.Text = $"{gems}/{ViewModel.World.LevelData.GemsRequired}";
        }
    }
}
