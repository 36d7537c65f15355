// The game's flows (loading to the item popup) through the example host: its scene builders and the
// project's classes as they are joined, driven by the host's commands (wait, click, show, item) as a
// user types them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

namespace GameFlowTests
{
    /// <summary>A new player per test (the rules tests' fixture: saves in a temp folder); helpers that type the
    /// host's commands, each command's output checked for exceptions and refusals.</summary>
    public abstract class FlowFixture : GameRulesTests.RulesFixture
    {
        protected static GamePlayer Player => GamePlayer.Instance;

        /// <summary>Fails on an exception printed inside a frame or click, or thrown out of the host.</summary>
        protected static string Ok(string output)
        {
            // Both markers are checked on the whole output, and the output is the assertion
            // message, so a failing test prints the full transcript of the command.
            Assert.False(output.Contains("[Exception]") || output.Contains("error:"), output);
            return output;
        }

        /// <summary>A start (or restart) of the program: a clean engine and state; the save folder stays.</summary>
        protected static string Start(string mode = "game")
        {
            // The engine, event manager and singletons are reset before Host.Start, so every run
            // starts from fresh state. Clearing EventMgr also drops listeners an earlier test
            // added, such as the LevelComplete listener in the boss test. Nothing here touches the
            // save folder, so a record written by Given is what the started program loads.
            Engine.Reset(5);
            GameSystem.EventMgr.Clear();
            GamePlayer.Reset(); GameSaver.Reset(); Formula.Reset();
            return Ok(Host.Start(mode));
        }

        /// <summary>A returning player: the saved record as a new player's with these changes.</summary>
        protected static void Given(Action<GamePlayer> change)
        {
            // Tables are loaded before the save is read, then the player and saver are reset, so
            // the change is applied to the stored record rather than to whatever an earlier run
            // left in memory.
            GameTables.LoadAll();
            GamePlayer.Reset(); GameSaver.Reset();
            GameSaver.Instance.Load();
            change(Player);
            // Writing the record back is what makes the change visible: the following Start or
            // Home reads it from the save folder.
            GameSaver.Instance.Save();
        }

        /// <summary>Level 1 passed (200 points, 2 stars) and its guide finished.</summary>
        protected static void Returning() => Given(p => { p.LevelPassed(1, 200, 2); p.Obj.UpdateNewbieGuide(1200001); });

        /// <summary>Runs host commands; a refused one (a wrong or hidden path) fails the test too.</summary>
        protected static string Do(params string[] commands)
        {
            var sb = new StringBuilder();
            foreach (var c in commands)
            {
                // Every output passes through Ok first, so exceptions are caught before the
                // refusal prefixes are checked.
                string o = Ok(Host.Execute(c));
                // These prefixes are how the host answers a command it cannot carry out. The
                // message names the command, so a wrong path in a long Do call is easy to find.
                Assert.False(o.StartsWith("no ") || o.StartsWith("not active: ") || o.StartsWith("nothing to click") || o.StartsWith("unknown "), c + ": " + o);
                // Outputs are joined in command order, so a test can compare the positions of log
                // lines that different commands produced.
                sb.Append(o);
            }
            return sb.ToString();
        }

        protected static string Show(string path = "") => Do("show " + path);
        /// <summary>
        /// activeInHierarchy is false when the object or any parent is inactive. A null from
        /// Host.Find, meaning no such object, also counts as not active.
        /// </summary>
        protected static bool Active(string path) => Host.Find(path)?.activeInHierarchy == true;

        /// <summary>The text `show` gives one object ("" when hidden).</summary>
        protected static string Text(string path)
        {
            // Only the first line of the show output is used, and a hidden or missing object gives
            // "" without sending show at all.
            string line = Active(path) ? Show(path).Split('\n')[0] : "";
            int q = line.IndexOf('"');
            // The text runs from the first to the last double quote. For example, a first line of
            // `Level 1/Name "Level 1"` yields Level 1. A line with no quote gives "".
            return q < 0 ? "" : line.Substring(q + 1, line.LastIndexOf('"') - q - 1);
        }

        /// <summary>
        /// Parsing with the invariant culture reads "119.5" with a dot whatever the machine's
        /// locale. A hidden object gives "", which float.Parse rejects with an exception.
        /// </summary>
        protected static float Number(string path) => float.Parse(Text(path), CultureInfo.InvariantCulture);

        /// <summary>Runs frames a tenth of a second at a time until done() holds (at most max seconds).</summary>
        protected static string Until(Func<bool> done, float max = 20)
        {
            var sb = new StringBuilder();
            // The condition is tested before each step, so no frame runs when done() already
            // holds.
            for (float t = 0; !done(); t += 0.1f)
            {
                // The limit is checked before each 0.1 s wait, so the loop runs at most about max
                // × 10 frames. The failure message carries everything printed so far.
                Assert.True(t < max, "still waiting after " + max + " s\n" + sb);
                sb.Append(Do("wait 0.1"));
            }
            return sb.ToString();
        }

        /// <summary>Home screen (the loading bar takes 1.5 s).</summary>
        protected static string Home() => Start() + Do("wait 1.6");

        /// <summary>From the home screen: a level's button, then frames until Ready and Go are over.</summary>
        protected static string Enter(string level) => Begin("UILevels/Levels/" + level + "/Button");

        /// <summary>Clicks what starts a battle, then runs frames until Ready and Go are over.</summary>
        protected static string Begin(string button)
        {
            // The click output comes first in the returned transcript, followed by the frames of
            // both waits.
            string o = Do("click " + button);
            // Waiting for Go to appear comes first because !Active(Go) already holds before Go is
            // shown, so waiting only for it to vanish would return at once, during Ready.
            o += Until(() => Active("UIGameStart/Go"));
            return o + Until(() => !Active("UIGameStart/Go"));
        }

        /// <summary>
        /// Clock's text is the remaining time with one decimal, such as "120.0", and Number reads
        /// it as seconds.
        /// </summary>
        protected const string Clock = "UIBattle/Clock/RemainAnim/Time";
        /// <summary>
        /// Each popup prefix ends in a slash so a child name can be appended directly, such as
        /// Revive + "ReviveButton".
        /// </summary>
        protected const string Revive = "UIBattleRevive/Popup/", Lose = "UIBattleLose/Popup/", Pause = "UIBattlePause/Popup/";

