/*
 * Checks the rules the jobs rest on, one at a time: which customers and items count as wanted, how
 * often the selection rescans, how far up containers are marked, and how inspection risk is
 * judged. It also covers how ShapeOutline and ContourGeometry turn a grid shape into contours and
 * pixel bands, and how settings, translations, styles and the glitch effect behave. Some tests run
 * a Shop script like the job tests; others call InspectionRisk, ShapeOutline, ChoiceSetting,
 * Translations, HighlightSettings, HighlightStyle and Glitch directly. Translations and LocHelper
 * hold static language state, so tests that touch it reset it through UseLanguage.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace BuyerHighlight.Tests
{
    // The rules that the jobs rest on.
    public class RuleTests
    {
        [Theory]
        [InlineData("NONE wants=lamp")]
        [InlineData("SELLING wants=lamp")]
        [InlineData("INSPECTION wants=lamp")]
        [InlineData("STEALING wants=lamp")]
        [InlineData("LEAVING wants=lamp")]
        [InlineData("CURIOUS wants=lamp")]
        [InlineData("MOVING_LATER wants=lamp")]
        [InlineData("BUYING wants=lamp away")]
        [InlineData("BUYING wants=lamp done")]
        public void Wishes_NoneFromCustomersWhoAreNotBuyingNow(string customer)
        {
            using Shop shop = new Shop("item lamp # lamp", "customer " + customer, "start");

            // Every intent other than BUYING, and a BUYING customer flagged away or done, yields
            // no highlights.
            Assert.Equal("no highlights", shop.Do("frame 0").Trim());
        }

        [Theory]
        [InlineData("price=300", "budget=100", "true", false)]
        [InlineData("price=300", "budget=100", "false", true)]
        [InlineData("price=300", "", "true", true)]
        [InlineData("price=300 LIQUID_CONTAINER_TAG WATER", "budget=100", "true", true)]
        public void Wishes_OverTheBudgetOnlyWhenSettingAndCustomerUseIt(string item, string budget, string respectBudget, bool marked)
        {
            using Shop shop = new Shop("item lamp # lamp " + item, "customer BUYING wants=lamp " + budget, "start", "config respectBudget " + respectBudget);

            // The lamp costs 300 against a budget of 100, so it is dropped only when respectBudget
            // is true and the customer has a budget; with LIQUID_CONTAINER_TAG and WATER it is
            // kept even then.
            Assert.Equal(marked, Shop.Highlighted(shop.Do("frame 0")).Length == 1);
        }

        [Fact]
        public void Selection_RescansFourTimesASecondAndAtOnceForANewCustomer()
        {
            using Shop shop = new Shop("item lamp # lamp", "item vase # vase", "customer BUYING wants=lamp", "start", "frame 0", "item cup # lamp");

            // The cup was added after the scan at 0; at 0.1 less than a quarter second has passed,
            // so it is not seen yet.
            Assert.Equal(new[] { "lamp" }, Shop.Highlighted(shop.Do("frame 0.1")));
            // At 0.25 the quarter second is up and the rescan finds the cup.
            Assert.Equal(new[] { "lamp", "cup" }, Shop.Highlighted(shop.Do("frame 0.25")));
            // Only 0.05 s later a new customer forces a rescan at once, and the lamp gives way to
            // the vase.
            Assert.Equal(new[] { "vase" }, Shop.Highlighted(shop.Do("customer BUYING wants=vase", "frame 0.3")));
        }

        [Fact]
        public void Containers_MarkedUpToSixteenLevelsAbove()
        {
            // c1 sits in c0, c2 in c1 and so on up to c17, making a chain of 18 containers above
            // the cup.
            IEnumerable<string> chain = Enumerable.Range(1, 17).Select(i => $"item c{i} # in=c{i - 1}");
            using Shop shop = new Shop(new[] { "item c0 #" }.Concat(chain).Concat(new[] { "item cup # in=c17 lamp", "customer BUYING wants=lamp", "start" }).ToArray());

            // Counting up from the cup, c17 is level 1 and c2 is level 16; c1 and c0 lie beyond
            // the limit and stay unmarked.
            Assert.Equal(Enumerable.Range(2, 16).Select(i => "c" + i).Append("cup"), Shop.Highlighted(shop.Do("frame 0")));
        }

        [Fact]
        public void InspectionRisk_IsPendingForInspectorsButNeverSentenceOfficers()
        {
            // Builds a client blueprint with just the fields InspectionRisk looks at.
            StoreClient Client(StoreClient.ClientIntent intent, bool security = false, bool officer = false)
            {
                return new StoreClient { clientIntent = intent, isSecurity = security, isSentenceOfficer = officer };
            }

            bool IsPending(StoreClient atCounter, params StoreClient[] waiting)
            {
                // The client at the counter goes in through currentClientInstance, and the waiting
                // ones go into clientStack.
                PlayerStore store = new PlayerStore { currentClientInstance = new ClientInstance { blueprint = atCounter } };
                store.storeClientManager.clientStack.AddRange(waiting);
                return InspectionRisk.IsPending(store);
            }

            // A security client at the counter counts even when it is buying.
            Assert.True(IsPending(Client(StoreClient.ClientIntent.BUYING, security: true)));
            Assert.True(IsPending(Client(StoreClient.ClientIntent.INSPECTION)));
            // A sentence officer is not a risk, even with INSPECTION intent and security set.
            Assert.False(IsPending(Client(StoreClient.ClientIntent.INSPECTION, security: true, officer: true)));
            // With nobody at the counter, an inspector waiting in the stack still counts.
            Assert.True(IsPending(null, Client(StoreClient.ClientIntent.BUYING), Client(StoreClient.ClientIntent.INSPECTION)));
            Assert.False(IsPending(Client(StoreClient.ClientIntent.BUYING), Client(StoreClient.ClientIntent.SELLING)));
            // A store without a client manager answers false.
            Assert.False(InspectionRisk.IsPending(new PlayerStore { storeClientManager = null }));
        }

        [Fact]
        public void InspectionRisk_ClassifiesByContrabandLevelAndStolenTag()
        {
            ItemMarks Classify(string level, bool stolen)
            {
                GameItem item = new GameObject("item").AddComponent<GameItem>();
                // Every item carries CONTRABAND_ITEM_TAG, so only the level decides whether
                // Contraband is set.
                item.AddTag("CONTRABAND_ITEM_TAG");
                item.AddTag("CONTRABAND_LEVEL", level);
                if (stolen) item.AddTag("STOLEN_TAG");
                return InspectionRisk.Classify(item);
            }

            // CONTRABAND_LEVEL_NONE gives no contraband mark, any other level gives Contraband,
            // and STOLEN_TAG adds Stolen on its own.
            Assert.Equal(ItemMarks.None, Classify("CONTRABAND_LEVEL_NONE", false));
            Assert.Equal(ItemMarks.Contraband, Classify("HIGH", false));
            Assert.Equal(ItemMarks.Stolen, Classify("CONTRABAND_LEVEL_NONE", true));
            Assert.Equal(ItemMarks.Contraband | ItemMarks.Stolen, Classify("LOW", true));
        }

        [Theory]
        [InlineData("#", new[] { 4 }, new[] { 4 })]
        [InlineData("##/#.", new[] { 8 }, new[] { 6 })]
        [InlineData("###/#.#/###", new[] { 12, 4 }, new[] { 4, 4 })]
        [InlineData("#./.#", new[] { 4, 4 }, new[] { 4, 4 })]
        public void ShapeOutline_TracesEveryBoundary(string rows, int[] lengths, int[] segments)
        {
            // Lengths count cell edges: one cell has 4 edges in 4 runs, and the L shape has 8
            // edges in 6 runs. The ring has an outer 12 and a hole of 4, and two cells touching
            // only at a corner give two separate contours.
            ShapeOutline outline = new ShapeOutline();
            outline.Build(new GridShape(rows));

            Assert.Equal(lengths, outline.Contours.Select(c => c.TotalLength));
            Assert.Equal(segments, outline.Contours.Select(c => c.Segments.Count));
            // In every case the first contour is the longest.
            Assert.Same(outline.Contours[0], outline.LongestContour);
        }

        [Fact]
        public void ShapeOutline_SignatureChangesWithTheShape()
        {
            // Both pairs have the same cell count, yet a mirrored L and a turned pair of cells
            // each get a different signature.
            Assert.NotEqual(ShapeOutline.ComputeSignature(new GridShape("##/#.")), ShapeOutline.ComputeSignature(new GridShape("##/.#")));
            Assert.NotEqual(ShapeOutline.ComputeSignature(new GridShape("##")), ShapeOutline.ComputeSignature(new GridShape("#/#")));
        }

        // Each band covers, once, the occupied pixels whose distance to a free pixel lies in its depth range, at
        // convex and concave turns alike, and the inner band starts where the outer one ends.
        [Theory]
        [InlineData("#")]
        [InlineData("##/#.")]
        [InlineData("###/#.#/###")]
        [InlineData("#./.#")]
        public void ContourGeometry_NestedBandsCoverTheInsetOnce(string rows)
        {
            const int cell = 16;
            GridShape shape = new GridShape(rows);
            ShapeOutline outline = new ShapeOutline();
            outline.Build(shape);
            int width = shape.globalWidth * cell, height = shape.globalHeight * cell;
            // Pixels outside the grid count as free, so the item's own edges are boundaries.
            bool Occupied(int x, int y) => x >= 0 && y >= 0 && x < width && y < height && shape.Get(x / cell, y / cell) != 0;
            // Depth is the smallest d from 1 to 4 whose square of radius d holds a free pixel, or
            // 5 when none does. For a lone 16-pixel cell, (0,0) has depth 1, (1,8) depth 2, (2,5)
            // depth 3 and (3,3) depth 4.
            int Depth(int x, int y) => Enumerable.Range(1, 5).First(d =>
                d == 5 || Enumerable.Range(-d, 2 * d + 1).Any(dx => Enumerable.Range(-d, 2 * d + 1).Any(dy => !Occupied(x + dx, y + dy))));

            // The outer band takes depths 1 and 2 and the inner band takes 3 and 4, so any gap or
            // overlap between them shows up.
            foreach ((int inner, int outer) in new[] { (0, 2), (2, 4) })
            {
                List<Rect> rects = new List<Rect>();
                ContourGeometry.AddBandRects(outline, cell, inner, outer, rects);
                // The scan reaches 4 pixels past the item, to catch rectangles that spill outside
                // it.
                for (int x = -4; x < width + 4; x++)
                    for (int y = -4; y < height + 4; y++)
                    {
                        int covered = rects.Count(r => x >= r.xMin && x < r.xMax && y >= r.yMin && y < r.yMax);
                        bool inBand = Occupied(x, y) && Depth(x, y) > inner && Depth(x, y) <= outer;
                        // A pixel must be covered exactly once inside its band and not at all
                        // outside it.
                        Assert.True(covered == (inBand ? 1 : 0), $"pixel {x},{y} of band {inner}..{outer} covered {covered} times");
                    }
            }
        }

        [Fact]
        public void ChoiceSetting_FallsBackIgnoresOutOfRangeAndKeepsTheChoiceAcrossLanguages()
        {
            // Start in English so the stored choice texts are the English ones.
            UseLanguage(null);
            ChoiceSetting choice = new ChoiceSetting(Texts.Red, Texts.Orange, Texts.Yellow);
            ConfigEntry<string> entry = choice.Define(ModConfig.For("ChoiceTest"), "colour", "Test", Texts.Red);

            // Mauve is not one of the choices, so the selection reads as index 0.
            entry.Set("Mauve");
            Assert.Equal(0, choice.SelectedIndex);
            // Index 2 is Yellow; 3 and -1 are out of range and leave it unchanged.
            choice.Select(2);
            choice.Select(3);
            choice.Select(-1);
            Assert.Equal("Yellow", entry.Value);

            LocHelper.CurrentLocale = "de";
            // FollowGameLanguage returns true because the language moves from English to German.
            Assert.True(Translations.FollowGameLanguage());
            // ApplyCurrentLanguage rewrites the stored text to the same choice in the new
            // language.
            choice.ApplyCurrentLanguage();
            Assert.Equal("Gelb", entry.Value);
            // Resets the static language so later tests start in English.
            UseLanguage(null);
        }

        [Fact]
        public void Translations_MatchByPrefixAndKeepTheLanguageForAnEmptyGameCode()
        {
            // de-AT matches German by its prefix and zh-CN gives index 7; pt-BR has no match and,
            // like null, falls back to 0.
            Assert.Equal(1, UseLanguage("de-AT"));
            Assert.Equal(7, UseLanguage("zh-CN"));
            Assert.Equal(0, UseLanguage("pt-BR"));
            Assert.Equal(0, UseLanguage(null));

            UseLanguage("ru");
            // An empty game locale keeps the current language and reports no change.
            LocHelper.CurrentLocale = "";
            Assert.False(Translations.FollowGameLanguage());
            Assert.Equal(4, Translations.CurrentLanguage);
            LocHelper.CurrentLocale = "ja";
            // A non-empty game locale is followed: ja switches to index 6.
            Assert.True(Translations.FollowGameLanguage());
            Assert.Equal(6, Translations.CurrentLanguage);
            UseLanguage(null);
        }

        [Fact]
        public void CreateStyle_ClampsWhatIsOutOfRange()
        {
            UseLanguage(null);
            ModConfig config = ModConfig.For("Test");
            HighlightSettings settings = new HighlightSettings(config);
            // Sets values as text, the same path user input takes, so the clamping is done by
            // CreateStyle and not by the entries.
            void Set(string key, string text) => config.Entries.Find(e => e.Key == key).SetText(text);

            Set("opacity", "5");
            Set("frameThickness", "9");
            Set("color", "Custom (RGB)");
            Set("customR", "300");
            Set("customG", "-5");
            Set("customB", "128");
            Set("accent", "Same as frame");
            HighlightStyle style = settings.CreateStyle();
            Color32 wanted = style.WantedColor;
            Color red = new Color(1f, 0f, 0f, 1f);

            // Opacity 5 comes out as 0.1 and 150 as 1, so it is a percent held between 10 and 100.
            // Thickness 9 comes out as 4 and 0 as 1.
            Assert.Equal(0.1f, style.Opacity);
            Assert.Equal(4, style.ThicknessInGamePixels);
            // Custom channels are held to 0..255: 300 becomes 255, -5 becomes 0, and 128 stays.
            Assert.Equal((255, 0, 128), (wanted.r, wanted.g, wanted.b));
            // With the accent set to Same as frame, AccentFor returns the colour it is given.
            Assert.Equal(red, style.AccentFor(red));

            Set("opacity", "150");
            Set("frameThickness", "0");
            Assert.Equal(1f, settings.CreateStyle().Opacity);
            Assert.Equal(1, settings.CreateStyle().ThicknessInGamePixels);
        }

        [Fact]
        public void Revision_MovesOnEveryWatchedChange()
        {
            UseLanguage(null);
            ModConfig config = ModConfig.For("Test");
            HighlightSettings settings = new HighlightSettings(config);

            foreach (ConfigEntry entry in config.Entries)
            {
                int before = settings.Revision;
                // Booleans are flipped, numbers raised by one, and anything else is set to its
                // second allowed value.
                entry.SetText(entry.BoxedValue is bool on ? (!on).ToString() : entry.BoxedValue is int number ? (number + 1).ToString() : entry.AllowedValues[1]);
                // Revision must rise after every single change; the key names the entry that did
                // not move it.
                Assert.True(settings.Revision > before, entry.Key);
            }
        }

        [Theory]
        [InlineData(true, false, false, false, false)]
        [InlineData(true, true, false, false, true)]
        [InlineData(true, false, true, false, true)]
        [InlineData(true, false, false, true, true)]
        [InlineData(false, true, true, false, false)]
        [InlineData(false, false, false, true, true)]
        public void IsAnimated_ByStyleAndEffects(bool cyberpunk, bool chaser, bool glitch, bool pulse, bool animated)
        {
            HighlightStyle style = new HighlightStyle { IsCyberpunk = cyberpunk, ShowChaser = chaser, ShowGlitch = glitch, ShowPulse = pulse };

            // Cyberpunk animates with any of the three effects, while Plain ignores chaser and
            // glitch and moves only with pulse.
            Assert.Equal(animated, style.IsAnimated);
        }

        [Fact]
        public void Glitch_NudgesByOneAndStaysRare()
        {
            // Ten phases of 3000 frames each at 30 frames a second, so every phase covers 100 s.
            int active = 0, samples = 0;
            for (float phase = 0f; phase < 1f; phase += 0.1f)
                for (int frame = 0; frame < 3000; frame++, samples++)
                {
                    float time = frame / 30f;
                    // The offset is one pixel either way, never zero.
                    Assert.Contains(Glitch.Offset(time, phase), new[] { -1f, 1f });
                    if (Glitch.IsActive(time, phase)) active++;
                }

            // The glitch must be active in between 1 % and 6 % of the sampled frames.
            Assert.InRange(active / (float)samples, 0.01f, 0.06f);
        }

        /// <summary>
        /// Sets the startup locale and clears the game locale so it does not take over, applies the
        /// startup language and returns its index.
        /// </summary>
        private static int UseLanguage(string startupLocale)
        {
            LocHelper.StartupLocale = startupLocale;
            LocHelper.CurrentLocale = "";
            Translations.UseStartupLanguage();
            return Translations.CurrentLanguage;
        }
    }
}
