/*
 * Runs each user-facing behaviour of the mod end to end through a Shop script. The constructor
 * replays setup commands such as grid, item, customer, start and config. Do runs further commands
 * and returns the text they print. A frame prints one header line per highlighted item, followed
 * by one line per rectangle as left, top, width, height and colour, or "no highlights" when
 * nothing is framed. Shop.Highlighted reads the item names back out of that text. Frame arguments
 * are times in seconds, so their spacing decides whether a rescan or an animation step happens.
 */
using System;
using System.IO;
using Xunit;

namespace BuyerHighlight.Tests
{
    // One test for each job in shared/JOBS.md, through ModEntry and the stand-in host.
    public class JobTests
    {
        /// <summary>
        /// Default frame colour as it appears in the rectangle lines of a frame.
        /// </summary>
        private const string Cyan = "#00F0FFFF";

        [Fact]
        public void Loading_KeepsOneControllerAndOptions_UntilOnDisable()
        {
            using Shop shop = new Shop("grid 16", "item lamp # lamp", "customer BUYING wants=lamp", "start", "start");

            // start is sent twice, yet exactly one options registration with six entries exists,
            // so a repeated start must not register again.
            Assert.Equal(6, Assert.Single(ModHelper.GameOptionsOf(ShopHost.ModId)).Options.Count);
            // A second controller would give the lamp a second highlight.
            Assert.Equal(new[] { "lamp" }, Shop.Highlighted(shop.Do("frame 0")));

            // stop must drop the registered options and every highlight, so the next frame prints
            // nothing.
            shop.Do("stop");
            Assert.Empty(ModHelper.GameOptionsOf(ShopHost.ModId));
            Assert.Equal("no highlights", shop.Do("frame 1").Trim());

            // A start after stop brings the highlight back without building the shop again.
            Assert.Equal(new[] { "lamp" }, Shop.Highlighted(shop.Do("start", "frame 2")));
        }

        [Fact]
        public void CustomerWishes_FrameWhatTheBuyerWouldBuy()
        {
            using Shop shop = new Shop("grid 16", "item lamp # lamp", "item chair # chair", "item vase # vase",
                "customer BUYING wants=lamp,vase", "start");

            string frame = shop.Do("frame 0");

            // The lamp and the vase are on the customer's list and are framed; the chair is not.
            Assert.Equal(new[] { "lamp", "vase" }, Shop.Highlighted(frame));
            // For a 16-pixel cell the top band starts at x 1 and is 15 wide, because the left band
            // already owns the corner pixel.
            Assert.Contains("  1 0 15 1 " + Cyan, frame);
        }

        [Fact]
        public void ContrabandAndStolen_ThinFramesAsTheOptionSays()
        {
            using Shop shop = new Shop("grid 16", "item gun ## CONTRABAND_ITEM_TAG CONTRABAND_LEVEL=HIGH", "item ring # STOLEN_TAG",
                "item herbs # CONTRABAND_ITEM_TAG CONTRABAND_LEVEL=CONTRABAND_LEVEL_NONE", "start", "config riskDisplay Always");

            // With riskDisplay Always the risky items are framed without any buying customer,
            // while herbs with the level CONTRABAND_LEVEL_NONE are not.
            string always = shop.Do("frame 0");
            Assert.Equal(new[] { "gun", "ring" }, Shop.Highlighted(always));
            // The two-cell gun gets a 31-pixel top band and the one-cell ring a 15-pixel one, each
            // in the colour of its own risk.
            Assert.Contains("  1 0 31 1 #FF284699", always);
            Assert.Contains("  1 0 15 1 #FF8C0099", always);

            Assert.Equal("no highlights", shop.Do("config riskDisplay Off", "frame 1").Trim());
            // In the inspection mode nothing is framed until an INSPECTION client is queued.
            Assert.Equal("no highlights", shop.Do("config riskDisplay When an inspection is due", "frame 2").Trim());
            Assert.Equal(new[] { "gun", "ring" }, Shop.Highlighted(shop.Do("queue INSPECTION", "frame 3")));
        }

        [Fact]
        public void Containers_GetTheCornerOfWhatTheyHold()
        {
            using Shop shop = new Shop("grid 16", "item crate ##/##", "item box # in=crate", "item cup # in=box lamp",
                "customer BUYING wants=lamp", "start");

            // The cup holds what the buyer wants, so the box holding the cup and the crate holding
            // the box are framed as well.
            string marked = shop.Do("frame 0");
            Assert.Equal(new[] { "crate", "box", "cup" }, Shop.Highlighted(marked));
            // The staircase's first row at the crate's top-right corner, and its dark edge.
            Assert.Contains("  25 0 7 1 " + Cyan + "\n  24 0 1 1 #2A1A2EFF", marked);

            // With markContainers off only the item itself stays framed.
            Assert.Equal(new[] { "cup" }, Shop.Highlighted(shop.Do("config markContainers false", "frame 1")));
        }