        /// <summary>Frames until the clock runs out (feeding a lit bin may have added seconds) and the revive popup shows.</summary>
        protected static void TimeUp()
        {
            // The clock is read just before the wait, so any seconds gained earlier are included.
            // For example, a clock showing 87.3 sends "wait 87.3". The number is formatted
            // invariantly, so the command always uses a dot.
            Do("wait " + Number(Clock).ToString(CultureInfo.InvariantCulture));
            // The 30 s limit covers the delay between the clock reaching zero and the revive
            // popup's button becoming active.
            Until(() => Active(Revive + "ReviveButton"), 30);
            Assert.Equal("0.0", Text(Clock));
        }
        protected const string NextStep = "Guide/Teacher(Clone)/UITeacher/MessageBox/NextButton";
        /// <summary>
        /// For example, a cell in row 2 and column 3 gives "UIMapGrid/Grid/Cell 2-3/Tile/Button".
        /// </summary>
        protected static string CellButton(Cell c) => "UIMapGrid/Grid/Cell " + c.Row + "-" + c.Col + "/Tile/Button";

        /// <summary>The board's rules object (the screen shows no way to tell a linkable pair for a whole board).</summary>
        protected static LinkGameBase Game => (LinkGameBase)typeof(LinkGameController)
            .GetField("m_linkGame", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(UnityEngine.Object.FindObjectOfType<LinkGameController>());

        /// <summary>Clicks a linkable pair; returns its cells.</summary>
        protected static Cell[] Match()
        {
            // Only the first two cells of the returned array are used, and they are clicked in
            // that order. The clicks are sent whether or not play currently accepts them, so tests
            // also call Match during Ready or behind a popup to show that nothing is removed.
            Cell[] p = Game.GetCellsCanMatch();
            Do("click " + CellButton(p[0]), "click " + CellButton(p[1]));
            return p;
        }

        /// <summary>The board as shown: each visible cell's button path and its garbage icon.</summary>
        protected static Dictionary<string, string> Board() => Show("UIMapGrid/Grid").Split('\n')
            .Where(l => l.Contains("/Tile/garbage_")).Select(l => l.Split('/'))
            .Where(p => Active(string.Join("/", p.Take(3)) + "/Tile/Button"))
            .ToDictionary(p => string.Join("/", p.Take(3)) + "/Tile/Button", p => p[4].Split(' ')[0]);

        /// <summary>The cells the Check prop's hint markers are over.</summary>
        protected static string[] Hinted() => Show("UIMapGrid").Split('\n').Where(l => l.Contains(" over="))
            .Select(l => "UIMapGrid/Grid/" + l.Substring(l.IndexOf(" over=") + 6) + "/Tile/Button").ToArray();
    }

    /// <summary>
    /// Each test begins from Start or Home, sometimes after a saved record prepared by Given, and
    /// drives the screens through host commands only.
    /// </summary>
    public class HomeTests : FlowFixture
    {
        [Fact] // job 7
        public void Loading_BarFillsAndClipsPlayInOrder_ThenHome()
        {
            Start();
            // The first value is read right after Start, before any frame has run, and the second
            // after 0.7 s. This proves the bar moves without yet being full.
            float a = Slider("UILoading/m_slider");
            string o = Do("wait 0.7");
            float b = Slider("UILoading/m_slider");
            Assert.True(0 <= a && a < b && b < 1, a + " " + b);
            o += Do("wait 0.9");
            // IndexOf returns -1 for a missing line. A missing Title_SlideOut therefore fails the
            // ordering comparison, and a missing Logo_FadeIn fails the Contains check, so both
            // clips must appear, fade-in first.
            Assert.True(o.IndexOf("[Log] Logo_FadeIn") < o.IndexOf("[Log] Title_SlideOut") && o.Contains("Logo_FadeIn"), o);
            // The two waits total 1.6 s, past the loading bar's time, so the loading screen is
            // gone and the level list is up.
            Assert.False(Active("UILoading"));
            Assert.Equal("Level 1", Text("UILevels/Levels/Level 1/Name"));
        }

        /// <summary>
        /// The slider's value is the text after the first '=' on the show output, parsed
        /// invariantly.
        /// </summary>
        static float Slider(string path) => float.Parse(Show(path).Split('=')[1], CultureInfo.InvariantCulture);

        [Fact] // job 8
        public void LevelList_ShowsStatesStarsAndEnergy_AHeartOpensTheBattle()
        {
            Given(p => p.LevelPassed(1, 200, 2));
            Home();
            string list = Show("UILevels");
            // With level 1 passed at 2 stars, Star2 is drawn full and Star3 empty.
            Assert.Contains("Level 1/Star2/m_full", list);
            Assert.Contains("Level 1/Star3/m_empty", list);
            Assert.Contains("Level 2/Name \"Level 2\"", list);
            // Passing level 1 unlocks level 2, which has no lock, while level 3 stays locked.
            Assert.DoesNotContain("Level 2/Lock", list);
            Assert.Contains("Level 3/Lock", list);
            Assert.Equal("2", Text("UILevels/GreenEnergy"));
            Assert.Equal("10", Text("UILevels/Hearts/Count/Value"));

            Do("click UILevels/Levels/Level 2/Button");
            // The heart is spent on the click, before the battle opens: 10 becomes 9 on the list
            // screen.
            Assert.Equal("9", Text("UILevels/Hearts/Count/Value"));
            Assert.Equal("- 1", Text("UILevels/Hearts/SpendAnim/Minus"));
            Do("wait 1");
            Assert.Equal("2", Text("UIBattle/Level/Number"));
        }

        [Fact] // job 8, no heart
        public void NoHeart_PopupInsteadOfTheBattle_ReturnClosesIt_AdRefillsToTen()
        {
            // Spending all ten hearts leaves 0, so the level button must open the no-heart popup
            // instead of a battle.
            Given(p => p.SpendHeart(10));
            Home();
            Do("click UILevels/Levels/Level 1/Button", "wait 1");
            Assert.True(Active("UINoneHeart/Popup") && Active("UILevels"));
            Do("click UINoneHeart/Popup/ReturnButton", "wait 0.5");
            Assert.False(Active("UINoneHeart/Popup"));
            // Return only closes the popup: the heart count stays at 0.
            Assert.Equal(0, Player.Obj.Heart.GetHearts());

            Do("click UILevels/Levels/Level 1/Button", "wait 0.5");
            string o = Do("click UINoneHeart/Popup/WatchAdButton", "wait 0.5");
            Assert.Contains("[ad]", o);
            Assert.False(Active("UINoneHeart/Popup"));
            // The refill is checked three ways: in memory, on the list screen, and in the saved
            // player.json.
            Assert.Equal(10, Player.Obj.Heart.GetHearts());
            Assert.Equal("10", Text("UILevels/Hearts/Count/Value"));
            Assert.Contains("\"Hearts\": 10", File.ReadAllText(Path.Combine(SaveDir, "player.json")));
        }

