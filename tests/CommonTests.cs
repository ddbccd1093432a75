/*
 * Exercises the shared helpers of the video sample by calling them as the app does and asserting
 * on what comes back. Most tests set static state such as the IoC container, Messenger.Default,
 * Guide, Kinect and RuntimeHelpers, then put it back, because every test in the class uses the
 * same process-wide objects. Asynchronous helpers are driven by TestRuntime.RunUntil, which pumps
 * the runtime until a condition holds or time runs out. Web calls go to a LoopbackServer that
 * answers fixed paths with fixed status codes and bodies and records the last Authorization header
 * and body it received.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Controls;
using Microsoft.Xbox.Input;
using InputModality = Microsoft.Xbox.Input.InputModality;
using Microsoft.Xbox.Samples.Video.Common.Authentication;
using Microsoft.Xbox.Samples.Video.Common.Exceptions;
using Microsoft.Xbox.Samples.Video.Common.Helpers;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Common.Merge;
using Microsoft.Xbox.Samples.Video.Common.Network;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Common.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Microsoft.Xbox.Samples.Video.Tests
{
    /// <summary>
    /// The common part: container, user store, web requests, strings, storage, dialogs, dispatching,
    /// ratings and merging.
    /// </summary>
    public class CommonTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the runtime is started before every test
        /// method.
        /// </summary>
        public CommonTests()
        {
            TestRuntime.Start();
        }

        [Fact]
        public void IoCKeepsTransientSingletonAndInstanceBindingsAndInjectsProperties()
        {
            // After Clear, IMessenger still resolves to Messenger.Default, so that binding
            // survives a cleared container.
            IoC.Clear();
            Assert.Same(Messenger.Default, IoC.Get<IMessenger>());
            IoC.Register<ISerialization, XmlSerialization>();
            IoC.RegisterAsSingleton<IAuthenticatedUserRepository, AuthenticatedUserRepository>();
            Messenger messenger = new Messenger();
            IoC.Register<IMessenger>(messenger);

            // A Register<I, T> binding builds a new object on each Get, while a singleton binding
            // returns one instance to both the generic and the Type-based Get.
            Assert.NotSame(IoC.Get<ISerialization>(), IoC.Get<ISerialization>());
            Assert.Same(IoC.Get<IAuthenticatedUserRepository>(), IoC.Get(typeof(IAuthenticatedUserRepository)));
            Assert.Same(messenger, IoC.Get<IMessenger>());

            // NetworkWebRequestMaker has no binding of its own: Get builds it and fills its
            // properties from the container, and Buildup fills the properties of an object made
            // outside the container.
            NetworkWebRequestMaker built = IoC.Get<NetworkWebRequestMaker>();
            NetworkWebRequestMaker existing = new NetworkWebRequestMaker();
            IoC.Buildup(existing);
            Assert.IsType<XmlSerialization>(built.XmlSerialization);
            Assert.Same(IoC.Get<IAuthenticatedUserRepository>(), existing.AuthenticatedUserRepository);

            Assert.True(IoC.IsRegistered(typeof(ISerialization)));
            IoC.Unregister(typeof(ISerialization));
            Assert.False(IoC.IsRegistered(typeof(ISerialization)));
            // Once unregistered, resolving the interface throws rather than returning null.
            Assert.ThrowsAny<Exception>(() => IoC.Get<ISerialization>());
        }

        [Fact]
        public void AuthenticatedUserIsTheEngagedThenTheRememberedThenTheOwnerThenTheFirstUser()
        {
            AuthenticatedUserRepository repository = new AuthenticatedUserRepository();
            AuthenticatedUser first = new AuthenticatedUser { GamerTag = "First", PlayerIndex = 0 };
            AuthenticatedUser engaged = new AuthenticatedUser { GamerTag = "Engaged", PlayerIndex = 1 };
            AuthenticatedUser remembered = new AuthenticatedUser { GamerTag = "Remembered", PlayerIndex = 2 };
            // A second add under the key "First" does not replace the first user, and the first
            // user added is marked as the application owner.
            repository.AddAuthenticatedUser("First", first);
            repository.AddAuthenticatedUser("Engaged", engaged);
            repository.AddAuthenticatedUser("First", remembered);
            Assert.Same(first, repository.AuthenticatedUser);
            Assert.Same(first, repository.GetAuthenticatedUserByGamerTag("First"));
            Assert.True(first.IsApplicationOwnerUser);

            // Setting the engaged index to a user's PlayerIndex makes that user the current one,
            // ahead of the remembered gamer tag.
            repository.EngagedUserIndex = 1;
            Assert.Same(engaged, repository.AuthenticatedUser);

            repository.AddAuthenticatedUser("Remembered", remembered);
            // With the engaged index at 254, no player index from these users matches, and the
            // remembered gamer tag decides.
            repository.EngagedUserIndex = 254;
            repository.CurrentlyAuthenticatedUserGamerTag = "Remembered";
            Assert.Same(remembered, repository.AuthenticatedUser);

            repository.EngagedUserIndex = 2;
            // Removing the engaged user sets the index back to 254 and clears the remembered tag,
            // so the owner "First" is current again. Gamer tags come back in the order they were
            // added.
            repository.RemoveAuthenticatedUser("Remembered");
            Assert.Equal(254, repository.EngagedUserIndex);
            Assert.Same(first, repository.AuthenticatedUser);
            Assert.Equal(new[] { "First", "Engaged" }, repository.AuthenticatedUserGamerTags());

            repository.RemoveAuthenticatedUser("First");
            repository.RemoveAuthenticatedUser("Engaged");
            // With no users left, the current user is null and the remembered tag becomes the
            // empty string rather than null.
            Assert.Null(repository.AuthenticatedUser);
            Assert.Equal(string.Empty, repository.CurrentlyAuthenticatedUserGamerTag);
        }

        [Fact]
        public void WebRequestsDeserializeParseStreamAndPutAndReportFailures()
        {
            byte[] image = new byte[] { 1, 2, 3, 250 };
            // Paths map to a status code and a body; "/refused" answers 403 and any other path is
            // unknown to the server.
            var answers = new Dictionary<string, Tuple<int, byte[]>>
            {
                { "/error.xml", Tuple.Create(200, Encoding.UTF8.GetBytes(new XmlSerialization().Serialize(new ErrorData { Title = "T", Message = "M" }))) },
                { "/data.json", Tuple.Create(200, Encoding.UTF8.GetBytes("{ \"count\": 3 }")) },
                { "/image.png", Tuple.Create(200, image) },
                { "/put", Tuple.Create(200, Encoding.UTF8.GetBytes("stored")) },
                { "/refused", Tuple.Create(403, Encoding.UTF8.GetBytes("denied")) },
            };
            AuthenticatedUserRepository users = new AuthenticatedUserRepository();
            users.AddAuthenticatedUser("Gamer", new AuthenticatedUser { GamerTag = "Gamer", AppToken = "XBL2.0 x=abc" });
            NetworkWebRequestMaker maker = new NetworkWebRequestMaker { XmlSerialization = new XmlSerialization(), AuthenticatedUserRepository = users };
            List<NavigateToErrorMessage> errors = new List<NavigateToErrorMessage>();
            // Failures are reported through Messenger.Default as NavigateToErrorMessage, so the
            // test collects them there.
            Messenger.Default.Register<NavigateToErrorMessage>(this, errors.Add);

            using (LoopbackServer server = new LoopbackServer(answers))
            {
                ErrorData data = null;
                // With no token passed, the request carries the AppToken of the repository's
                // current user, which the server records as the Authorization header.
                maker.FetchUrlAndDeserializeTo<ErrorData>(new Uri(server.Root + "error.xml"), (text, result) => data = result);
                Assert.True(TestRuntime.RunUntil(() => data != null));
                Assert.Equal("M", data.Message);
                Assert.Equal("XBL2.0 x=abc", server.Authorization);

                JObject json = null;
                // A token passed in replaces the user's AppToken in the Authorization header.
                maker.FetchJObjectFromUrl(new Uri(server.Root + "data.json"), "other", (text, result) => json = result);
                Assert.True(TestRuntime.RunUntil(() => json != null));
                Assert.Equal(3, (int)json["count"]);
                Assert.Equal("other", server.Authorization);

                byte[] read = null;
                // Reading up to 10 bytes from a 4-byte body returns only the 4 bytes sent, which
                // shows that the callback gets the whole image body.
                maker.FetchImageStream(new Uri(server.Root + "image.png"), stream => read = new BinaryReader(stream).ReadBytes(10), true);
                Assert.True(TestRuntime.RunUntil(() => read != null));
                Assert.Equal(image, read);

                string answer = null;
                // The callback gets true and the response text on success. The 403 answer below
                // gives false with the body "denied", so a refusal is reported through the same
                // callback and not as an exception.
                maker.PutContentToUrl("record", new Uri(server.Root + "put"), "token", (ok, text) => answer = ok + " " + text);
                Assert.True(TestRuntime.RunUntil(() => answer != null));
                Assert.Equal("True stored", answer);
                Assert.Equal("record", server.Body);
                answer = null;
                maker.PutContentToUrl("record", new Uri(server.Root + "refused"), "token", (ok, text) => answer = ok + " " + text);
                Assert.True(TestRuntime.RunUntil(() => answer != null));
                Assert.Equal("False denied", answer);

                Exception failure = null;
                // An unknown path calls the failure callback and, with the final flag set, also
                // sends an error message whose title is "Service error".
                maker.FetchUrlAndDeserializeTo<ErrorData>(new Uri(server.Root + "missing.xml"), "t", (text, result) => { }, e => failure = e, true);
                Assert.True(TestRuntime.RunUntil(() => failure != null && errors.Count > 0));
                Assert.Equal("Service error", errors[0].Data.Title);
            }

            Messenger.Default.Unregister<NavigateToErrorMessage>(this);
        }

        [Fact]
        public void XmlSerializationRoundTripsAndRefusesDocumentTypes()
        {
            XmlSerialization serialization = new XmlSerialization();
            string xml = serialization.Serialize(new ErrorData { Title = "Title", ErrorOptionsProvided = ErrorOptions.ExitApplication });
            ErrorData back = serialization.Deserialize<ErrorData>(xml);
            Assert.Equal("Title", back.Title);
            Assert.Equal(ErrorOptions.ExitApplication, back.ErrorOptionsProvided);
            // A document with a DOCTYPE and an entity is rejected with an exception instead of
            // having the entity expanded.
            Assert.ThrowsAny<Exception>(() => serialization.Deserialize<ErrorData>("<!DOCTYPE x [<!ENTITY e \"x\">]><ErrorData><Title>&e;</Title></ErrorData>"));
        }

        [Fact]
        public void LocalizationReadsTheConsoleStringsFallsBackAndFormats()
        {
            Assert.Equal("Back", Localization.GetByLocalizationKey("LegendBack"));
            // An unknown key returns the key followed by " resource key not found" instead of
            // throwing.
            Assert.Equal("NoSuchKey resource key not found", Localization.GetByLocalizationKey("NoSuchKey"));
            Assert.True(Localization.IsLocaleUs);

            // Format fills a localized pattern. A currency flag adds the dollar sign, and DateTime
            // values come out as month name, day and year followed by a 12-hour time.
            Assert.Equal("Watch Movie", Localization.Format("SocialDefaultTitleFormat", "Movie"));
            Assert.Equal("7", Localization.Format(7));
            Assert.Equal("$2.50", Localization.Format(2.5m, true));
            Assert.Equal("2.50", Localization.Format(2.5m, false));
            Assert.Equal("March 4, 2026 5:06 PM", Localization.Format(new DateTime(2026, 3, 4, 17, 6, 0)));
            // Durations are shown in total minutes: 1 h 5 min 7 s gives 65:07, and the no-seconds
            // form drops 59 s without rounding, giving "65 min".
            Assert.Equal("65:07", new TimeSpan(1, 5, 7).ToFormattedString());
            Assert.Equal("65 min", new TimeSpan(1, 5, 59).ToFormattedStringNoSeconds());
            Assert.Equal("1 Item", 1.ToFormattedItemString());
            Assert.Equal("0 Items", 0.ToFormattedItemString());

            // Language and locale are process-wide, so they are reset in finally. Values other
            // than 1 and 36 make IsLocaleUs false, and the key lookup still returns the same text.
            RuntimeHelpers.Language = 4;
            RuntimeHelpers.Locale = 12;
            try
            {
                Assert.False(Localization.IsLocaleUs);
                Assert.Equal("Back", Localization.GetByLocalizationKey("LegendBack"));
            }
            finally
            {
                RuntimeHelpers.Language = 1;
                RuntimeHelpers.Locale = 36;
            }

            TextBlock block = new TextBlock();
            PivotItem pivotItem = new PivotItem();
            // SetKey writes to Text for a TextBlock and to Header for a PivotItem, leaving Content
            // untouched; any other element type throws NotSupportedException.
            Localization.SetKey(block, "LegendExit");
            Localization.SetKey(pivotItem, "LegendBack");
            Assert.Equal("Exit", block.Text);
            Assert.Equal("Back", pivotItem.Header);
            Assert.Null(pivotItem.Content);
            Assert.Throws<NotSupportedException>(() => Localization.SetKey(new Panel(), "LegendBack"));
        }

        [Fact]
        public void StorageSavesAndLoadsPerPlayer()
        {
            // Data is kept per player: player Three never saved this file, so the default is
            // returned.
            StorageHelper.SaveData("saved", "settings.dat", PlayerIndex.Two);
            Assert.Equal("saved", StorageHelper.LoadData("settings.dat", PlayerIndex.Two));
            Assert.Equal("none", StorageHelper.LoadData("settings.dat", PlayerIndex.Three, "none"));

            // A new name for each run makes sure the file does not exist yet from an earlier run.
            string file = Guid.NewGuid().ToString("N") + ".dat";
            string loaded = null;
            // For a file that does not exist, the callback runs before LoadDataAsync returns,
            // since the default is checked right after the call.
            StorageHelper.LoadDataAsync(file, PlayerIndex.Two, text => loaded = text, "none");
            Assert.Equal("none", loaded);
            StorageHelper.SaveDataAsync("later", file, PlayerIndex.Two);
            // The save finishes at an unknown time, so the load is repeated on each pump until it
            // reads the saved text.
            Assert.True(TestRuntime.RunUntil(() =>
            {
                StorageHelper.LoadDataAsync(file, PlayerIndex.Two, text => loaded = text);
                return loaded == "later";
            }));
        }

        [Fact]
        public void MessageBoxHelperNeedsItsTextsAndOpensForTheControllerOrTheEngagedKinectUser()
        {
            MessageBoxHelper helper = new MessageBoxHelper { Title = "Title", Text = "Text" };
            // Show refuses to open while ButtonStrings is empty.
            Assert.Throws<InvalidOperationException>(() => helper.Show());

            helper.ButtonStrings.Add("OK");
            // With gamepad input, the dialog has no tracking id; Guide stays visible until the
            // dialog is answered.
            helper.Show(1);
            GuideDialog box = Guide.Dialogs.Single();
            Assert.Equal(new object[] { "MessageBox", "Title", "Text", null }, new object[] { box.Kind, box.Title, box.Text, box.TrackingId });
            Assert.True(Guide.IsVisible);
            box.Answer(0);

            // In natural input mode, the dialog is tied to the engaged Kinect user's TrackingId.
            // The finally block puts gamepad mode back for the other tests.
            Kinect.CurrentInputModality = InputModality.Natural;
            Kinect.EngagedUserInformation = new UserInformation { PlayerIndex = 254, TrackingId = 9 };
            try
            {
                helper.Show(3);
                box = Guide.Dialogs.Single();
                Assert.Equal(9, box.TrackingId);
                // Answering with null still closes the dialog and hides the Guide.
                box.Answer(null);
                Assert.False(Guide.IsVisible);
            }
            finally
            {
                Kinect.CurrentInputModality = InputModality.Gamepad;
                Kinect.EngagedUserInformation = null;
            }
        }

        [Fact]
        public void GuideWaitRunsTheActionOnlyOnceTheGuideIsClosed()
        {
            string received = null;
            Guide.IsVisible = true;
            // While the Guide is visible, the action waits; a 1.2 s pump is not enough for it to
            // run.
            NuiGuideHelper.BeginInvokeWhenGuideNotVisible(new Action<int, string>((number, text) => received = text + number), 3, "x");
            TestRuntime.RunUntil(() => received != null, 1.2);
            Assert.Null(received);

            Guide.IsVisible = false;
            // Once the Guide closes, the action runs with its arguments in order: 3 and "x" give
            // "x3".
            Assert.True(TestRuntime.RunUntil(() => received != null));
            Assert.Equal("x3", received);
        }

        [Fact]
        public void DispatcherRunsOnTheUiThreadOrQueuesAndTimersTick()
        {
            // The runtime is pumped once before the calls so that they start from an empty queue.
            TestRuntime.RunUntil(() => true);
            List<string> calls = new List<string>();
            // On the UI thread BeginInvoke runs at once, while the end-of-queue call and the call
            // from another thread wait for the next pump and run in the order they were queued.
            DispatcherHelper.BeginInvoke(() => calls.Add("now"));
            DispatcherHelper.BeginInvokeAtEndOfUiQueue(() => calls.Add("queued"));
            Thread other = new Thread(() => DispatcherHelper.BeginInvoke(new Action<string>(calls.Add), new object[] { "from other thread" }));
            other.Start();
            other.Join();
            Assert.Equal(new[] { "now" }, calls);
            Assert.True(TestRuntime.RunUntil(() => calls.Count == 3));
            Assert.Equal(new[] { "now", "queued", "from other thread" }, calls);

            int once = 0, repeated = 0, late = 0;
            // On runs its action once after the delay and passes the given arguments, so late ends
            // at 5.
            DispatcherTimerHelper.On(TimeSpan.FromMilliseconds(20), () => once++);
            DispatcherTimerHelper.On(TimeSpan.FromMilliseconds(20), new Action<int>(n => late += n), new object[] { 5 });
            var timer = DispatcherTimerHelper.RepeatEvery(TimeSpan.FromMilliseconds(20), () => repeated++);
            Assert.True(TestRuntime.RunUntil(() => repeated >= 3));
            // After Stop, a further 0.1 s of pumping adds no ticks to the repeating timer.
            timer.Stop();
            int stoppedAt = repeated;
            TestRuntime.RunUntil(() => false, 0.1);
            Assert.Equal(new[] { 1, 5, stoppedAt }, new[] { once, late, repeated });
        }

        [Fact]
        public void RatingTextAndNumbersConvertBothWays()
        {
            int level, type;
            foreach (string rating in new[] { "G", "PG", "PG-13", "R", "NC-17", "TV-Y", "TV-Y7", "TV-Y7FV", "TV-G", "TV-PG", "TV-14", "TV-MATURE" })
            {
                // Parsing trims spaces and ignores case, and each rating turns back into its
                // upper-case text when passed through GetSematicRatingValue.
                ContentRatingHelper.GetRatingIntegerFromDalradexRatingString(" " + rating.ToLowerInvariant() + " ", out level, out type);
                Assert.Equal(rating, ContentRatingHelper.GetSematicRatingValue(type, 0, level));
            }

            // "TV-MA" is read as the same rating as "TV-MATURE".
            ContentRatingHelper.GetRatingIntegerFromDalradexRatingString("TV-MA", out level, out type);
            Assert.Equal("TV-MATURE", ContentRatingHelper.GetSematicRatingValue(type, 0, level));
            ContentRatingHelper.GetRatingIntegerFromDalradexRatingString("E10+", out level, out type);
            // An unknown rating text sets both the level and the type to -1.
            Assert.Equal(new[] { -1, -1 }, new[] { level, type });
            // These argument sets give fixed texts: "All content allowed" for (2, 3, 255) and the
            // empty string for (1, 1, 4).
            Assert.Equal("All content allowed", ContentRatingHelper.GetSematicRatingValue(2, 3, 255));
            Assert.Equal(string.Empty, ContentRatingHelper.GetSematicRatingValue(1, 1, 4));
        }

        [Fact]
        public void MergeUpdatesMatchingItemsInPlaceAddsNewOnesAndDropsTheRest()
        {
            Item kept = new Item { Id = "1", Text = "old" };
            Item dropped = new Item { Id = "2", Text = "old" };
            Holder old = new Holder { Name = "old", Items = new List<Item> { kept, dropped }, Tags = new List<string> { "noir", "rain" } };
            List<Item> oldItems = old.Items;
            Holder fresh = new Holder { Name = "new", Items = new List<Item> { new Item { Id = "1", Text = "new" }, new Item { Id = "3", Text = "new" } }, Tags = "noir rain".Split(' ').ToList() };

            // Scalar properties are copied from the new object. Lists are merged into the old list
            // instance: items whose MergeIdentifier matches are updated in place, new items are
            // added, and items missing from the new list are removed.
            old.Merge(fresh);

            Assert.Equal("new", old.Name);
            Assert.Same(oldItems, old.Items);
            // The added item "3" ends up before the updated item "1".
            Assert.Equal(new[] { "3", "1" }, old.Items.Select(i => i.Id));
            Assert.Same(kept, old.Items[1]);
            Assert.Equal("new", kept.Text);
            Assert.Equal(new[] { "noir", "rain" }, old.Tags);
            // Merging objects of different types throws ArgumentException.
            Assert.Throws<ArgumentException>(() => kept.Merge(old));
        }

        [Fact]
        public void VisualTreeQueriesFindChildrenParentsNamesAndFocus()
        {
            TextBlock first = new TextBlock { Name = "first" };
            TextBox second = new TextBox { Name = "second" };
            Panel panel = new Panel { Name = "panel" };
            panel.Children.Add(first);
            panel.Children.Add(new ContentControl { Content = second });
            ContentControl root = new ContentControl { Content = panel };

            // FindChildrenOfType looks through nested content: only the TextBlock matches, because
            // the TextBox is a different type.
            Assert.Equal(new FrameworkElement[] { first }, VisualTreeQueryHelper.FindChildrenOfType<TextBlock>(root));
            // Under the panel, both the ContentControl and the TextBox inside it count as Control,
            // so two are found.
            Assert.Equal(2, VisualTreeQueryHelper.FindChildrenOfType<Control>(panel).Count());
            Assert.Same(second, root.FindFirstChild<TextBox>());
            Assert.Same(panel, VisualTreeQueryHelper.FindParentOfType<Panel>(second));
            // FindNameFromParent walks up from the element and searches by name, giving null when
            // no match exists.
            Assert.Same(first, second.FindNameFromParent("first"));
            Assert.Null(second.FindNameFromParent("nowhere"));

            second.Focus();
            // ContainsFocus is true for an ancestor of the focused element and false for a
            // sibling.
            Assert.True(panel.ContainsFocus());
            Assert.False(first.ContainsFocus());
        }

        /// <summary>
        /// Test item whose Id is the key that Merge uses to match old and new items.
        /// </summary>
        public class Item : IMergeable
        {
            public string Id { get; set; }

            public string Text { get; set; }

            public string MergeIdentifier
            {
                get { return this.Id; }
            }
        }

        /// <summary>
        /// Plain test class without IMergeable, so Merge handles it by copying its properties and
        /// merging its lists.
        /// </summary>
        public class Holder
        {
            public string Name { get; set; }

            public List<Item> Items { get; set; }

            public List<string> Tags { get; set; }
        }
    }
}
