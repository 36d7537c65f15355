// The map editor through the example host (type, click, rclick, show),
// and the game playing a map it saved. Saved maps get a unique name and are deleted afterwards.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameFlowTests
{
    public class EditorTests : FlowFixture
    {
        /// <summary>
        /// Eight hex digits of a fresh Guid keep the saved map's name apart from the shipped level
        /// files and from earlier runs.
        /// </summary>
        readonly string m_name = "ZzTest" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// The file the save buttons are expected to write; the tests delete it in cleanup and
        /// check its absence when a save is refused.
        /// </summary>
        string MapFile => Path.Combine(Application.dataPath, "Resources", "Levels", m_name + ".bytes");

        const string Ed = "SetMapData/";
        static string Lives(string cell) => Text(Ed + "m_map/" + cell + "/m_btn/m_tx");
        /// <summary>
        /// Counters read, in order, the visible cells, the one-, two- and three-life cells, and the
        /// estimate, joined by spaces.
        /// </summary>
        static string Counters() => string.Join(" ", new[] { "m_visibelCellNumtx", "m_life1Numtx", "m_life2Numtx", "m_life3Numtx", "m_estimateNumtx" }.Select(n => Text(Ed + n)));

        static void Create(int rows, int cols)
        {
            Start("editor");
            Do("wait 0.1", "type " + Ed + "m_inputFieldRow " + rows, "type " + Ed + "m_inputFieldColumn " + cols, "click " + Ed + "m_createMapBtn", "wait 0.1");
        }

        [Fact] // job 22
        public void Editor_GridWithBorder_ClicksSetLives_CountersFollow_SaveLoadClearSaveExisting_TheGamePlaysIt()
        {
            // The finally block reloads the tables as well as deleting the file, which undoes the
            // level MAP that the test overwrites below.
            try { EditSaveLoadAndPlay(); }
            finally { File.Delete(MapFile); GameTables.LoadAll(); }
        }

        void EditSaveLoadAndPlay()
        {
            // Cells are numbered row * 5 + column, so row 1 column 1 is Cell6 and row 2 column 1
            // is Cell11.
            Create(2, 3); // inner cells 6-8 and 11-13 of a 4 x 5 grid
            Assert.Equal("6", Text(Ed + "m_allCellNumtx"));
            string[] inner = { "Cell6", "Cell7", "Cell8", "Cell11", "Cell12", "Cell13" };
            // The match must be exact, so border cells must show no button at all, and every inner
            // button must be yellow and clickable.
            Assert.Equal(inner.Select(c => Ed + "m_map/" + c + "/m_btn color=yellow [click]"),
                Show(Ed + "m_map").Split('\n').Where(l => l.Contains("/m_btn ")));
            // Two left clicks give Cell6 two lives; one right click gives Cell7 minus one, which
            // is drawn red.
            Do("click " + Ed + "m_map/Cell6/m_btn", "click " + Ed + "m_map/Cell6/m_btn", "rclick " + Ed + "m_map/Cell7/m_btn", "wait 0.1");
            Assert.Equal(("2", "-1"), (Lives("Cell6"), Lives("Cell7")));
            Assert.Contains("color=red", Show(Ed + "m_map/Cell7/m_btn"));
            // Across these checks the estimate goes 10, 30 and 20 as the total lives go 2, 6 and
            // 4.
            Assert.Equal("1 0 1 0 10", Counters());

            Do("click " + Ed + "m_setAllVisibel", "wait 0.1");
            Assert.All(inner, c => Assert.Equal("1", Lives(c)));
            Assert.Equal("6 6 0 0 30", Counters());

            // A multi-life map that FillMapData can group: one two-life cell with two one-life cells.
            Do("click " + Ed + "m_map/Cell6/m_btn", "rclick " + Ed + "m_map/Cell8/m_btn", "rclick " + Ed + "m_map/Cell12/m_btn",
                "rclick " + Ed + "m_map/Cell13/m_btn", "wait 0.1");
            Assert.Equal("3 2 1 0 20", Counters());
            Do("type " + Ed + "m_inputFieldNewFileName " + m_name, "click " + Ed + "m_saveMapBtn");
            MapData saved = DataLoaderCommon.Load<MapData>("Levels/", m_name);
            Assert.Equal((4, 5), (saved.Row, saved.Column));
            // Only Cell6, Cell7 and Cell11 stay visible; the save must keep their lives in that
            // order.
            Assert.Equal(new[] { 2, 1, 1 }, saved.Cells.Where(c => c.CellState == CellState.VISIBLE).Select(c => c.LifeNum));

            Do("type " + Ed + "m_inputFieldExistFileName " + m_name, "click " + Ed + "m_loadMapBtn", "wait 0.1");
            // After a load the cells are named EditCell(Clone)[n] with the same numbering, so
            // index 8 is the right-clicked cell, now at zero lives.
            Assert.Equal(("2", "1", "0"), (Lives("EditCell(Clone)[6]"), Lives("EditCell(Clone)[11]"), Lives("EditCell(Clone)[8]")));
            Assert.Equal("3 2 1 0 20", Counters());
            Do("click " + Ed + "m_clearMapBtn", "wait 0.1");
            Assert.Equal("0 0 0 0 0", Counters());
            // Saving to an existing file after a clear must keep only the two new cells.
            Do("click " + Ed + "m_map/EditCell(Clone)[6]/m_btn", "click " + Ed + "m_map/EditCell(Clone)[7]/m_btn", "click " + Ed + "m_saveExistMapBtn");
            saved = DataLoaderCommon.Load<MapData>("Levels/", m_name);
            // The cells are saved with their grid row and column, border included, so Cell6 and
            // Cell7 become (1, 1) and (1, 2).
            Assert.Equal(new[] { (1, 1), (1, 2) }, saved.Cells.Where(c => c.CellState == CellState.VISIBLE).Select(c => (c.Row, c.Col)));

            // The game plays it once a level's MAP names it (as an edit of LEVELS.json would).
            Given(p => p.Obj.UpdateNewbieGuide(1200001));
            Home();
            DICT_LEVELS.Para[1].MAP = m_name;
            Enter("Level 1");
            // The board must hold exactly the two saved cells, keyed by row and column.
            Assert.Equal(new[] { "UIMapGrid/Grid/Cell 1-1/Tile/Button", "UIMapGrid/Grid/Cell 1-2/Tile/Button" }, Board().Keys);
            Do("click UIMapGrid/Grid/Cell 1-1/Tile/Button", "click UIMapGrid/Grid/Cell 1-2/Tile/Button");
            // Each cell has one life, so clicking both should end the level in a win.
            Until(() => Active("UIBattleWin/Popup"));
        }

        [Fact] // job 22, a new grid with no map loaded
        public void Editor_NewGrid_ClearsAndSavesExisting_ALoneMultiLifeCellSaves()
        {
            Create(1, 3); // inner cells 6-8 of a 3 x 5 grid
            try
            {
                // Checks that clearing works on a freshly created grid with nothing loaded.
                Do("click " + Ed + "m_map/Cell6/m_btn", "click " + Ed + "m_clearMapBtn", "wait 0.1");
                Assert.Equal("0 0 0 0 0", Counters());
                Do("click " + Ed + "m_map/Cell6/m_btn", "click " + Ed + "m_map/Cell7/m_btn",
                    "type " + Ed + "m_inputFieldExistFileName " + m_name, "click " + Ed + "m_saveExistMapBtn");
                MapData saved = DataLoaderCommon.Load<MapData>("Levels/", m_name);
                Assert.Equal(new[] { (1, 1), (1, 2) }, saved.Cells.Where(c => c.CellState == CellState.VISIBLE).Select(c => (c.Row, c.Col)));

                Do("click " + Ed + "m_clearMapBtn", "click " + Ed + "m_map/Cell6/m_btn", "click " + Ed + "m_map/Cell6/m_btn",
                    "type " + Ed + "m_inputFieldNewFileName " + m_name);
                // The first pass saves Cell6 at two lives; the second adds a third click for three
                // lives. This shows that a lone multi-life cell is accepted.
                foreach (int lives in new[] { 2, 3 })
                {
                    // The file is deleted before each pass so the new-file save writes it again,
                    // and the reload reads that pass's result.
                    File.Delete(MapFile);
                    if (lives == 3) Do("click " + Ed + "m_map/Cell6/m_btn");
                    Do("click " + Ed + "m_saveMapBtn");
                    saved = DataLoaderCommon.Load<MapData>("Levels/", m_name);
                    Assert.Equal(new[] { lives }, saved.Cells.Where(c => c.CellState == CellState.VISIBLE).Select(c => c.LifeNum));
                }
            }
            finally { File.Delete(MapFile); }
        }

        [Fact] // job 22, an odd map refused
        public void Editor_OddOneLifeCount_NotSaved()
        {
            Create(1, 3);
            // Making all cells visible gives three one-life cells, an odd count, which the save
            // must refuse.
            Do("click " + Ed + "m_setAllVisibel", "wait 0.1", "type " + Ed + "m_inputFieldNewFileName " + m_name);
            try
            {
                // The check is that the save's output carries this exact message.
                Assert.Contains("生成的地图不是偶数，无法生成", Do("click " + Ed + "m_saveMapBtn"));
                Assert.False(File.Exists(MapFile));
            }
            finally { File.Delete(MapFile); }
        }
    }
}