        [Fact] // job 8, locked level
        public void LockedLevel_ClickDoesNothing()
        {
            Home();
            Do("click UILevels/Levels/Level 2/Button", "wait 1");
            Assert.True(Active("UILevels") && !Active("UINoneHeart/Popup"));
            Assert.Equal("10", Text("UILevels/Hearts/Count/Value"));
            // The click on a locked level leaves the selected level at 1 and spends no heart.
            Assert.Equal(1, Player.Obj.Levels.SelectLevel);
        }

        [Fact] // job 19
        public void LuckyDraw_RedDot_ADrawSpendsOne_LightRunsToThePrize_Credited_Saved_AwardShown()
        {
            // Five hearts are left, so a heart prize can be checked as 5 plus the prize count.
            Given(p => p.SpendHeart(5));
            Home();
            Assert.True(Active("ShowLuckyDraw/DrawButton/RedDot"));
            Do("click ShowLuckyDraw/DrawButton", "wait 0.5");
            Assert.Equal("剩余3次", Text("UIDrawPrize/Popup/DrawsLeft"));
            Assert.Contains("[ad]", Do("click UIDrawPrize/Popup/StartButton"));
            // Starting a draw shows an ad and lowers the remaining draws from 3 to 2 before the
            // light finishes running.
            Assert.Equal("剩余2次", Text("UIDrawPrize/Popup/DrawsLeft"));
            Until(() => Active("AwardPopupWinning/Popup/CloseButton"));

            string icon = Show("AwardPopupWinning/Popup/Icon").Split('=')[1].Trim(), count = Text("AwardPopupWinning/Popup/Count");
            // Single requires exactly one slot line ending in /Light. That slot is where the light
            // stopped, and its icon and count must match the award popup.
            string slot = Show("UIDrawPrize/Popup").Split('\n').Single(l => l.EndsWith("/Light")).Replace("/Light", "");
            Assert.Contains("sprite=" + icon, Show(slot + "/Icon"));
            Assert.Equal(count, Text(slot + "/Count"));
            // The prize is found in the item table by icon. Single fails if no item, or more than
            // one item, uses that icon.
            ITEMS_DATA item = DICT_ITEMS.Para.Values.Single(i => i.ICON == icon);
            int n = int.Parse(count);
            // The prize with ID 1100002 is checked against the heart count, and any other prize
            // against its item count above START_COUNT.
            if (item.ID == 1100002) Assert.Equal(5 + n, Player.Obj.Heart.GetHearts());
            else Assert.Equal(item.START_COUNT + n, Player.Obj.FindItem(item.ID).Count);
            Assert.Contains("\"LuckyDrawCount\": 2", File.ReadAllText(Path.Combine(SaveDir, "player.json")));
            // Two draws remain, so the red dot stays on the draw button.
            Assert.True(Active("ShowLuckyDraw/DrawButton/RedDot"));
            Do("click AwardPopupWinning/Popup/CloseButton", "wait 0.5");
            Assert.False(Active("AwardPopupWinning/Popup"));
        }

        [Fact] // job 19, fewer prizes than slots
        public void LuckyDraw_FewerPrizesThanSlots_LightStopsOnThePrize()
        {
            Start();
            // The rows are removed after Start and before the draw opens, so the draw runs with
            // six rows for eight slots. The light must still stop on the slot holding the prize
            // shown.
            DICT_LUCKY_DRAW.Para.Remove(7); // a table of six prizes for the eight slots
            DICT_LUCKY_DRAW.Para.Remove(8);
            Do("wait 1.6", "click ShowLuckyDraw/DrawButton", "wait 0.5", "click UIDrawPrize/Popup/StartButton");
            Until(() => Active("AwardPopupWinning/Popup/CloseButton"));
            string icon = Show("AwardPopupWinning/Popup/Icon").Split('=')[1].Trim();
            string slot = Show("UIDrawPrize/Popup").Split('\n').Single(l => l.EndsWith("/Light")).Replace("/Light", "");
            Assert.Contains("sprite=" + icon, Show(slot + "/Icon"));
        }

        [Fact] // job 19, no draws left
        public void LuckyDraw_NoneLeft_NoRedDot_StartOnlySaysSo()
        {
            // Three draws are used up in the saved record, leaving LuckyDrawCount at 0.
            Given(p => { for (int i = 0; i < 3; i++) p.Obj.LuckyDraw.UpdateLuckyDraw(); });
            Home();
            Assert.False(Active("ShowLuckyDraw/DrawButton/RedDot"));
            Do("click ShowLuckyDraw/DrawButton", "wait 0.5");
            string o = Do("click UIDrawPrize/Popup/StartButton");
            Assert.Contains("[message] 抽奖次数已经用完", o);
            // Without draws, Start only prints the message: no ad plays and no award popup opens.
            Assert.DoesNotContain("[ad]", o);
            Assert.False(Active("AwardPopupWinning/Popup"));
            Assert.Equal(0, Player.Obj.LuckyDraw.LuckyDrawCount);
        }

        [Fact] // job 20
        public void ItemPopup_ShowsTheGarbageNameAndDescription_OkCloses()
        {
            Home();
            // The item command opens the popup for the garbage item with this ID, and the wait
            // lets the popup appear.
            Do("item 1000001", "wait 0.3");
            Assert.Equal("Banana peel", Text("ItemPopup/Popup/Name"));
            Assert.Equal("Food scraps rot into compost.", Text("ItemPopup/Popup/Description"));
            Do("click ItemPopup/Popup/OkButton", "wait 0.5");
            Assert.False(Active("ItemPopup/Popup"));
        }
    }

