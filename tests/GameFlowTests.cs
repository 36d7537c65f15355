// Jobs 7 to 20 of shared/design/jobs.md through the example host: its scene builders and the project's
// classes as they are joined, driven by the host's commands (wait, click, show, item) as a user types them.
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
    /// <summary>A new player per test (saves in a temp folder); every command's output is checked for exceptions.</summary>
    public abstract class FlowFixture : IDisposable
    {
        protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "gl-flow-" + Guid.NewGuid().ToString("N"));
        protected static GamePlayer Player => GamePlayer.Instance;

        protected FlowFixture() { Environment.SetEnvironmentVariable("GAME_SAVE_DIR", SaveDir); }

        public virtual void Dispose()
        {
            Engine.Reset();
            GameSystem.EventMgr.Clear();
            Environment.SetEnvironmentVariable("GAME_SAVE_DIR", null);
            if (Directory.Exists(SaveDir)) Directory.Delete(SaveDir, true);
        }

        /// <summary>Fails on an exception printed inside a frame or click, or thrown out of the host.</summary>
        protected static string Ok(string output)
        {
            Assert.False(output.Contains("[Exception]") || output.Contains("error:"), output);
            return output;
        }

        /// <summary>A start (or restart) of the program: a clean engine and state; the save folder stays.</summary>
        protected static string Start(string mode = "game")
        {
            Engine.Reset(5);
            GameSystem.EventMgr.Clear();
            GamePlayer.Reset(); GameSaver.Reset(); Formula.Reset();
            return Ok(Host.Start(mode));
        }

        /// <summary>A returning player: the saved record as a new player's with these changes.</summary>
        protected static void Given(Action<GamePlayer> change)
        {
            GameTables.LoadAll();
            GamePlayer.Reset(); GameSaver.Reset();
            GameSaver.Instance.Load();
            change(Player);
            GameSaver.Instance.Save();
        }

        protected static string Do(params string[] commands)
        {
            var sb = new StringBuilder();
            foreach (var c in commands) sb.Append(Ok(Host.Execute(c)));
            return sb.ToString();
        }

        protected static string Show(string path = "") => Do("show " + path);
        protected static bool Active(string path) => Host.Find(path)?.activeInHierarchy == true;

        /// <summary>The text `show` gives one object ("" when hidden).</summary>
        protected static string Text(string path)
        {
            string line = Active(path) ? Show(path).Split('\n')[0] : "";
            int q = line.IndexOf('"');
            return q < 0 ? "" : line.Substring(q + 1, line.LastIndexOf('"') - q - 1);
        }

        protected static float Number(string path) => float.Parse(Text(path), CultureInfo.InvariantCulture);

        /// <summary>Runs frames a tenth of a second at a time until done() holds (at most max seconds).</summary>
        protected static string Until(Func<bool> done, float max = 20)
        {
            var sb = new StringBuilder();
            for (float t = 0; !done(); t += 0.1f)
            {
                Assert.True(t < max, "still waiting after " + max + " s\n" + sb);
                sb.Append(Do("wait 0.1"));
            }
            return sb.ToString();
        }

        /// <summary>Home screen (the loading bar takes 1.5 s).</summary>
        protected static string Home() => Start() + Do("wait 1.6");

        /// <summary>From the home screen: a level's button, then frames until Ready and Go are over.</summary>
        protected static string Enter(string level)
        {
            string o = Do("click UILevels/Levels/" + level + "/Button");
            o += Until(() => Active("UIGameStart/Go"));
            return o + Until(() => !Active("UIGameStart/Go"));
        }

        protected const string Clock = "UIBattle/Clock/RemainAnim/Time";
        protected const string NextStep = "Guide/Teacher(Clone)/UITeacher/MessageBox/NextButton";
        protected static string CellButton(Cell c) => "UIMapGrid/Grid/Cell " + c.Row + "-" + c.Col + "/Tile/Button";

        /// <summary>The board's rules object (the screen shows no way to tell a linkable pair for a whole board).</summary>
        protected static LinkGameBase Game => (LinkGameBase)typeof(LinkGameController)
            .GetField("m_linkGame", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(UnityEngine.Object.FindObjectOfType<LinkGameController>());

        /// <summary>Clicks a linkable pair; returns its cells.</summary>
        protected static Cell[] Match()
        {
            Cell[] p = Game.GetCellsCanMatch();
            Do("click " + CellButton(p[0]), "click " + CellButton(p[1]));
            return p;
        }

        /// <summary>The cells the Check prop's hint markers are over.</summary>
        protected static string[] Hinted() => Show("UIMapGrid").Split('\n').Where(l => l.Contains(" over="))
            .Select(l => "UIMapGrid/Grid/" + l.Substring(l.IndexOf(" over=") + 6) + "/Tile/Button").ToArray();
    }

    public class HomeTests : FlowFixture
    {
        [Fact] // job 7
        public void Loading_BarFillsAndClipsPlayInOrder_ThenHome()
        {
            Start();
            float a = Number2("UILoading/m_slider");
            string o = Do("wait 0.7");
            float b = Number2("UILoading/m_slider");
            Assert.True(0 <= a && a < b && b < 1, a + " " + b);
            o += Do("wait 0.9");
            Assert.True(o.IndexOf("[Log] Logo_FadeIn") < o.IndexOf("[Log] Title_SlideOut") && o.Contains("Logo_FadeIn"), o);
            Assert.False(Active("UILoading"));
            Assert.Equal("Level 1", Text("UILevels/Levels/Level 1/Name"));
        }

        static float Number2(string path)
        {
            string line = Show(path);
            return float.Parse(line.Substring(line.IndexOf("slider=") + 7).Trim(), CultureInfo.InvariantCulture);
        }

        [Fact] // job 8
        public void LevelList_ShowsStatesStarsAndEnergy_AHeartOpensTheBattle()
        {
            Given(p => p.LevelPassed(1, 200, 2));
            Home();
            string list = Show("UILevels");
            Assert.Contains("Level 1/Star2/m_full", list);
            Assert.Contains("Level 1/Star3/m_empty", list);
            Assert.Contains("Level 2/Name \"Level 2\"", list);
            Assert.DoesNotContain("Level 2/Lock", list);
            Assert.Contains("Level 3/Lock", list);
            Assert.Equal("2", Text("UILevels/GreenEnergy"));
            Assert.Equal("10", Text("UILevels/Hearts/Count/Value"));

            Do("click UILevels/Levels/Level 2/Button");
            Assert.Equal("9", Text("UILevels/Hearts/Count/Value"));
            Assert.Equal("- 1", Text("UILevels/Hearts/SpendAnim/Minus"));
            Do("wait 1");
            Assert.Equal("2", Text("UIBattle/Level/Number"));
        }

        [Fact] // job 8, no heart
        public void NoHeart_PopupInsteadOfTheBattle_ReturnClosesIt_AdRefillsToTen()
        {
            Given(p => p.SpendHeart(10));
            Home();
            Do("click UILevels/Levels/Level 1/Button", "wait 1");
            Assert.True(Active("UINoneHeart/Popup") && Active("UILevels"));
            Do("click UINoneHeart/Popup/ReturnButton", "wait 0.5");
            Assert.False(Active("UINoneHeart/Popup"));
            Assert.Equal(0, Player.Obj.Heart.GetHearts());

            Do("click UILevels/Levels/Level 1/Button", "wait 0.5");
            string o = Do("click UINoneHeart/Popup/WatchAdButton", "wait 0.5");
            Assert.Contains("[ad]", o);
            Assert.False(Active("UINoneHeart/Popup"));
            Assert.Equal(10, Player.Obj.Heart.GetHearts());
            Assert.Equal("10", Text("UILevels/Hearts/Count/Value"));
        }

        [Fact] // job 8, locked level
        public void LockedLevel_ClickDoesNothing()
        {
            Home();
            Do("click UILevels/Levels/Level 2/Button", "wait 1");
            Assert.True(Active("UILevels") && !Active("UINoneHeart/Popup"));
            Assert.Equal("10", Text("UILevels/Hearts/Count/Value"));
            Assert.Equal(1, Player.Obj.Levels.SelectLevel);
        }

        [Fact] // job 20
        public void ItemPopup_ShowsTheGarbageNameAndDescription_OkCloses()
        {
            Home();
            Do("item 1000001", "wait 0.3");
            Assert.Equal("Banana peel", Text("ItemPopup/Popup/Name"));
            Assert.Equal("Food scraps rot into compost.", Text("ItemPopup/Popup/Description"));
            Do("click ItemPopup/Popup/OkButton", "wait 0.5");
            Assert.False(Active("ItemPopup/Popup"));
        }
    }
}
namespace GameFlowTests
{
    public class Scratch : FlowFixture
    {
        [Fact]
        public void Explore()
        {
            Given(p => { p.LevelPassed(1, 200, 2); p.Obj.UpdateNewbieGuide(1200001); });
            string o = Home() + Enter("Level 1");
            o += "\n--- started\n" + Show();
            var p = Match();
            o += "\n--- matched " + p[0].Row + p[0].Col + " " + p[1].Row + p[1].Col + "\n" + Show();
            o += "\n--- 0.3\n" + Do("wait 0.3", "show");
            o += "\n--- 0.5\n" + Do("wait 0.5", "show");
            File.WriteAllText("/tmp/scratch/out.txt", o);
        }
    }
}
