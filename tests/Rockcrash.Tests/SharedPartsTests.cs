/*
 * Tests the shared building blocks under the game: the sequencer and timelines, grid coordinates,
 * resource and object-path lookup, the UI wrappers, input filtering, screen transitions, random
 * and enum helpers, the system tree and small UI behaviours. Facts that need a scene restart the
 * game and build throwaway objects under a root named Driver from layout lines; the rest construct
 * their objects directly. Time advances through Game.Host.Run or Frame, or by calling Update on a
 * SequencePlayer directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelroNia.Chemystery.Editor;
using PelroNia.Chemystery.System;
using PelroNia.Chemystery.Test;
using PelroNia.Common;
using PelroNia.Common.Behaviour;
using PelroNia.Common.Data.Grid;
using PelroNia.Common.Prototype;
using PelroNia.Common.Sequencer;
using PelroNia.Common.Timeline;
using PelroNia.Common.UI;
using PelroNia.Common.Util;
using PelroNia.Rockcrash;
using PelroNia.Rockcrash.Data;
using PelroNia.Rockcrash.Data.Actors;
using PelroNia.Rockcrash.Proto;
using PelroNia.Rockcrash.Prototype;
using PelroNia.Rockcrash.Views.Transition;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Rockcrash.Tests
{
    public class SharedPartsTests
    {
        /// <summary>Builds test objects from layout lines; they are destroyed when the next test restarts.</summary>
        private static GameObject Build(string layout)
        {
            // Only the first root is used, and it is renamed so that paths starting with "Driver/"
            // resolve to it.
            var root = Layout.Build(layout, inScene: true)[0];
            root.name = "Driver";
            return root;
        }

        [Fact]
        public void SequencerRunsSegmentsInOrderWithTimeAndConditions()
        {
            var log = new List<string>();
            var keepGoing = true;
            var player = new SequencePlayer();
            player.Play(SegmentBuilder.Begin()
                .Do(() => log.Add("start"))
                .WithCoeff(1f, c => log.Add("coeff " + c))
                .While(() => keepGoing)
                .Do(() => log.Add("end"))
                .ToSegment());

            // Traced: the first update logs start and coeff 0.5, and the second logs coeff 1. The
            // third is held by While and logs nothing, and once keepGoing is false the fourth logs
            // end.
            player.Update(0.5f);
            player.Update(0.5f);
            player.Update(0.5f);
            Assert.Equal(new[] { "start", "coeff 0.5", "coeff 1" }, log);
            keepGoing = false;
            player.Update(0.5f);
            Assert.Equal("end", log.Last());
        }

        [Fact]
        public void GridCoordinatesAndDirectionsMapOntoEachOther()
        {
            // One clockwise turn takes (1, 0) to (0, 1), and North is (0, -1), so rows grow
            // downward.
            Assert.Equal(new Coordinate(0, 1), new Coordinate(1, 0).RotateClockwise(1));
            Assert.Equal(Direction.North, CoordinateOffset.ToDirection(new Coordinate(0, -1)));
            Assert.Equal(new Coordinate(-1, 0), CoordinateOffset.For(Direction.West));
            Assert.Equal(Direction.East, Direction.North.RotateClockwise());
            Assert.Equal(Direction.West, Direction.North.RotateAntiClockwise());
            Assert.Equal(Direction.None, Direction.None.RotateClockwise());
            // The range is inclusive on both corners: 2 columns times 3 rows gives 6 coordinates.
            Assert.Equal(6, Coordinate.GetRange(new Coordinate(0, 0), new Coordinate(1, 2)).Count());
            Assert.Equal(new Coordinate(-1, 1), new GridInfo().WorldPointToGridCoordinate(new Vector3(-0.1f, -0.7f)));
            // A value outside the defined directions has no offset and throws rather than
            // returning a default.
            Assert.Throws<KeyNotFoundException>(() => CoordinateOffset.For((Direction)9));
        }

        [Fact]
        public void ResourcesAreCachedByNameAndAMissingOneIsNull()
        {
            Game.Restart();
            // Repeated loads return the same instance, a missing sprite gives null, and a missing
            // JSON resource throws instead.
            Assert.Same(ResourceFactory.Load<Sprite>("World/Cell/Grass"), ResourceFactory.Load<Sprite>("World/Cell/Grass"));
            Assert.Null(ResourceFactory.Load<Sprite>("World/Cell/Nothing"));
            Assert.Throws<ArgumentException>(() => PelroNia.Chemystery.Serialization.Json.LoadJsonResource<object>("Nothing"));
        }

        [Fact]
        public void PathLookupFindsDirectChildrenAndNamesTheFailingPart()
        {
            Game.Restart();
            // Lookup walks direct children only: StartButton is not a direct child of Views, so
            // that lookup fails with a message naming the part that was not found.
            Assert.Equal("StartButton", GameObjectExtensions.Find("UI/Views/SplashView/StartButton").name);
            var error = Assert.Throws<ArgumentException>(() => GameObjectExtensions.Find("UI/Views/StartButton"));
            Assert.Contains("StartButton", error.Message);
            Assert.Throws<ArgumentException>(() => GameObjectExtensions.Find("Nowhere/Views"));
            Assert.False(GameObjectExtensions.Find("UI").TryFindChild("Views/Nowhere", out var child));
            Assert.Null(child);
            Assert.Equal("UI/Views/SplashView", GameObjectExtensions.Find("UI/Views/SplashView").GetPath());
        }

        [Fact]
        public void UiWrappersRaiseTheirEventsOnChanges()
        {
            Game.Restart();
            Build("Driver\nDriver/Drop Dropdown options=A|B|C value=1\nDriver/Image Image\nDriver/Slider Slider\nDriver/Input InputField\n" +
                  "Driver/Toggle Toggle\nDriver/Toggle/Label Text \"Sound\"\nDriver/Button Button,Image size=100,40\nDriver/Button/Label Text \"Go\"");
            var drop = new UnityDropDown("Driver/Drop");
            var options = new List<string>();
            drop.OnOptionChanged += (o, e) => options.Add(e.Text);
            // Setting an existing option selects it and raises the event. "Z" is not an option, so
            // the selection falls back to "A", which is also raised.
            drop.Text = "C";
            drop.Text = "Z";
            Assert.Equal(new[] { "C", "A" }, options);

            // An empty image name hides the image; a valid resource path shows it with that
            // sprite.
            var image = new UnityImage("Driver/Image") { ImageName = "" };
            Assert.False(image.Visible);
            image.ImageName = "World/Cell/Wall";
            Assert.True(image.Visible);
            Assert.Equal("Wall", image.Sprite.name);

            var values = new List<object>();
            var slider = new UnitySlider("Driver/Slider");
            slider.OnValueChanged += (o, e) => values.Add(e.Value);
            slider.Value = 0.25f;
            // Setting the same value twice raises one event, so only changes are reported.
            slider.Value = 0.25f;
            var input = new UnityTextInput("Driver/Input");
            input.OnTextChanged += (o, e) => values.Add(e.Text);
            input.Text = "hello";
            var toggle = new UnityToggle("Driver/Toggle");
            toggle.PropertyChanged += (o, e) => values.Add(e.PropertyName);
            toggle.IsOn = true;
            Assert.Equal(new object[] { 0.25f, "hello", "IsOn" }, values);
            Assert.Equal("Sound", toggle.Text);

            var button = new UnityButton("Driver/Button");
            var presses = 0;
            button.OnPress += (o, e) => presses++;
            Assert.Equal("Go", button.Text);
            Game.Host.Click("Driver/Button");
            // Once the button is disabled its click no longer raises OnPress, so only the first
            // press counts.
            button.Enabled = false;
            Game.Host.Click("Driver/Button");
            Assert.Equal(1, presses);
        }

        [Fact]
        public void KeysAreIgnoredWhileATextFieldIsSelected()
        {
            Game.Restart();
            Game.Host.Press(KeyCode.F9);
            // Typing into the editor's level name field keeps it selected. Input reports D as held
            // while SpecialInput ignores it, until a button click takes the selection away.
            Game.Host.Set("EditorView/Settings/LevelName", "Typing");
            Input.SetKey(KeyCode.D, true);
            Game.Host.Frame();
            Assert.True(Input.GetKey(KeyCode.D));
            Assert.False(SpecialInput.IsKeyHeld(KeyCode.D));
            Game.Host.Click("EditorView/Menu/NewButton");
            Assert.True(SpecialInput.IsKeyHeld(KeyCode.D));
            // Released here so later tests do not start with D held.
            Input.SetKey(KeyCode.D, false);
        }

        [Fact]
        public void TransitionsCoverTheScreenAndUncoverIt()
        {
            Game.Restart();
            TimelineBuilder.Create().Add(TransitionManager.Strips.FadeOut(1f)).Play();
            Game.Host.Run(1.1f);
            var strips = Game.Host.Find("UI/Transitions/Strips");
            Assert.True(strips.activeSelf);
            // After the one-second fade out the strips are active and every strip sits at y 0,
            // covering the screen.
            Assert.All(strips.GetChildren(), s => Assert.Equal(0f, ((RectTransform)s.transform).anchoredPosition.y));

            TimelineBuilder.Create().Add(TransitionManager.Squares.FadeOut(0.5f)).Play();
            Game.Host.Run(0.6f);
            var squares = Game.Host.Find("UI/Transitions/Squares").GetComponentsInChildren<UnityEngine.UI.Image>(true);
            // The squares transition covers the screen with 144 images, all fully opaque once its
            // 0.5 s fade out is done.
            Assert.Equal(144, squares.Length);
            Assert.All(squares, s => Assert.Equal(1f, s.color.a));

            TimelineBuilder.Create().Add(TransitionManager.Strips.FadeIn(1f)).Add(TransitionManager.Squares.FadeIn(0.5f)).Play();
            // The two fade ins run one after the other for 1.5 s in total. After 1.7 s the strips
            // are inactive and parked at y 1080, and the squares are hidden.
            Game.Host.Run(1.7f);
            Assert.False(strips.activeSelf);
            Assert.False(Game.Shown("UI/Transitions/Squares"));
            Assert.All(strips.GetChildren(), s => Assert.Equal(1080f, ((RectTransform)s.transform).anchoredPosition.y));
        }

        [Fact]
        public void RandomAndEnumHelpersKeepTheirBounds()
        {
            var rng = new SeededRandomNumberGenerator(7);
            Assert.All(Enumerable.Range(0, 50), i =>
            {
                // Over 50 draws a chance of 0 never hits and 100 always hits; NextInt(2, 5) stays
                // within 2 to 4, so its upper bound is exclusive.
                Assert.False(rng.Chance(0));
                Assert.True(rng.Chance(100));
                Assert.InRange(rng.NextInt(2, 5), 2, 4);
                Assert.InRange(rng.NextFloat(2f, 5f), 2f, 5f);
            });
            // Parsing ignores case, and an unknown name throws ArgumentException.
            Assert.Equal(ActorType.Boulder, "bOuLdEr".ToEnum<ActorType>());
            Assert.Throws<ArgumentException>(() => "Pebble".ToEnum<ActorType>());
            // A type that is not an enum yields no values rather than throwing.
            Assert.Empty(typeof(string).GetValues<int>());
            Assert.Equal(3, MathUtil.Clamp(5, 10, 3));
            Assert.Equal("x", new[] { "x" }.GetRandom());
            Assert.Equal("a-b", new[] { "a", "b" }.StringJoin("-"));
            Assert.Equal(0.5f, ColorExtensions.Interpolate(Color.black, Color.white, 0.5f).r);
        }

        /// <summary>
        /// Logs its start, stop and tick events under its name, and exposes the protected AddSystem
        /// and ChildSystems to the test.
        /// </summary>
        private class Recorder : BranchSystem
        {
            public readonly List<string> Log = new List<string>();

            public Recorder(string name)
            {
                OnStarted += (o, e) => Log.Add(name + " started");
                OnStopped += (o, e) => Log.Add(name + " stopped");
                OnVariableTick += (o, e) => Log.Add(name + " tick");
            }

            public T Add<T>(T child) where T : ISystem => AddSystem(child);

            public int Children => ChildSystems.Count;
        }

        [Fact]
        public void SystemsTickWhenEnabledAndChildrenJoinAfterThePass()
        {
            var parent = new Recorder("parent");
            var child = parent.Add(new Recorder("child"));
            // A child added before a pass joins only after it: the first tick does not reach the
            // child and the second does.
            parent.DoVariableTick();
            Assert.Empty(child.Log);
            parent.DoVariableTick();
            Assert.Equal(new[] { "child tick" }, child.Log);

            child.Enabled = false;
            // Disabling twice logs one stop, so a repeated Enabled value is ignored.
            child.Enabled = false;
            parent.DoVariableTick();
            Assert.Equal(new[] { "child tick", "child stopped" }, child.Log);

            child.Destroy();
            child.Enabled = true;
            // After Destroy the next tick removes the child from its parent, and setting Enabled
            // again has no effect.
            parent.DoVariableTick();
            Assert.Equal(0, parent.Children);
            Assert.False(child.Enabled);
        }

        [Fact]
        public void ButtonBarStacksAButtonPerEntryAndRemovesTheTemplate()
        {
            Game.Restart();
            Build("Driver");
            var pressed = new List<string>();
            // Each text becomes a button named "<text> Button" that runs its action. The frame
            // lets the layout settle before positions are read.
            var bar = ButtonBar.Create("Driver", "UI/LoadButtonBar", new[] { "one", "two", "three" }.Select(t => (t, (Action)(() => pressed.Add(t)))));
            Game.Host.Frame();

            var buttons = bar.GetChildren().ToList();
            Assert.Equal(new[] { "one Button", "two Button", "three Button" }, buttons.Select(b => b.name));
            // Buttons are stacked 35 apart from -5 downward. The bar's height of 110 is 3 × 35 +
            // 5, and it has only the three buttons, so the template is not among its children.
            Assert.Equal(new[] { -5f, -40f, -75f }, buttons.Select(b => ((RectTransform)b.transform).anchoredPosition.y));
            Assert.Equal(110f, ((RectTransform)bar.transform).sizeDelta.y);
            Game.Host.Click("Driver/LoadButtonBar(Clone)/two Button");
            Assert.Equal(new[] { "two" }, pressed);
        }

        [Fact]
        public void ButtonRepeaterFiresOnPressThenEveryIntervalUntilReleasedOrLeft()
        {
            Game.Restart();
            var repeater = Build("Driver Image").AddComponent<ButtonRepeater>();
            var fired = 0;
            repeater.OnFire = () => fired++;
            // The press fires once at once, and two more fires come within half a second; leaving
            // the button stops any further firing.
            repeater.OnPointerDown(null);
            Assert.Equal(1, fired);
            Game.Host.Run(0.5f);
            Assert.Equal(3, fired);
            repeater.OnPointerExit(null);
            Game.Host.Run(0.5f);
            Assert.Equal(3, fired);
        }

        [Fact]
        public void BehavioursShakeGrowAndFitTheirRects()
        {
            Game.Restart();
            var root = Build("Driver size=100,20 pos=10,10");
            var rect = (RectTransform)root.transform;
            var shake = root.AddComponent<ViewShake>();
            Game.Host.Frame();
            // ViewShake stays disabled until Shake is called. After the shake it returns the rect
            // to its starting position (10, 10) and disables itself again.
            Assert.False(shake.enabled);
            shake.Shake(3f, 1f);
            Game.Host.Run(0.3f);
            Assert.NotEqual(new Vector2(10, 10), rect.anchoredPosition);
            Game.Host.Run(0.8f);
            Assert.Equal(new Vector2(10, 10), rect.anchoredPosition);
            Assert.False(shake.enabled);

            root.AddComponent<MaskAnimator>();
            // MaskAnimator starts the width at 0 and grows it to the rect's 100: about 50 after 5
            // s and the full 100 by 11 s.
            Assert.Equal(0f, rect.sizeDelta.x);
            Game.Host.Run(5f);
            Assert.Equal(50f, rect.sizeDelta.x, 0);
            Game.Host.Run(6f);
            Assert.Equal(100f, rect.sizeDelta.x);

            root.AddComponent<ResizeToSafeArea>();
            Game.Host.Frame();
            // With the host screen's safe area the upper anchor is (1, 1).
            Assert.Equal(new Vector2(1, 1), rect.anchorMax);
        }

        [Fact]
        public void BoundTimelinesPlayPerParentAndStop()
        {
            Game.Restart();
            var parent = new object();
            var last = 0f;
            // The timeline is bound to the parent object, and stopping that object's player
            // freezes the coefficient near 0.5.
            TimelineBuilder.Create().WithCoeff(1f, c => last = c).Play(parent);
            Game.Host.Run(0.5f);
            Assert.InRange(last, 0.4f, 0.6f);
            parent.StopTimelinePlayer();
            Game.Host.Run(1f);
            Assert.InRange(last, 0.4f, 0.6f);
        }

        [Fact]
        public void PlayerControlFollowsAPathAndMapButtonsHoldAnImage()
        {
            Game.Restart();
            Build("Driver\nDriver/Marker Image\nDriver/Map Button,Image\nDriver/Map/Image Image");
            var control = new PlayerControl("Driver/Marker") { Offset = new Vector2(1, 1) };
            control.FollowPath(new[] { new Vector2(0, 0), new Vector2(10, 0), new Vector2(10, 10) }, 0.2f, true);
            Game.Host.Run(0.1f);
            Assert.True(control.Animating);
            Assert.Equal("Proto/TestPlane", control.ImageName);
            Game.Host.Run(0.5f);
            Assert.False(control.Animating);
            // After the walk the marker rests on the last path point plus the offset, (10, 10) +
            // (1, 1) = (11, 11), and its image changes back once Animating is false.
            Assert.Equal(new Vector2(11, 11), control.Position);
            Assert.Equal("World/Gizmo/Dude", control.ImageName);

            Assert.NotNull(new MapButton("Driver/Map").Image);
        }

        /// <summary>
        /// Test builder that records each line's two endpoints and returns itself, so calls can be
        /// chained.
        /// </summary>
        private class Lines : ISVGBuilder
        {
            public readonly List<Vector2> Points = new List<Vector2>();
            public ISVGBuilder AddLine(Vector2 start, Vector2 end, Color color, float thickness, float pattern) { Points.Add(start); Points.Add(end); return this; }
            public Sprite ToSprite() => null;
        }

        [Fact]
        public void SvgHandsOutTheBuilderItWasGiven()
        {
            var sizes = new List<(int, int)>();
            SVG.SetBuilder((w, h) => { sizes.Add((w, h)); return new Lines(); });
            // SVG.Create calls the registered factory once with the width and height and returns
            // that factory's builder.
            var builder = (Lines)SVG.Create(4, 3).AddLine(Vector2.zero, new Vector2(1, 1), Color.black, 1f, 0f);
            Assert.Equal(new[] { (4, 3) }, sizes);
            Assert.Equal(2, builder.Points.Count);
        }
    }
}