    /// <summary>
    /// Most tests use Returning, so level 1's guide is already finished and the clock runs once Go
    /// is over.
    /// </summary>
    public class BattleTests : FlowFixture
    {
        [Fact] // job 9
        public void BattleStart_LevelAndBest_BinsBoardCellByCell_ReadyGo_ThenClockAndClicks()
        {
            Returning();
            Home();
            Do("click UILevels/Levels/Level 1/Button");
            // Polling stops as soon as the first cell appears, which catches the board while it is
            // still being built.
            Until(() => Active("UIMapGrid/Grid/Cell 1-1/Tile/Button"));
            Assert.False(Active("UIMapGrid/Grid/Cell 4-4/Tile/Button")); // the board appears cell by cell
            Assert.Equal("1", Text("UIBattle/Level/Number"));
            Assert.Equal("200", Text("UIBattle/BestScore/Value"));
            foreach (var bin in new[] { "Kitchen", "Hazardous", "Recyclable", "Residual" })
                Assert.True(Active("UITrashManager/Bins/" + bin + "/Icon"), bin);

            Until(() => Active("UIGameStart/Ready"));
            Assert.Equal("Ready", Text("UIGameStart/Ready/Text"));
            Assert.Equal(16, Board().Count);
            // During Ready the two clicks are sent but no cells are removed, so the board still
            // has all 16.
            Match(); // not yet: the cells stay
            Assert.Equal(16, Board().Count);
            Until(() => Active("UIGameStart/Go"));
            Assert.Equal("Go!", Text("UIGameStart/Go/Text"));
            Until(() => !Active("UIGameStart/Go"));
            float t = Number(Clock);
            Do("wait 1");
            // The two values are compared after rounding to one decimal, so a frame's drift of a
            // few hundredths is allowed.
            Assert.Equal(t - 1, Number(Clock), 1);
            Match();
            // A match removes its two cells, taking the board from 16 to 14 and adding 10 points.
            Assert.Equal(14, Board().Count);
            Assert.Equal("+10", Text("UIBattle/Score/AddAnim/Add"));
        }

        [Fact] // job 10
        public void Playing_MatchVanishesWithLineAndFlyingIcons_ScoreRolls_MismatchCostsASecond_ClockWarns()
        {
            Returning();
            Home(); Enter("Level 1");
            Cell[] p = Match();
            // Both matched cells are hidden at once, while the line and flying icons are still on
            // screen.
            Assert.False(Active(CellButton(p[0])) || Active(CellButton(p[1])));
            string o = Show("UIMapGrid");
            Assert.Contains("UIMapGrid/Lines/", o);
            Assert.Contains("UIFlyIcon(Clone)[1]/Icon sprite=" + p[0].GarbageData.ICON, o);
            Assert.Equal("+10", Text("UIBattle/Score/AddAnim/Add"));
            Assert.Equal("0.04", Show("UIBattle/Score/Progress").Split('=')[1].Trim()); // 10 of the target 250
            // The total has not reached 10 yet because it rolls up. After 0.6 s it shows 10, and
            // the line object is gone.
            Assert.NotEqual("10", Text("UIBattle/Score/TotalAnim/Total"));
            o = Do("wait 0.6");
            Assert.Equal("10", Text("UIBattle/Score/TotalAnim/Total"));
            Assert.Contains("m_flyIconAudio", o); // the icons reached the bin
            Assert.False(Active("UIMapGrid/Lines/New Game Object"));

            var board = Board();
            // a is the first shown cell and b the first with a different icon, so the pair cannot
            // match. This assumes the board holds at least two icons.
            string a = board.Keys.First(), b = board.Keys.First(k => board[k] != board[a]);
            float before = Number(Clock);
            Do("click " + a, "click " + b);
            // A mismatch takes one second off the clock, shows both cells' error effects, and
            // removes nothing.
            Assert.Equal(before - 1, Number(Clock), 1);
            Assert.Equal("-1 s", Text("UIBattle/Clock/LoseTimeAnim/Text"));
            Assert.True(Active(a.Replace("Button", "Error/ErrorEffect")) && Active(b.Replace("Button", "Error/ErrorEffect")));
            Assert.Equal(14, Board().Count);

            // The wait stops 10.5 s before the end. For example, a clock at 100.0 sends "wait
            // 89.5", and no warning shows yet. One more second crosses below 10, and the warning
            // appears.
            Do("wait " + (Number(Clock) - 10.5f).ToString(CultureInfo.InvariantCulture));
            Assert.False(Active("UITimeScreen"));
            Do("wait 1");
            Assert.True(Number(Clock) < 10);
            Assert.Equal("Hurry up!", Text("UITimeScreen/Warning"));
        }

        [Fact] // job 10, a level that starts under 10 s
        public void ClockWarnsFromTheStart_WhenTheLevelGivesUnder10s()
        {
            Returning();
            Start();
            // The table row is changed after Start and before the battle opens, so level 1 starts
            // with 8 s. That is already under 10, so the warning sound must play within 0.2 s of
            // Go.
            DICT_LEVELS.Para[1].TIME = 8;
            Do("wait 1.6");
            Assert.Contains("[audio] long m_TimeUP", Enter("Level 1") + Do("wait 0.2"));
        }

        [Fact] // job 12
        public void LitBin_AtAFifthOfTheTime_NextMatchOfItsTypeScoresDouble_FeedingItAdds5s()
        {
            Returning();
            Home(); Enter("Level 1");
            // The two waits bracket 24 s after Go, a fifth of the 120 s level 1 starts with. No
            // bin is lit at 23.5 s, and one is lit at 24.1 s.
            Do("wait 23.5");
            Assert.DoesNotContain("Lighting", Show("UITrashManager"));
            Do("wait 0.6");
            string lit = Show("UITrashManager").Split('\n').Single(l => l.Contains("/Lighting sprite=bin_light"));
            // The names are ordered so that a bin's index equals its garbage TYPE. The lit line's
            // third path part, such as Kitchen in UITrashManager/Bins/Kitchen/Lighting, gives type
            // 1.
            var bins = new[] { "", "Kitchen", "Hazardous", "Recyclable", "Residual" }; // by garbage type
            int type = Array.IndexOf(bins, lit.Split('/')[2]);

            int score = 0;
            Cell[] p;
            // Pairs are matched until one has the lit bin's type. score counts 10 for each pair,
            // including the last, which actually scores 20, hence the +10 in the final check.
            do { p = Match(); score += 10; } while (p[0].GarbageData.TYPE != type);
            Assert.Equal("+20", Text("UIBattle/Score/AddAnim/Add"));
            float t = Number(Clock);
            Do("wait 1");
            Assert.Equal("+5 s", Text("UIBattle/Clock/AddTimeAnim/Text"));
            // Feeding the lit bin adds 5 s during the one-second wait. For example, a clock at
            // 90.0 shows 94.0 afterwards.
            Assert.Equal(t + 4, Number(Clock), 1);
            Assert.Equal((score + 10).ToString(), Text("UIBattle/Score/TotalAnim/Total"));
        }

