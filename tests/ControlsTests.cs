/*
 * Drives the sample's custom controls through templates, routed events, gamepad input and the
 * visual state manager, asserting on the states and messages each produces. Tests that reach a
 * service or signed-in gamers open a RunningApp in a using block and pump it with app.RunUntil;
 * the others pump TestRuntime. Static settings such as ContentRating limits are changed inside try
 * blocks and restored in finally, and Messenger registrations are removed at the end, because all
 * tests share them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Controls;
using Microsoft.Xbox.Media;
using Microsoft.Xbox.Samples.Video.Controls;
using Microsoft.Xbox.Samples.Video.Controls.GamePad;
using Microsoft.Xbox.Samples.Video.Controls.MasterPage;
using Microsoft.Xbox.Samples.Video.Controls.ParentalRating;
using Microsoft.Xbox.Samples.Video.Controls.QuickJump;
using Microsoft.Xbox.Samples.Video.Controls.Rotator;
using Microsoft.Xbox.Samples.Video.Controls.Samples;
using Microsoft.Xbox.Samples.Video.Controls.Vui;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.Sample;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace Microsoft.Xbox.Samples.Video.Tests
{
    /// <summary>
    /// The controls' jobs, used as a page uses them; those that reach a service run in the real App.
    /// </summary>
    public class ControlsTests
    {
        public ControlsTests()
        {
            TestRuntime.Start();
        }

        [Fact]
        public void ClockShowsTheTimeOfDay()
        {
            // The time is read before and after the control is built, so a change of minute in
            // between does not fail the test.
            string before = DateTime.Now.ToShortTimeString();
            Clock clock = new Clock();
            Assert.Contains(clock.Content, new[] { before, DateTime.Now.ToShortTimeString() });
        }

        [Fact]
        public void MasterPageBarButtonsNavigateUnlessThePageHandlesThem()
        {
            // Reset drops registrations left by other tests before this one counts the messages
            // sent.
            Messenger.Reset();
            MasterPage page = new MasterPage();
            page.ApplyTemplate();
            TopMasterPageBar bar = Assert.IsType<TopMasterPageBar>(page.FindName("TopMasterPageBar"));
            bar.ApplyTemplate();
            // Select is lazy, so the buttons are looked up when the loop below enumerates them.
            var buttons = new[] { "BackButton", "HomeButton", "SearchButton", "SettingsButton" }.Select(name => Assert.IsType<Button>(bar.FindName(name)));

            List<MessageBase> sent = new List<MessageBase>();
            // The true flag also delivers messages derived from MessageBase, which is how one list
            // records every kind of navigation message.
            Messenger.Default.Register<MessageBase>(this, true, sent.Add);
            // Home is marked handled by the page, so only Back, Search and Settings send messages:
            // one back message, then the two page navigations.
            page.HomeButtonClick += (s, e) => e.Handled = true;
            foreach (Button button in buttons)
            {
                button.RaiseClick();
            }

            Assert.IsType<NavigateBackMessage>(sent[0]);
            Assert.Equal(new[] { Pages.SearchPage, Pages.SettingsPivotPage }, sent.Skip(1).Cast<NavigateToMessage>().Select(m => m.PageSourceUri));
            Messenger.Default.Unregister(this);
        }

        [Fact]
        public void LandingBarShowsTheSignedInGamersAndExits()
        {
            using (RunningApp app = new RunningApp("Sample", null, "Alice"))
            {
                AppLandingTopMasterPageBar bar = new AppLandingTopMasterPageBar();
                bar.ApplyTemplate();
                Button exit = Assert.IsType<Button>(bar.FindName("ExitButton"));
                // The gamer tags fill in only after Loaded is raised, and they arrive
                // asynchronously.
                bar.RaiseLoaded();
                Assert.True(app.RunUntil(() => bar.GamerTag0 == "Alice"));
                Assert.NotNull(bar.GamerImage0);

                // A second sign-in brings a second image and a second authentication. Signing that
                // gamer out clears the image and collapses it.
                SignedInGamer.SignIn("Bob", true);
                Assert.True(app.RunUntil(() => bar.GamerImage1 != null && app.Authentications == 2));
                Assert.Equal(Visibility.Visible, bar.GamerImage1Visibility);
                SignedInGamer.SignOut("Bob");
                Assert.True(app.RunUntil(() => bar.GamerImage1 == null));
                Assert.Equal(Visibility.Collapsed, bar.GamerImage1Visibility);

                bool raised = false, sent = false;
                bar.BackButtonClick += (s, e) => raised = true;
                Messenger.Default.Register<NavigateBackMessage>(this, m => sent = true);
                // The exit button raises BackButtonClick and also sends a NavigateBackMessage.
                exit.RaiseClick();
                Assert.True(raised && sent);
            }
        }

        [Fact]
        public void ParentalControlledImageObscuresWhatTheFamilySettingsRefuse()
        {
            using (RunningApp app = new RunningApp("Sample", null, "Child"))
            {
                ParentalControlledImage image = new ParentalControlledImage();
                image.ApplyTemplate();
                image.Model = SampleSettings.Movie();
                Assert.Equal("VisibleState", VisualStateManager.GetCurrentState(image));
                // With the movie limit lowered, the test sets Model again, through an episode and
                // back to the movie, and expects the obscured state. The limit is restored in
                // finally.
                ContentRating.MovieLevelLimit = 1;
                try
                {
                    image.Model = SampleSettings.Episode();
                    image.Model = SampleSettings.Movie();
                    Assert.Equal("ObfuscateState", VisualStateManager.GetCurrentState(image));
                }
                finally
                {
                    ContentRating.MovieLevelLimit = 255;
                }

                image.Thumbnail = SampleSettings.StandardThumbnail;
                Assert.Equal(SampleSettings.StandardThumbnail, ((BitmapImage)image.ThumbnailSource).UriSource);
            }
        }

        [Fact]
        public void QuickJumpSlotsMarkersAndDateTexts()
        {
            // Starting at 22:40 with a 3-hour span, the list starts at the hour (22:00) and ends
            // at 23:30 the next day. That is 25.5 h, which fits 52 entries at half-hour steps.
            List<object> slots = QuickJumpHelper.GetDateTimeItemsList(new DateTime(2026, 3, 4, 22, 40, 0), TimeSpan.FromHours(3));
            Assert.Equal(new DateTime(2026, 3, 4, 22, 0, 0), slots.First());
            Assert.Equal(new DateTime(2026, 3, 5, 23, 30, 0), slots.Last());
            Assert.Equal(52, slots.Count);
            // Index 4 is 22:00 plus 2 h, which is the start of the next day, and it is the only
            // marker index. A null list gives no markers.
            Assert.Equal(new[] { 4 }, QuickJumpHelper.GetSegmentMarkerItemsIndiciesForDateTimeItemsList(slots));
            Assert.Empty(QuickJumpHelper.GetSegmentMarkerItemsIndiciesForDateTimeItemsList(null));

            DateTime when = new DateTime(2026, 3, 4, 17, 6, 0);
            Assert.Equal("5:06PM", new ShortTimeValueConverter().Convert(when, typeof(string), null, null));
            Assert.Equal("03/04", new ShortDateValueConverter().Convert(when, typeof(string), null, null));
            Assert.Equal("WED", new AbbreviatedDayOfWeekValueConverter().Convert(when, typeof(string), null, null));
            // The converter returns an empty string for a value that is not a DateTime.
            Assert.Equal(string.Empty, new DateTimeValueConverter().Convert("not a date", typeof(string), null, null));
        }

        [Fact]
        public void QuickJumpPanelPlacesMarkersByTheirTime()
        {
            QuickJumpSliderPanel panel = null;
            var early = new NuiTimelineMarker { Time = TimeSpan.FromSeconds(30), Width = 10 };
            var late = new NuiTimelineMarker { Time = TimeSpan.FromSeconds(115), Duration = TimeSpan.FromSeconds(10), Width = 12 };
            var items = new QuickJumpSliderItemsControl { Duration = TimeSpan.FromSeconds(120) };
            items.Template = new ControlTemplate(() =>
            {
                panel = new QuickJumpSliderPanel();
                panel.Children.Add(early);
                panel.Children.Add(late);
                return panel;
            });
            items.ApplyTemplate();
            // Markers are placed in proportion to time: 30 s of 120 s across 800 px puts the early
            // marker at x 200, keeping its own width of 10. The late marker starts at 115 s and
            // lasts 10 s, which runs past the 120 s duration, and the test expects it collapsed.
            panel.Measure(new Size(800, 100));
            panel.Arrange(new Rect(0, 0, 800, 100));
            Assert.Equal(new Rect(200, 0, 10, 100), LayoutInformation.GetLayoutSlot(early));
            Assert.Equal(Visibility.Visible, early.Visibility);
            Assert.Equal(Visibility.Collapsed, late.Visibility);
        }

        [Fact]
        public void QuickJumpSliderDrivesItsTimelineAndZoomsInWhileScrubbed()
        {
            QuickJumpSlider slider = new QuickJumpSlider { Duration = TimeSpan.FromHours(3) };
            slider.ApplyTemplate();
            NuiTimeline timeline = Assert.IsType<NuiTimeline>(slider.FindName("PART_NuiTimeline"));
            // The slider passes its Duration to the timeline part it finds in its template.
            Assert.Equal(TimeSpan.FromHours(3), timeline.Duration);
            Assert.Equal("ZoomedOut", VisualStateManager.GetCurrentState(slider));
            slider.SegmentMarkers.Add(new NuiTimelineMarker { Time = TimeSpan.FromMinutes(30) });
            // SegmentMarkers belongs to each slider: a new slider's collection stays empty after
            // another slider's has been added to.
            Assert.Empty(new QuickJumpSlider().SegmentMarkers);

            List<TimeSpan> scrubbed = new List<TimeSpan>();
            slider.Scrubbing += (s, e) => scrubbed.Add(e.Position);
            // The slider is zoomed in only while scrubbing. Its Scrubbing event reports the
            // ScrubTo positions but not the start position.
            timeline.StartScrubbing(TimeSpan.FromMinutes(10));
            timeline.ScrubTo(TimeSpan.FromMinutes(50));
            Assert.Equal("ZoomedIn", VisualStateManager.GetCurrentState(slider));
            timeline.CompleteScrubbing();
            Assert.Equal("ZoomedOut", VisualStateManager.GetCurrentState(slider));
            Assert.Equal(new[] { TimeSpan.FromMinutes(50) }, scrubbed);
        }

        [Fact]
        public void RotatorStepsAndWrapsWithTheStickAndItsIndicatorsFollow()
        {
            ItemsControlRotator rotator = new ItemsControlRotator();
            rotator.ApplyTemplate();
            TransitioningContentControl shown = Assert.IsType<TransitioningContentControl>(rotator.FindName("TransitionControl"));
            rotator.ItemTemplate = new DataTemplate(() => new Button());
            rotator.ItemsSource = new List<string> { "a", "b", "c" };
            // The first indicator is selected as soon as items are set.
            Assert.True(((SelectedItemIndicator)rotator.AllStates[0]).IsSelected);

            rotator.Focus();
            Control shownItem = Assert.IsType<Button>(shown.Content);
            // Pushing the stick back from the first item wraps to the last one ("c"). The handler
            // returns true when it uses the input.
            Assert.True(shownItem.RaiseGamePadThumbStickMoved(GamePadSide.Left, -0.9));
            Assert.Equal("c", ((FrameworkElement)rotator.SelectedContainer).DataContext);
            ((Control)rotator.SelectedContainer).RaiseGamePadThumbStickMoved(GamePadSide.Left, 0.2);
            ((Control)rotator.SelectedContainer).RaiseGamePadThumbStickMoved(GamePadSide.Left, 0.9);
            // The weak 0.2 push does not step, and the 0.9 push wraps from the last item back to
            // index 0; the indicators follow the selected index.
            Assert.Equal(0, rotator.SelectedIndex);
            Assert.Equal(new[] { true, false, false }, rotator.AllStates.Cast<SelectedItemIndicator>().Select(i => i.IsSelected));

            // A longer list set while the rotator has the focus keeps the shown item and can be stepped through.
            rotator.ItemsSource = new List<string> { "a", "b", "c", "d" };
            ((Control)rotator.SelectedContainer).RaiseGamePadThumbStickMoved(GamePadSide.Left, -0.9);
            // Stepping back from "a" now wraps to the new last item "d".
            Assert.Equal("d", ((FrameworkElement)rotator.SelectedContainer).DataContext);
        }

        [Fact]
        public void XboxBehaviorSetsTheLegendVoiceValueAndButtonSoundsThroughTheServices()
        {
            using (RunningApp app = new RunningApp())
            {
                Button back = new Button();
                // The legend text and the voice value are looked up by localization key, and
                // IsBackButton sets the back click sound.
                new XboxBehavior { LegendAButtonTextLocalizationKey = "LegendBack", VuiValueKey = "LegendExit", IsBackButton = true, IsSmallButton = true }.Attach(back);
                Assert.Equal("Back", Legend.GetButtonTexts(back)[0]);
                Assert.Equal("Exit", VuiManager.GetVuiValue(back));
                Assert.Equal(Sounds.DefaultButtonBackUri, Sounds.GetButtonClickUri(back));

                Button exit = new Button();
                Sounds.SetButtonClickUri(exit, Sounds.DefaultButtonBackUri);
                var model = new Titled { Title = "Play" };
                exit.DataContext = model;
                // IsExitButton clears a click sound set earlier. A VuiBinding follows the
                // DataContext, so a changed Title updates the voice value.
                new XboxBehavior { IsExitButton = true, VuiBinding = new Binding("Title") }.Attach(exit);
                Assert.Null(Sounds.GetButtonClickUri(exit));
                Assert.Equal("Play", VuiManager.GetVuiValue(exit));
                model.Title = "Pause";
                Assert.Equal("Pause", VuiManager.GetVuiValue(exit));
            }
        }

        [Fact]
        public void VoiceTextDropsCharactersSpeechCannotTake()
        {
            // Comma and exclamation mark each become a space, hence the two spaces and the
            // trailing one.
            Assert.Equal("Hello  World ", VuiTextHelper.DisplayTextToSemanticText("Hello, World!"));
            // The period becomes a space while slash and semicolon are kept; null gives an empty
            // string.
            Assert.Equal("/a b/c;", VuiTextHelper.RemoveUnhandledCharacters("/a.b/c;"));
            Assert.Equal(string.Empty, VuiTextHelper.RemoveUnhandledCharacters(null));
            Assert.Equal("plain", VuiTextHelper.CustomProcessing("plain"));
        }

        [Fact]
        public void FocusSamplesLoadAndFocusBehavioursMoveFocus()
        {
            FocusSamples samples = new FocusSamples();
            Grid root = (Grid)samples.Content;
            Button topLeft = (Button)samples.FindName("btnTopLeft");
            Button bottomRight = (Button)samples.FindName("btnBottomRight");
            // The bottom-right button sits in row 2, column 2 of a grid holding 6 children.
            Assert.Equal(new[] { 2, 2 }, new[] { Grid.GetRow(bottomRight), Grid.GetColumn(bottomRight) });
            Assert.Equal(6, root.Children.Count);

            // Clicking the button with this behaviour moves focus to the control named by
            // ToGiveFocusControlName.
            var onClick = new GiveFocusOnClickBehavior { ToGiveFocusControlName = "btnBottomRight" };
            onClick.Attach(topLeft);
            topLeft.RaiseClick();
            Assert.Same(bottomRight, FocusManager.GetFocusedElement());
            onClick.Detach();

            topLeft.Visibility = Visibility.Collapsed;
            // With GiveFocusToChild on the grid and the top-left button collapsed, focusing
            // Button1_1 ends with Button0_1 focused after pumping.
            new GiveFocusToChild().Attach(root);
            samples.Focus();
            ((Button)samples.FindName("Button1_1")).Focus();
            Assert.True(TestRuntime.RunUntil(() => FocusManager.GetFocusedElement() == samples.FindName("Button0_1")));
            bottomRight.Focus();
            // The bottom-right button keeps focus for a full second of pumping.
            Assert.False(TestRuntime.RunUntil(() => FocusManager.GetFocusedElement() != bottomRight, 1));

            SampleVM viewModel = new SampleVM();
            // The view model fills TestObjects asynchronously, with 8 entries once loaded.
            Assert.True(TestRuntime.RunUntil(() => viewModel.TestObjects != null));
            Assert.Equal(8, viewModel.TestObjects.Count);
        }

        /// <summary>
        /// Model that raises PropertyChanged so that the VuiBinding on the exit button picks up a
        /// new Title.
        /// </summary>
        private class Titled : INotifyPropertyChanged
        {
            private string title;

            public event PropertyChangedEventHandler PropertyChanged;

            public string Title
            {
                get
                {
                    return this.title;
                }

                set
                {
                    this.title = value;
                    // The null-conditional call skips raising the event when no one is subscribed.
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Title"));
                }
            }
        }
    }
}