        [Fact]
        public void Drawing_FollowsTheShapeAndTheItem()
        {
            using Shop shop = new Shop("grid 16", "item statue ##/#. statue", "item vase # statue", "hide vase",
                "customer BUYING wants=statue", "start", "config style Plain");
            // A wanted item that is hidden still gets a header line marked hidden, but no
            // rectangles.
            const string HiddenVase = "vase hidden 16x16 offset 0\n";

            // The L's outline in one-pixel bands; nothing reaches into its free lower-right cell.
            Assert.Equal(string.Join("\n", "statue shown 32x32 offset 0", "  1 0 31 1 " + Cyan, "  31 1 1 15 " + Cyan,
                "  15 15 16 1 " + Cyan, "  15 16 1 16 " + Cyan, "  0 31 15 1 " + Cyan, "  0 0 1 31 " + Cyan, HiddenVase), shop.Do("frame 0"));

            // Hiding keeps the header line and drops the bands, showing brings them back, and
            // destroying removes the entry altogether.
            Assert.Equal("statue hidden 32x32 offset 0\n" + HiddenVase, shop.Do("hide statue", "frame 1"));
            Assert.StartsWith("statue shown", shop.Do("show statue", "frame 2"));
            Assert.Equal(HiddenVase, shop.Do("destroy statue", "frame 3"));
        }

        [Fact]
        public void Animation_MovesInCyberpunkAndStaysStillInPlainStyle()
        {
            using Shop shop = new Shop("grid 16", "item lamp ## lamp", "customer BUYING wants=lamp", "start");

            // In the default style two frames 0.1 s apart differ, so something on the frame moves.
            Assert.NotEqual(shop.Do("frame 0"), shop.Do("frame 0.1"));

            shop.Do("config style Plain");
            // Plain style with no effects prints identical frames at different times.
            Assert.Equal(shop.Do("frame 0.2"), shop.Do("frame 0.3"));
            shop.Do("config pulse true");
            // Pulse animates even the Plain style; these frames are 0.4 s apart.
            Assert.NotEqual(shop.Do("frame 0.4"), shop.Do("frame 0.8"));
        }

        [Fact]
        public void Settings_ChangeIsDrawnOnTheNextFrame()
        {
            using Shop shop = new Shop("grid 16", "item lamp # lamp", "customer BUYING wants=lamp", "start", "config style Plain", "frame 0");

            // The last frame was at 0, so 0.01 falls well inside the quarter-second rescan period,
            // yet the new colour and thickness must already show.
            string frame = shop.Do("config color Magenta", "config frameThickness 4", "frame 0.01");

            // With thickness 4 the top band of a 16-pixel cell is 4 high, starts at x 4 and is 12
            // wide, leaving the 4-pixel corner to the left band.
            Assert.Contains("  4 0 12 4 #FF28C8FF", frame);
        }

        [Fact]
        public void GameOptions_ReadAndWriteTheSettings()
        {
            using Shop shop = new Shop("grid 16", "item lamp # lamp", "customer BUYING wants=lamp", "start");
            // Read back afterwards to check that choices made through the game options land in the
            // saved settings.
            ModConfig config = ModConfig.For(ShopHost.ModId);

            // option color 1 picks choice index 1, saved as Magenta, and the very next frame
            // already draws in it.
            Assert.Contains("#FF28C8FF", shop.Do("option color 1", "frame 0"));
            Assert.Equal("Magenta", config.Entries.Find(e => e.Key == "color").BoxedValue);

            // option enabled flips the boolean from true to false, so highlighting stops and the
            // saved value follows.
            Assert.Equal("no highlights", shop.Do("option enabled", "frame 1").Trim());
            Assert.False((bool)config.Entries.Find(e => e.Key == "enabled").BoxedValue);
        }

        [Fact]
        public void Language_StartsFromTheSavedLocaleAndFollowsTheGame()
        {
            using Shop shop = new Shop("locale de-AT", "start", "option riskDisplay 1");

            // The startup locale de-AT selects German before any frame is drawn; config lines read
            // section, key, text and value.
            Assert.Contains("Allgemein | enabled | Kundenwünsche markieren | True", shop.Do("config"));
            // The options listing shows each label, then the current choice, then all the choices.
            Assert.Contains("riskDisplay | Schmuggelware und Diebesgut | Immer of Wenn Kontrolle ansteht, Immer, Aus |", shop.Do("options"));

            // The frame is what picks up the new game locale; the label turns French and the
            // chosen index 1 carries over.
            shop.Do("locale fr", "frame 0");
            Assert.Contains("riskDisplay | Contrebande et objets volés | Toujours of Si un contrôle approche, Toujours, Désactivé |", shop.Do("options"));
        }

        [Fact]
        public void Errors_AreLoggedOnceAndClearTheHighlightsUntilAGoodFrame()
        {
            // Console.Error is swapped for a StringWriter so the mod's log lines can be counted;
            // finally puts it back even when an assert fails.
            TextWriter standardError = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            try
            {
                using Shop shop = new Shop("grid 16", "item lamp # lamp", "customer BUYING wants=lamp", "start", "config riskDisplay Always", "frame 0");

                // Tagged as contraband without a contraband level.
                Assert.Equal("no highlights", shop.Do("item gun # CONTRABAND_ITEM_TAG", "frame 0.3").Trim());
                // Frames 0.3 s apart each rescan, so this second frame meets the same bad item and
                // must not log it again.
                shop.Do("frame 0.6");
                // Once the bad item is gone, the next good frame draws the lamp again.
                Assert.Equal(new[] { "lamp" }, Shop.Highlighted(shop.Do("destroy gun", "frame 0.9")));
            }
            finally
            {
                Console.SetError(standardError);
            }

            // Across both failing frames there is exactly one log line with the mod's prefix.
            Assert.Single(log.ToString().Split('\n'), line => line.StartsWith("[BuyerHighlight]"));
        }
    }
}