        [Fact] // job 13
        public void MovingBins_ComeAndShowTheirTypeAtTheMiddle_OneAtTheEndMasksTwoCellsFor5s_TakeTheirGarbage_CombosOnlyForThem()
        {
            // Level 3 is only open once levels 1 and 2 are passed.
            Given(p => { p.LevelPassed(1, 200, 2); p.LevelPassed(2, 200, 2); });
            Home(); Enter("Level 3");
            // Each moving bin's TypeName line holds its type name in quotes, or "?" while its type
            // is unknown.
            Func<string[]> bins = () => Show("UITrashMoveManager").Split('\n').Where(l => l.Contains("/TypeName")).ToArray();
            Func<string[]> masked = () => Show("UIMapGrid/Grid").Split('\n').Where(l => l.EndsWith("/Mask")).ToArray();
            Assert.DoesNotContain("\"?\"", bins()[0]); // the front bin is known at once
            Until(() => bins().Length > 1);
            Assert.Contains("\"?\"", bins()[1]);
            Assert.Empty(masked());

            // The first mask appears when the front bin reaches the end without being fed. Exactly
            // two cells are masked.
            Until(() => masked().Length > 0); // the first bin reached the end unmatched
            float at = Time.time;
            string[] first = masked();
            Assert.Equal(2, first.Length);
            Until(() => bins().Skip(1).Any(l => !l.Contains("\"?\""))); // a bin behind the front one, known at the middle
            // at is taken when the mask appears, so this wait ends 4.9 s after masking. Both cells
            // must still be masked then, and none of them 0.7 s later, at 5.6 s.
            Do("wait " + (at + 4.9f - Time.time).ToString(CultureInfo.InvariantCulture));
            Assert.Equal(first, masked().Intersect(first));
            Do("wait 0.7");
            Assert.Empty(masked().Intersect(first));

            // The table maps type names to IDs, so a bin's shown name can be compared with a
            // cell's TYPE. A "?" bin matches no entry.
            var typeOf = DICT_GARBAGE_TYPE.Para.Values.ToDictionary(t => t.NAME, t => t.ID);
            int combo = 0, taken = 0, refused = 0;
            while ((taken == 0 || refused == 0) && Board().Count > 2)
            {
                // This asks for the pair Match is about to click, before clicking it, and compares
                // its type with every moving bin's shown type.
                bool has = bins().Any(l => typeOf.TryGetValue(l.Split('"')[1], out int t) && t == Game.GetCellsCanMatch()[0].GarbageData.TYPE);
                Match();
                // The combo counts consecutive pairs a bin takes. A pair no bin takes resets it to
                // 0, and the combo bar then shows no text.
                combo = has ? combo + 1 : 0;
                Assert.Equal(has, Active("UIMapGrid/UIFlyIcon(Clone)[1]")); // the garbage flies to its bin, or just vanishes
                Assert.Equal(has ? combo.ToString() : "", Text("ComboTimeController/Combo/Bar/Count"));
                if (has) taken++; else refused++;
                // The loop stops once both outcomes have been seen or only two cells remain. The
                // one-second wait lets the bins move between matches.
                Do("wait 1");
            }
            Assert.True(taken > 0 && refused > 0);
        }

        [Fact] // job 14
        public void Win_ClockStops_TimeBonus_PopupRollsAndShowsStarsAndBest_RecordSaved_NextLevelForAHeart()
        {
            Returning();
            Home(); Enter("Level 1");
            while (Board().Count > 2) Match();
            // Seven matches give 70 points, five short of the first star.
            Assert.True(Active("UIBattle/Score/StarLine/Star1/m_empty")); // 70 of the 75 for a star
            Match();
            // The eighth match clears the board, brings the score to 80, and fills all three
            // stars.
            Assert.True(Active("UIBattle/Score/StarLine/Star1/m_full") && Active("UIBattle/Score/StarLine/Star2/m_full") && Active("UIBattle/Score/Star3/m_full"));
            float left = Number(Clock);
            // The bonus is the seconds left, cut to hundredths, times two, cut to whole points.
            // For example, 95.678 s gives 9567 hundredths, then 95.67 × 2 = 191.34, so the bonus
            // is 191.
            int bonus = (int)((int)(left * 100) / 100f * 2);
            Assert.Equal("+" + bonus, Text("UIBattle/Score/AddAnim/Add"));
            Do("wait 1");
            // The clock no longer changes once the board is cleared.
            Assert.Equal(left, Number(Clock));

            const string win = "UIBattleWin/Popup/";
            Until(() => Active(win + "TimeBonus/Time"));
            Assert.Equal("80", Text(win + "Score"));
            // While the popup rolls, the time shown is below what was left and the total is still
            // below 80 plus the bonus.
            Assert.InRange(Number(win + "TimeBonus/Time"), 1, left);
            Assert.InRange(Number(win + "TimeBonus/Total"), 80, 80 + bonus - 1);
            Until(() => Active(win + "ReturnAnim/ReturnButton"));
            // Once the return button shows, the roll has finished: all the time is counted down to
            // 0 and moved into the total.
            Assert.Equal((0f, 80 + bonus), (Number(win + "TimeBonus/Time"), (int)Number(win + "TimeBonus/Total")));
            Assert.True(Active(win + "Star3/Anim/Full") && Active(win + "NewBest"));
            ObjLevelRecord record = Player.Obj.Levels.FindLevelRecord(1);
            Assert.Equal((3, 80 + bonus), (record.BestStars, record.BestScore));
            Assert.Contains("\"BestScore\": " + (80 + bonus), File.ReadAllText(Path.Combine(SaveDir, "player.json")));

            Do("click " + win + "NextAnim/NextButton", "wait 1");
            // The returning player had 10 hearts. Entering level 1 spent one and Next spends
            // another, leaving 8.
            Assert.Equal(8, Player.Obj.Heart.GetHearts());
            Until(() => Active("UIGameStart/Ready"));
            Assert.False(Active(win + "ReturnAnim"));
            Assert.Equal("2", Text("UIBattle/Level/Number"));
        }

