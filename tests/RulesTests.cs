// The board rules (link paths; classic, boss, clearance, sliding and repeat boards) through the
// first commit's classes, built as LinkGameController builds them: a level row from the tables and
// its shipped map, or a small hand-made map where the geometry must be exact.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

namespace GameRulesTests
{
    /// <summary>Fresh tables, player, events and a seeded Random per test; saves go to a temp folder.</summary>
    public abstract class RulesFixture : IDisposable
    {
        /// <summary>
        /// A fresh GUID per fixture instance, so no two tests share a save folder.
        /// </summary>
        protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "gl-rules-" + Guid.NewGuid().ToString("N"));

        protected RulesFixture()
        {
            // Set before anything is reset or loaded, so the saves below land in SaveDir.
            Environment.SetEnvironmentVariable("GAME_SAVE_DIR", SaveDir);
            // Per the summary, this seeds the Random, so random fills and shuffles repeat the same
            // way on every run.
            Engine.Reset(1);
            // Drops listeners added by earlier tests, so event counters such as the hearts_change
            // one start with no other handlers.
            GameSystem.EventMgr.Clear();
            GameTables.LoadAll();
            GamePlayer.Reset(); GameSaver.Reset(); Formula.Reset();
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("GAME_SAVE_DIR", null);
            // The existence check covers tests that never save and so never create the folder; the
            // delete is recursive.
            if (Directory.Exists(SaveDir)) Directory.Delete(SaveDir, true);
        }

        // Garbage by letter: a, b type 1; c, d type 2; e type 3; f type 4.
        static readonly Dictionary<char, int> Ids = new Dictionary<char, int>
            { ['a'] = 1000001, ['b'] = 1000002, ['c'] = 1000004, ['d'] = 1000005, ['e'] = 1000007, ['f'] = 1000010 };

        /// <summary>
        /// Takes the first row of that game type in table order.
        /// </summary>
        protected static LinkGameLevelData LevelOf(LinkGameType type) =>
            new LinkGameLevelData(DICT_LEVELS.Para.Values.First(l => l.GAME_TYPE == type));
        protected static MapData Shipped(LinkGameLevelData d) => DataLoaderCommon.Load<MapData>("Levels/", d.MapName);

        /// <summary>Rows joined by '/': '.' empty, '#' block, a letter a one-life tile.</summary>
        protected static MapData Grid(string rows)
        {
            string[] r = rows.Split('/');
            // Column comes from the first row, and cells are added row by row. For example,
            // "...../.a#a." gives Row 2 and Column 5.
            var map = new MapData { Row = r.Length, Column = r[0].Length };
            for (int i = 0; i < r.Length; i++)
                for (int j = 0; j < r[i].Length; j++)
                {
                    char ch = r[i][j];
                    // '.' gives 0 lives and INVISIBLE, '#' gives -1 and BLOCK, and any letter
                    // gives 1 and VISIBLE. The letter itself is not stored; Fill lays the garbage
                    // later.
                    map.Cells.Add(new CellData { Row = i, Col = j, LifeNum = ch == '.' ? 0 : ch == '#' ? -1 : 1,
                        CellState = ch == '.' ? CellState.INVISIBLE : ch == '#' ? CellState.BLOCK : CellState.VISIBLE });
                }
            return map;
        }

        /// <summary>Builds the game on the grid, then lays the grid's tiles over its random fill.</summary>
        protected static T Make<T>(string rows, Func<LinkGameLevelData, MapData, T> make, LinkGameLevelData data = null) where T : LinkGameBase
        {
            // Without level data it builds on the first classic level row.
            T g = make(data ?? LevelOf(LinkGameType.Classic), Grid(rows));
            Fill(g, rows);
            return g;
        }

        /// <summary>
        /// Indexes the row strings by each cell's Row and Col, so the string must have the board's
        /// shape. Any lives set earlier are reset to 0 or 1, which is why tests set LifeNum after
        /// Fill.
        /// </summary>
        protected static void Fill(LinkGameBase g, string rows)
        {
            string[] r = rows.Split('/');
            foreach (Cell c in g.AllCells)
            {
                char ch = r[c.Row][c.Col];
                // Block cells are skipped and keep whatever the game gave them.
                if (ch == '#') continue;
                if (ch == '.') { c.SetInvisible(); c.FillGarbageData(null); c.m_cellData.LifeNum = 0; }
                else { c.SetVisible(); c.FillGarbageData(DICT_GARBAGE.Para[Ids[ch]]); c.m_cellData.LifeNum = 1; }
            }
        }