        [Fact] // job 14, a level whose ink type is neither kind of bin
        public void Win_LevelWithoutBins_StillOpensTheWinPopup()
        {
            Returning();
            Start();
            // INK_TYPE is set to 0 after Start loads the tables and before the battle. The whole
            // board is cleared, and the win popup must still reach its return button.
            DICT_LEVELS.Para[1].INK_TYPE = (InkType)0;
            Do("wait 1.6");
            Enter("Level 1");
            while (Board().Count > 0) Match();
            Until(() => Active("UIBattleWin/Popup/ReturnAnim/ReturnButton"));
        }

        [Fact] // job 15
        public void TimeUp_ReviveAdds20sAndPlayGoesOn_ThenDeclineOpensLose_AgainForAHeart()
        {
            Returning();
            Home(); Enter("Level 1");
            TimeUp();
            // Reviving plays an ad and sets the clock to 20.0.
            Assert.Contains("[ad]", Do("click " + Revive + "ReviveButton"));
            Assert.Equal("20.0", Text(Clock));
            Do("wait 0.5");
            Assert.False(Active(Revive + "ReviveButton"));
            // The clock runs again after the revive, and a match still removes cells.
            Assert.Equal(19.5f, Number(Clock), 1);
            Match();
            Assert.Equal(14, Board().Count);

            TimeUp();
            Do("click " + Revive + "GiveUpButton", "wait 0.5");
            Assert.False(Active(Revive + "ReviveButton"));
            // The lose popup shows 9 hearts: 10 minus the one spent on entering.
            Assert.Equal("9", Text(Lose + "Hearts/Count/Value"));
            Do("click " + Lose + "AgainButton");
            Assert.Equal(8, Player.Obj.Heart.GetHearts());
            Until(() => Active("UIGameStart/Go"));
            Assert.False(Active(Lose + "AgainButton"));
            // Again spends a heart (8 left) and restarts the level: during Ready and Go the board
            // is full and the clock is back at 120.0.
            Assert.Equal((16, "120.0"), (Board().Count, Text(Clock)));
            Until(() => !Active("UIGameStart/Go"));
            Do("wait 1");
            // After Go the clock runs again: below 119.2 after one second.
            Assert.True(Number(Clock) < 119.2f);
        }

        [Fact] // job 15, revive declined
        public void TimeUp_Declined_LoseReturnGoesHome()
        {
            Returning();
            Home(); Enter("Level 1");
            TimeUp();
            Do("click " + Revive + "GiveUpButton", "wait 0.5");
            string o = Do("click " + Lose + "ReturnButton", "wait 0.1");
            // Returning from the lose popup plays an ad and goes to the level list, where hearts
            // still show 9.
            Assert.Contains("[ad]", o);
            Assert.True(Active("UILevels/Levels/Level 1/Button"));
            Assert.Equal("9", Text("UILevels/Hearts/Count/Value"));
        }

        [Fact] // job 16
        public void Pause_StopsTheClock_ContinueResumes_AgainReplaysForAHeart_ExitRecordsTheFailureAndGoesHome()
        {
            Returning();
            Home(); Enter("Level 1");
            Do("click UIBattle/PauseButton", "wait 0.5");
            float t = Number(Clock);
            Do("wait 1");
            // The paused clock keeps its exact value over a full second.
            Assert.Equal(t, Number(Clock));
            Match();
            // Match clicks behind the pause popup and removes nothing.
            Assert.Equal(16, Board().Count); // no play behind the popup
            Do("click " + Pause + "ContinueButton", "wait 1");
            Assert.False(Active(Pause + "ContinueButton"));
            Assert.Equal(t - 1, Number(Clock), 1);
            Match();
            Assert.Equal(14, Board().Count);

            Do("click UIBattle/PauseButton", "wait 0.5", "click " + Pause + "AgainButton");
            // Again from the pause popup spends a heart, leaving 8, and resets the board, clock
            // and score.
            Assert.Equal(8, Player.Obj.Heart.GetHearts());
            Until(() => Active("UIGameStart/Go"));
            Assert.False(Active(Pause + "AgainButton"));
            Assert.Equal((16, "120.0", "0"), (Board().Count, Text(Clock), Text("UIBattle/Score/TotalAnim/Total")));
            Until(() => !Active("UIGameStart/Go"));

            Do("click UIBattle/PauseButton", "wait 0.5");
            string o = Do("click " + Pause + "ExitButton", "wait 0.1");
            // Exiting from pause logs a failed level 1 to analytics and returns to the level list.
            Assert.Contains("[analytics] mission failed 1", o);
            Assert.True(Active("UILevels/Levels/Level 1/Button"));
        }
    }

    /// <summary>
    /// Each test marks level 1's guide finished through Given, so play starts right after Go. Props
    /// are found under Props/&lt;name&gt;, with Count and Cooldown children.
    /// </summary>
    public class PropTests : FlowFixture
    {
        static string Count(string prop) => Text("Props/" + prop + "/Count");
        static bool Cooling(string prop) => Active("Props/" + prop + "/Cooldown");

        [Fact] // job 11
        public void Props_EachTakesAnItemAndCoolsDown_CheckHintsFreezeColoursAddTimeTrashBlastsRefreshShuffles()
        {
            // Only the guide is marked finished, so level 1 itself stays at its saved state.
            Given(p => p.Obj.UpdateNewbieGuide(1200001));
            Home(); Enter("Level 1");

            Do("click Props/Check/Button");
            string[] hinted = Hinted();
            Assert.Equal(2, hinted.Length);
            Do("click " + hinted[0], "click " + hinted[1]);
            // The two hinted cells are clicked as a pair. Their removal, from 16 cells to 14,
            // proves they were linkable.
            Assert.Equal(14, Board().Count); // the hinted pair was linkable

            var board = Board();
            Do("click Props/Refresh/Button", "wait 1");
            var shuffled = Board();
            // After a shuffle the same icons are on the board, counted with repeats.
            Assert.Equal(board.Values.OrderBy(v => v), shuffled.Values.OrderBy(v => v));
            // At least one position now holds a different icon. A position with no shown cell
            // after the shuffle reads as null.
            Assert.NotEqual(board.Keys.Select(k => board[k]), board.Keys.Select(k => shuffled.GetValueOrDefault(k)));

            Do("click Props/Freeze/Button");
            board = Board();
            // This map from icon to TYPE needs every garbage icon to be unique, or ToDictionary
            // throws.
            var typeOf = DICT_GARBAGE.Para.Values.ToDictionary(g => g.ICON, g => g.TYPE);
            var colours = board.Keys.Select(k => (type: typeOf[board[k]], bg: Show(k.Replace("Button", "Background")).Split('=')[1].Trim())).Distinct().ToList();
            // Distinct (type, background) pairs: the count must equal the number of types, so each
            // type has one colour. The next check makes the colours differ between types, and none
            // may be the default.
            Assert.Equal(colours.Select(c => c.type).Distinct().Count(), colours.Count); // one colour a type
            Assert.Equal(colours.Count, colours.Select(c => c.bg).Distinct().Count());
            Assert.DoesNotContain("bg_default", colours.Select(c => c.bg));

            float t = Number(Clock);
            Do("click Props/AddTime/Button");
            // AddTime adds 5 s at once, compared to one decimal.
            Assert.Equal(t + 5, Number(Clock), 1);
            Assert.Equal("+5 s", Text("UIBattle/Clock/AddTimeAnim/Text"));

            Do("click Props/Trash/Button");
            // Trash removes one pair, taking 14 cells to 12, and scores 10.
            Assert.Equal(12, Board().Count);
            Assert.Equal("+10", Text("UIBattle/Score/AddAnim/Add"));
            Assert.Contains("sprite=ink_blot", Show("UITrashInk"));
            Do("wait 3");
            // Three seconds after Freeze the colours are gone and every shown cell is back on
            // bg_default.
            Assert.All(Board().Keys, k => Assert.EndsWith("sprite=bg_default", Show(k.Replace("Button", "Background")).Trim())); // 3 s of colours

            foreach (var prop in new[] { "Refresh", "Freeze", "AddTime", "Trash", "Check" })
                Assert.Equal(("2", true), (Count(prop), Cooling(prop)));
        }

        [Fact] // job 11, cooldown
        public void Props_CooldownRefusesASecondUseFor5s()
        {
            Given(p => p.Obj.UpdateNewbieGuide(1200001));
            Home(); Enter("Level 1");
            // The short wait starts the cooldown before the clock is read.
            Do("click Props/AddTime/Button", "wait 0.1");
            float t = Number(Clock);
            Do("click Props/AddTime/Button");
            // The second click within the cooldown spends no item and adds no time.
            Assert.Equal(("2", t), (Count("AddTime"), Number(Clock)));
            Assert.Equal("5", Text("Props/AddTime/Cooldown/Seconds"));
            // 4.9 s after the first use the prop is still cooling. At 5.1 s it is not, and a use
            // spends an item and adds 5 s.
            Do("wait 4.8");
            Assert.True(Cooling("AddTime"));
            Do("wait 0.2");
            Assert.False(Cooling("AddTime"));
            t = Number(Clock);
            Do("click Props/AddTime/Button");
            Assert.Equal(("1", t + 5), (Count("AddTime"), Number(Clock)));
        }

        [Fact] // job 11, no items
        public void Props_NoItems_NothingHappens()
        {
            // Lowering item 1100006 by 3 makes the Check prop show 0, so its click must do
            // nothing: no hint, no cooldown, same count.
            Given(p => { p.Obj.UpdateNewbieGuide(1200001); p.Obj.UpdateItem(1100006, -3); });
            Home(); Enter("Level 1");
            Assert.Equal("0", Count("Check"));
            Do("click Props/Check/Button");
            Assert.Empty(Hinted());
            Assert.False(Cooling("Check"));
            Assert.Equal("0", Count("Check"));
        }
    }

    /// <summary>
    /// Neither test marks the guide finished, so it opens on the first entry to level 1.
    /// </summary>
    public class GuideTests : FlowFixture
    {
        /// <summary>
        /// The steps run in order: the first Next, the sign that stands for the Check prop, the
        /// Next after the pointer step, and the last Next that closes the guide.
        /// </summary>
        static string FinishGuide() => Do("click " + NextStep, "wait 0.2", "click Guide/Teacher(Clone)/UITeacher/Signs/Sign(Clone)",
            "wait 0.2", "click " + NextStep, "wait 0.2", "click " + NextStep);

        [Fact] // job 18
        public void Guide_MessageClickPointPicture_InOrder_ThenTheClock()
        {
            Home(); Enter("Level 1");
            const string ui = "Guide/Teacher(Clone)/UITeacher";
            Assert.StartsWith("Click two equal pieces", Text(ui + "/MessageBox/Message"));
            Assert.Equal("下一条", Text(NextStep + "/Label"));
            Do("wait 1");
            // The clock stays at 120.0 while the guide's message is open.
            Assert.Equal("120.0", Text(Clock));

            Do("click " + NextStep, "wait 0.2");
            Assert.StartsWith("Stuck? Click the Check prop", Text(ui + "/MessageBox/Message"));
            // On the Check step the Next button is hidden, so only the sign moves the guide on.
            Assert.False(Active(NextStep));
            Do("click " + ui + "/Signs/Sign(Clone)", "wait 0.2"); // passes the click on to the Check prop
            Assert.Equal(2, Hinted().Length);
            // The sign's click uses the real Check prop, which hints two cells and drops its count
            // from 3 to 2.
            Assert.Equal("2", Text("Props/Check/Count"));

            Assert.StartsWith("Clear the board", Text(ui + "/MessageBox/Message"));
            Assert.True(Active(ui + "/Signs/Pointer(Clone)"));
            Do("click " + NextStep, "wait 0.2");
            Assert.StartsWith("Each cleared piece", Text(ui + "/MessageBox/Message"));
            Assert.Contains("sprite=teacher_bins", Show(ui + "/PictureBox/Picture"));
            Assert.Equal("开始吧", Text(NextStep + "/Label"));
            Do("click " + NextStep, "wait 1");
            Assert.False(Active(ui + "/MessageBox"));
            // Only after the last step does the clock run, showing 119.0 one second later.
            Assert.Equal("119.0", Text(Clock));
            Assert.Contains(1200001, Player.Obj.FinishedGuides);
        }

        [Fact] // job 18, guide finished once
        public void Guide_FinishedOnce_NotShownOnTheNextStart()
        {
            Home(); Enter("Level 1");
            FinishGuide();
            // Home restarts the program with the same save folder, so the finished guide is
            // remembered.
            Home(); Enter("Level 1"); // a restart with the same save
            Assert.False(Active("Guide/Teacher(Clone)/UITeacher/MessageBox"));
            Do("wait 1");
            // With no guide in the way, the clock runs right after Go.
            Assert.True(Number(Clock) < 119.2f);
        }
    }