        protected static string Show(LinkGameBase g)
        {
            var sb = new StringBuilder();
            foreach (Cell c in g.AllCells)
            {
                // Writes '/' before column 0 of every row after the first; this relies on AllCells
                // running row by row.
                if (c.Col == 0 && c.Row > 0) sb.Append('/');
                // Garbage is turned back into its letter; an ID missing from Ids makes First
                // throw.
                sb.Append(c.IsBlock ? '#' : !c.IsVisible ? '.' : Ids.First(kv => kv.Value == c.GarbageData.ID).Key);
            }
            return sb.ToString();
        }

        protected static Cell At(LinkGameBase g, int row, int col) => g.m_map.FindCell(row, col);
        /// <summary>
        /// Two selects in a row, like two taps: the first picks a cell, the second tries to link
        /// it.
        /// </summary>
        protected static void Link(LinkGameBase g, int r1, int c1, int r2, int c2) { g.SelectCell(At(g, r1, c1)); g.SelectCell(At(g, r2, c2)); }
        protected static void Link(LinkGameBase g, Cell[] pair) { g.SelectCell(pair[0]); g.SelectCell(pair[1]); }
    }

    public class RulesTests : RulesFixture
    {
        [Fact] // job 1
        public void Line_JoinsThroughEmptyCellsWithAtMostTwoTurns_OrGivesNull()
        {
            var map = new Map();
            // The grid is 5 by 5 with tiles at (1,1), (1,3) and (3,1), a block at (1,2), and empty
            // cells elsewhere.
            map.CreateMap(Grid("...../.a#a./...../.a.../....."));
            var line = new Line();
            line.SetCells(map.AllCells);
            Cell P(int r, int c) => map.FindCell(r, c);
            // The null-conditional keeps a null result as null instead of an empty array.
            Cell[] Path(Cell s, Cell d) => line.TwoTurningPoint(s, d)?.ToArray();

            // Straight down through the empty cell (2,1): no turn, so only the two ends are
            // listed.
            Assert.Equal(new[] { P(1, 1), P(3, 1) }, Path(P(1, 1), P(3, 1)));
            // One turn, so the corner (3,3) sits between the ends.
            Assert.Equal(new[] { P(3, 1), P(3, 3), P(1, 3) }, Path(P(3, 1), P(1, 3)));
            // The block at (1,2) forces a detour through row 2: two turns and two corners.
            Assert.Equal(new[] { P(1, 1), P(2, 1), P(2, 3), P(1, 3) }, Path(P(1, 1), P(1, 3)));
            // Blocks above and below the middle block leave only paths of three turns.
            P(0, 2).m_cellData.CellState = CellState.BLOCK;
            P(2, 2).m_cellData.CellState = CellState.BLOCK;
            Assert.Null(Path(P(1, 1), P(1, 3)));
        }

        [Fact] // job 2
        public void Classic_FillsPairsFromTheLevel_MismatchDeselects_PlaysToAWin()
        {
            var d = LevelOf(LinkGameType.Classic);
            var g = new LinkGameClassic(d, Shipped(d));
            var tiles = g.m_map.ExistCells.Select(c => c.GarbageData).ToList();
            // The shipped classic map holds 16 tiles, and every garbage ID appears an even number
            // of times, so all tiles can be paired.
            Assert.Equal(16, tiles.Count);
            Assert.All(tiles.GroupBy(t => t.ID), grp => Assert.Equal(0, grp.Count() % 2));
            // Each tile's type must be one of the level's types, and its level must not exceed the
            // level's cap.
            Assert.All(tiles, t => { Assert.Contains((GarbageType)t.TYPE, d.GarbageTypes); Assert.True(t.LEVEL <= d.GarbageLevel); });
            Assert.True(tiles.Select(t => t.ID).Distinct().Count() <= d.GarbageCount);

            var mismatched = new List<Cell[]>();
            var lines = new List<Cell[]>();
            int wins = 0;
            g.m_onCellMismatched = (a, b) => mismatched.Add(new[] { a, b });
            g.m_onDrawLine = cells => lines.Add(cells.ToArray());
            g.m_onGameWin = () => wins++;

            // y is the first tile whose ID differs from x's, so linking the two must fail.
            Cell x = g.m_map.ExistCells[0], y = g.m_map.ExistCells.First(c => c.GarbageData.ID != x.GarbageData.ID);
            Link(g, new[] { x, y });
            // The callback receives the second pick first.
            Assert.Equal(new[] { y, x }, mismatched.Single());
            Assert.True(x.IsVisible && y.IsVisible);

            for (int left = 16; left > 0; left -= 2)
            {
                // Each round GetCellsCanMatch must offer a same-ID pair that links; eight rounds
                // clear all 16 tiles.
                Cell[] pair = g.GetCellsCanMatch();
                Assert.Equal(pair[0].GarbageData.ID, pair[1].GarbageData.ID);
                Link(g, pair);
                Assert.Equal(left - 2, g.m_map.ExistCells.Count);
                // The line is drawn from the second pick back to the first.
                Assert.Equal(pair[1], lines.Last().First());
                Assert.Equal(pair[0], lines.Last().Last());
            }
            Assert.Equal(1, wins);
            // 8 matches at 10 each.
            Assert.Equal(80, g.Score);
            Assert.Equal(1, g.Stars); // 250 x 0.3 = 75

            int[] update = null;
            g.m_onUpdateScore = (score, add, stars) => update = new[] { score, add, stars };
            g.AddTimeBounce(Formula.Instance.TimeScore(35f, 2));
            // TimeScore adds 70, so 80 + 70 = 150, which is exactly 0.6 x 250. Two stars show that
            // a threshold is reached when the score equals it.
            Assert.Equal(new[] { 150, 70, 2 }, update);
        }

        [Fact]
        public void Score_TenAMatch_ComboAndLitTypeThroughFormula_StarsFromRatios()
        {
            var d = LevelOf(LinkGameType.Classic);
            d.TargetScore = 100; // stars at 30, 60, 100
            // Row 1 holds a pair of a and a pair of c; row 2 holds a pair of e and a pair of f, so
            // all four links are straight and adjacent.
            var g = Make("....../.aacc./.eeff./......", (ld, m) => new LinkGameClassic(ld, m), d);
            bool combo = true;
            // The combo check is stubbed, so the test decides when a combo continues.
            g.m_checkCombo = t => combo;
            var updates = new List<string>();
            var combos = new List<int>();
            g.m_onUpdateScore = (score, add, stars) => updates.Add(score + "+" + add + "*" + stars);
            g.m_onUpdateCombo = (n, t) => combos.Add(n);

            Link(g, 1, 1, 1, 2);
            Link(g, 1, 3, 1, 4);
            g.m_needRemoveType = GarbageType.RECOVERABLE; // the lit bin: e's type
            Link(g, 2, 1, 2, 2);
            combo = false;
            Link(g, 2, 3, 2, 4);

            // Trace: combo 1 adds 10; combo 2 adds 20, and the total of 30 earns the first star;
            // combo 3 on the lit type adds 60 (total 90, two stars); with the combo broken, 10
            // more makes 100 and three stars.
            Assert.Equal(new[] { "10+10*0", "30+20*1", "90+60*2", "100+10*3" }, updates);
            Assert.Equal(new[] { 1, 2, 3, 0 }, combos);
            // The lit type ends cleared after these matches.
            Assert.Equal(GarbageType.None, g.m_needRemoveType);
        }

        [Fact]
        public void Classic_PoolHoldsTheLevelsGarbageCount_OrEveryEligibleItemWhenThereAreFewer()
        {
            var d = LevelOf(LinkGameType.Classic);
            // Nine pairs: an item goes into at most two pairs before every item of the pool has come up once.
            var g = new LinkGameClassic(d, Grid("......../.aaaaaa./.aaaaaa./.aaaaaa./........"));
            // Nine pairs from an eighteen-tile board use exactly GarbageCount distinct items.
            Assert.Equal(d.GarbageCount, g.m_map.ExistCells.Select(c => c.GarbageData.ID).Distinct().Count());

            int[] eligible = { 1000001, 1000004, 1000007, 1000010 }; // one of each type
            // Leaves one item per type in the table. The table is shared, but the fixture reloads
            // it before every test.
            foreach (int id in DICT_GARBAGE.Para.Keys.Except(eligible).ToList()) DICT_GARBAGE.Para.Remove(id);
            d.GarbageCount = 5;
            g = new LinkGameClassic(d, Shipped(d));
            Assert.Equal(16, g.m_map.ExistCells.Count);
            // With only four eligible items against a count of 5, every one of them must appear.
            Assert.Subset(eligible.ToHashSet(), g.m_map.ExistCells.Select(c => c.GarbageData.ID).ToHashSet());
        }

        [Fact]
        public void Resort_ReshufflesToALinkablePair_AndDropsTheSelection()
        {
            // The a tiles sit on one diagonal and the b tiles on the other.
            var g = Make("..../.ab./.ba./....", (d, m) => new LinkGameClassic(d, m));
            var mismatched = new List<Cell[]>();
            int resorts = 0;
            g.m_onCellMismatched = (a, b) => mismatched.Add(new[] { a, b });
            g.m_onResort = cells => resorts++;

            Link(g, 1, 1, 2, 2); // same garbage, but three turns apart
            Assert.Equal(new[] { At(g, 2, 2), At(g, 1, 1) }, mismatched.Last());

            g.SelectCell(At(g, 1, 1));
            g.Resort();
            // Resort reports the pending pick as a mismatch with null as its partner, which drops
            // the selection.
            Assert.Equal(new[] { null, At(g, 1, 1) }, mismatched.Last());
            Assert.Equal(1, resorts);
            // The same four tiles, only rearranged.
            Assert.Equal("aabb", string.Concat(Show(g).Where(char.IsLetter).OrderBy(ch => ch)));
            Cell[] pair = g.GetCellsCanMatch();
            Assert.Equal(pair[0].GarbageData.ID, pair[1].GarbageData.ID);
            var line = new Line();
            line.SetCells(g.AllCells);
            Assert.NotNull(line.TwoTurningPoint(pair[0], pair[1]));

            g.SelectCell(At(g, 2, 2)); // a first pick again: no pair with the dropped cell
            // Still two mismatches, so a single pick after the resort is not treated as a second
            // pick.
            Assert.Equal(2, mismatched.Count);
            Assert.Equal(4, g.m_map.ExistCells.Count);
        }

        [Fact] // job 3
        public void Boss_MatchesByType_ComboCountsOneTypeInARow()
        {
            var d = new LinkGameLevelData(DICT_BOSS_LEVEL.Para[1]);
            Assert.Equal(LinkGameType.Boss, d.GameType);
            var g = new LinkGameBoss(d, Shipped(d));
            // Boss boards pair by type, so each type, not each ID, has an even count.
            Assert.All(g.m_map.ExistCells.GroupBy(c => c.GarbageData.TYPE), grp => Assert.Equal(0, grp.Count() % 2));

            // Row 1 holds a and b of type 1; row 2 holds c and d of type 2.
            Fill(g, "....../.abab./.cdcd./.eeff./.eeff./......");
            var combos = new List<int>();
            int mismatches = 0;
            g.m_onUpdateCombo = (n, t) => combos.Add(n);
            g.m_onCellMismatched = (a, b) => mismatches++;
            Link(g, 1, 1, 2, 1); // type 1 with type 2
            Link(g, 1, 1, 1, 2); // type 1 twice, then type 2
            Link(g, 1, 3, 1, 4);
            Link(g, 2, 1, 2, 2);

            // Trace: (1,1) a with (2,1) c mixes types and fails. a with b then matches on type 1
            // (combo 1, +10); the second a and b continue it (combo 2, +20); c with d switches to
            // type 2 (combo 1, +10).
            Assert.Equal(1, mismatches);
            Assert.Equal("....../....../...cd./.eeff./.eeff./......", Show(g));
            Assert.Equal(new[] { 1, 2, 1 }, combos);
            Assert.Equal(10 + 20 + 10, g.Score);
        }

        [Fact] // job 4
        public void Clearance_EveryThirdMatchBringsBackTwoHiddenInnerCells()
        {
            var d = LevelOf(LinkGameType.Clearance);
            var g = new LinkGameRebirth(d, Shipped(d));
            // The largest row and column, so the inner range below excludes the border.
            int lastRow = g.AllCells.Max(c => c.Row), lastCol = g.AllCells.Max(c => c.Col);
            Cell[] matched = null;
            var back = new List<(Cell a, Cell b, bool pair, Cell[] matched)>();
            g.m_onCellMatched = (a, b) => matched = new[] { a, b };
            // For each rebirth, records whether both cells came back visible with the same ID, and
            // the pair matched just before.
            g.m_onRebirth = (a, b) => back.Add((a, b, a.IsVisible && b.IsVisible && a.GarbageData.ID == b.GarbageData.ID, matched));

            int count = g.m_map.ExistCells.Count;
            for (int i = 1; i <= 3; i++)
            {
                Link(g, g.GetCellsCanMatch());
                // Integer division gives 0, 0, 1: only the third match brings cells back.
                Assert.Equal(i / 3, back.Count);
            }
            // Three matches remove six tiles, and the rebirth returns two.
            Assert.Equal(count - 6 + 2, g.m_map.ExistCells.Count);
            var r = back.Single();
            Assert.True(r.pair);
            Assert.NotSame(r.a, r.b);
            Assert.All(new[] { r.a, r.b }, c =>
            {
                Assert.InRange(c.Row, 1, lastRow - 1);
                Assert.InRange(c.Col, 1, lastCol - 1);
                Assert.DoesNotContain(c, r.matched);
            });
        }

        [Theory] // job 5
        [InlineData(LinkGameType.Vertical, "..../.aa./.bc./.bc./....", 1, 1, 1, 2, "..../.bc./.bc./..../....")]
        [InlineData(LinkGameType.Vertical, "..../.a../.b../.a../.b../....", 1, 1, 3, 1, "..../.b../.b../..../..../....")]
        [InlineData(LinkGameType.Interdict, "..../.bc./.bc./.aa./....", 3, 1, 3, 2, "..../..../.bc./.bc./....")]
        [InlineData(LinkGameType.Horizon, "...../.abb./.acc./.....", 1, 1, 2, 1, "...../.bb../.cc../.....")]
        [InlineData(LinkGameType.Raiders, "...../.bba./.cca./.....", 1, 3, 2, 3, "...../..bb./..cc./.....")]
        // A block beyond the far cell: the tiles between it and the pair still close both gaps.
        [InlineData(LinkGameType.Vertical, "..../.a../.b../.a../.b../.#../....", 1, 1, 3, 1, "..../.b../.b../..../..../.#../....")]
        [InlineData(LinkGameType.Horizon, "......./.abab#./.......", 1, 1, 1, 3, "......./.bb..#./.......")]
        // Tiles on the top row and the left column slide too.
        [InlineData(LinkGameType.Interdict, ".b.b/.a../..../.a../....", 1, 1, 3, 1, "...b/..../.b../..../....")]
        [InlineData(LinkGameType.Interdict, ".b..b/.a.a./.....", 1, 1, 1, 3, "....b/.b.../.....")]
        [InlineData(LinkGameType.Raiders, "...../ba.a./...../b....", 1, 1, 1, 3, "...../..b../...../b....")]
        [InlineData(LinkGameType.Raiders, "b../ba./.../.a.", 1, 1, 3, 1, "b../.b./.../...")]
        public void Move_TilesSlideTowardTheGap(LinkGameType type, string before, int r1, int c1, int r2, int c2, string after)
        {
            // The level row of the case's type is used, and LinkGameMove gets that row's own game
            // type.
            var g = Make(before, (d, m) => new LinkGameMove(d, m, d.GameType), LevelOf(type));
            // Joined as LinkGameController.OnCellsMove: the tile leaves its cell for the other.
            g.m_onMove = (from, to) => { from.SetInvisible(); to.SetVisible(); };
            Link(g, r1, c1, r2, c2);
            Assert.Equal(after, Show(g));
        }

        [Fact] // job 6
        public void Repeat_MultiLifeTileStaysWithALifeLess_AndSplitsIntoAnEmptyNeighbour()
        {
            var d = LevelOf(LinkGameType.Repeat);
            var shipped = new LinkGameRepeat(d, Shipped(d));
            // The shipped repeat map has tiles with three lives and with two.
            Assert.Contains(shipped.AllCells, c => c.m_cellData.LifeNum == 3);
            Assert.Contains(shipped.AllCells, c => c.m_cellData.LifeNum == 2);
            // Every garbage's lives add up to an even number, so all can be matched away.
            Assert.All(shipped.m_map.ExistCells.GroupBy(c => c.GarbageData.ID), grp => Assert.Equal(0, grp.Sum(c => c.m_cellData.LifeNum) % 2));

            // Two a tiles at (2,2) and (2,4), with empty neighbours all around.
            var g = Make("....../....../..a.a./....../......", (ld, m) => new LinkGameRepeat(ld, m), d);
            var splits = new List<Cell[]>();
            // A no-op handler; this test does not check rebirths.
            g.m_onRebirth = (a, b) => { };
            g.m_onSplit = (a, b) => splits.Add(new[] { a, b });
            // Set after Make because Fill resets lives to 1.
            At(g, 2, 2).m_cellData.LifeNum = 3;
            Link(g, 2, 4, 2, 2);
            Assert.Equal("....../..a.../..a.../....../......", Show(g));
            Assert.Equal(new[] { At(g, 2, 2), At(g, 1, 2) }, splits.Single());
            // The 3-life tile loses one life in the match, and its remaining 2 lives are shared
            // out as 1 and 1 between itself and the empty cell above.
            Assert.Equal(new[] { 1, 1 }, new[] { At(g, 2, 2).m_cellData.LifeNum, At(g, 1, 2).m_cellData.LifeNum });

            // A 2-life and a 3-life tile both stay; with partners left on the board, neither splits.
            Fill(g, "....../..a.../..a.a./....../......");
            At(g, 2, 2).m_cellData.LifeNum = 3;
            At(g, 2, 4).m_cellData.LifeNum = 2;
            splits.Clear();
            // 3 drops to 2 and 2 drops to 1, so both tiles stay and the board looks the same.
            Link(g, 2, 2, 2, 4);
            Assert.Equal("....../..a.../..a.a./....../......", Show(g));
            Assert.Empty(splits);
            Assert.Equal(new[] { 2, 1 }, new[] { At(g, 2, 2).m_cellData.LifeNum, At(g, 2, 4).m_cellData.LifeNum });
        }

        [Fact]
        public void Repeat_MultiLifeTilesWithoutOneLifePartners_StillGetGarbage_PairsShareIt()
        {
            var d = LevelOf(LinkGameType.Repeat);
            // The tiles of row 1 take these lives in turn; each board keeps a linkable pair.
            LinkGameRepeat Build(params int[] lives)
            {
                string edge = new string('.', lives.Length + 2);
                // Three rows: an empty edge, the tile row padded with one empty cell on each side,
                // and the edge again.
                MapData map = Grid(edge + "/." + new string('a', lives.Length) + "./" + edge);
                // Lives are set before the game is built, so the garbage fill sees them.
                for (int i = 0; i < lives.Length; i++) map.FindCellData(1, i + 1).LifeNum = lives[i];
                return new LinkGameRepeat(d, map);
            }
            Assert.NotNull(At(Build(3, 1, 1), 1, 1).GarbageData); // a lone three-life tile
            Assert.NotNull(At(Build(2, 3, 3), 1, 1).GarbageData); // a lone two-life tile
            for (int i = 0; i < 5; i++) // two two-life tiles: drawn at random, one try in six could match by chance
            {
                var g = Build(3, 3, 2, 2);
                // The two 2-life tiles at (1,3) and (1,4) must share one ID. Five boards make a
                // chance pass unlikely: (1/6)^5 is below 1 in 7,000.
                Assert.Equal(At(g, 1, 3).GarbageData.ID, At(g, 1, 4).GarbageData.ID);
            }
        }

        [Fact]
        public void Map_SavedAsTheEditorDoes_LoadsBackCellForCell()
        {
            MapData map = Grid("...../.a#a./.aaa./.....");
            map.FindCellData(2, 2).LifeNum = 3;
            string name = "rules-test-" + Guid.NewGuid().ToString("N");
            // Written where the loader reads it back by name under "Levels/", without the .bytes
            // extension.
            string path = Path.Combine(Application.dataPath, "Resources", "Levels", name + ".bytes");
            try
            {
                Assert.True(FileEx.SaveAsset(path, map));
                MapData back = DataLoaderCommon.Load<MapData>("Levels/", name);
                Assert.Equal((map.Row, map.Column), (back.Row, back.Column));
                // Compares every cell, in order, on position, lives and state.
                Assert.Equal(map.Cells.Select(c => (c.Row, c.Col, c.LifeNum, c.CellState)), back.Cells.Select(c => (c.Row, c.Col, c.LifeNum, c.CellState)));
            }
            finally { File.Delete(path); }
        }
    }
}