    public class BossTests : FlowFixture
    {
        /// <summary>
        /// Every guide element used here is a child of this prefix.
        /// </summary>
        const string Guide = "Guide/Teacher(Clone)/UITeacher/MessageBox/";
        /// <summary>
        /// The names are indexed by garbage TYPE 1 to 4, with index 0 unused.
        /// </summary>
        static readonly string[] TypeNames = { "", "湿垃圾", "有害垃圾", "可回收垃圾", "干垃圾" };

        [Fact] // job 17
        public void Boss_BadgeScreenGuideLockedAndBack_OpenOneIsABossBattleMatchingByTypeWithoutStars()
        {
            // Passing level 1 shows the new badge on the boss entrance and gives 2 green energy,
            // below the 6 that boss 2 needs.
            Given(p => p.LevelPassed(1, 200, 2));
            Home();
            Assert.True(Active("UIBossLevelEntrance/BossButton/NewBadge"));
            Do("click UIBossLevelEntrance/BossButton", "wait 0.5");
            Assert.Equal("2", Text("UIBossLevels/GreenEnergy"));
            Assert.Equal("Boss 1", Text("UIBossLevels/Boss1/Open/Name"));
            Assert.Equal("6", Text("UIBossLevels/Boss2/Locked/EnergyNeeded"));
            Assert.True(Active("UIBossLevels/Boss2/Locked/EnergyShort"));
            Assert.StartsWith("Boss levels open with green energy", Text(Guide + "Message"));
            Do("click " + Guide + "NextButton", "wait 0.2");
            Assert.Contains("sprite=teacher_boss", Show("Guide/Teacher(Clone)/UITeacher/PictureBox/Picture"));
            Do("click " + Guide + "NextButton", "wait 0.2");
            Assert.False(Active(Guide + "Message"));

            // A click on a locked boss only prints a message and leaves the boss locked.
            Assert.Contains("[message] 请先完成前面的关卡", Do("click UIBossLevels/Boss2/Button", "wait 0.5"));
            Assert.True(Active("UIBossLevels/Boss2/Locked"));
            Do("click UIBossLevels/BackButton", "wait 0.1");
            Assert.True(Active("UILevels/Levels/Level 1/Button"));

            Do("click UIBossLevelEntrance/BossButton", "wait 0.5");
            // The boss guide was finished on the first visit, so it does not open again.
            Assert.False(Active(Guide + "Message")); // the guide was finished
            WinData? win = null;
            // The listener keeps the WinData sent with LevelComplete, so the history score can be
            // checked after the win. Start clears these listeners.
            GameSystem.EventMgr.AddListener((int)EEventType.LevelComplete, e => { win = (WinData)e.GetParam1(); return false; });
            Begin("UIBossLevels/Boss1/Button");
            int combo = 0, last = 0, mixed = 0;
            while (Board().Count > 0)
            {
                Cell[] p = Match();
                int type = p[0].GarbageData.TYPE;
                Assert.Equal(type, p[1].GarbageData.TYPE);
                if (p[0].GarbageData.ID != p[1].GarbageData.ID) mixed++;
                // last starts at 0, which is no garbage type, so the first pair starts the typed
                // combo at 1. Later pairs of the same type raise it, and a new type restarts it at
                // 1.
                combo = type == last ? combo + 1 : 1;
                last = type;
                // The combo bar is not checked after the final pair.
                if (Board().Count == 0) break;
                Assert.Equal((combo.ToString(), TypeNames[type]), (Text("ComboTimeController/TypedCombo/Bar/Count"), Text("ComboTimeController/TypedCombo/Bar/Type")));
            }
            // At least one pair has different items of the same type, which proves boss matching
            // goes by type alone.
            Assert.True(mixed > 0);
            Until(() => Active("UIBattleWin/Popup/ReturnAnim/ReturnButton"));
            Assert.False(Active("UIBattleWin/Popup/Star1") || Active("UIBattleWin/Popup/NextAnim"));
            Assert.Equal(LevelState.COMPLETE, Player.Obj.BossLevels.FindBossLevelRecord(1).LevelState);
            // The win data carries the boss level's best score before this win, which is 0, not
            // level 1's saved 200.
            Assert.Equal(0, win.Value.m_historyScore); // the boss level's best before this win, not level 1's
            Do("click UIBattleWin/Popup/ReturnAnim/ReturnButton", "wait 0.5");
            Assert.True(Active("UIBossLevels/Boss1/Open/Passed"));
            Do("click UIBossLevels/BackButton", "wait 0.1");
            // After a boss is passed, the entrance no longer shows the new badge.
            Assert.False(Active("UIBossLevelEntrance/BossButton/NewBadge"));
        }

        [Fact] // jobs 15 and 16, boss retry free
        public void Boss_RetryIsFree_PauseExitGoesToTheBossScreen()
        {
            // Guide 1200019 is also marked finished in the saved record.
            Given(p => { p.LevelPassed(1, 200, 2); p.Obj.UpdateNewbieGuide(1200019); });
            Home();
            Do("click UIBossLevelEntrance/BossButton", "wait 0.5");
            Begin("UIBossLevels/Boss1/Button");
            TimeUp();
            Do("click " + Revive + "GiveUpButton", "wait 0.5");
            Assert.Equal("Retry is free", Text(Lose + "FreeRetry"));
            // In a boss level the lose popup offers a free retry and shows no hearts.
            Assert.False(Active(Lose + "Hearts"));
            Do("click " + Lose + "AgainButton");
            Until(() => Active("UIGameStart/Go"));
            // The boss entry and the retry both leave the hearts at 10, and the retry resets the
            // clock to 120.0.
            Assert.Equal((10, "120.0"), (Player.Obj.Heart.GetHearts(), Text(Clock)));
            Until(() => !Active("UIGameStart/Go"));

            Do("click UIBattle/PauseButton", "wait 0.5");
            Assert.True(Active(Pause + "FreeRetry"));
            // Exiting a boss battle from pause returns to the boss screen, not the level list.
            Do("click " + Pause + "ExitButton", "wait 0.1");
            Assert.True(Active("UIBossLevels/Boss1/Button"));
        }
    }
}
