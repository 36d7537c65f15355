// The player's rules (hearts, lucky draws, boss unlocking) and job 21: progress saved and loaded.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace GameRulesTests
{
    public class PlayerTests : RulesFixture
    {
        /// <summary>
        /// A property rather than a cached field, so each use reads GamePlayer.Instance again,
        /// including after the reset later in the save test.
        /// </summary>
        static GamePlayer Player => GamePlayer.Instance;
        static int Now => Formula.Instance.CurrentTimeStamp();

        [Fact]
        public void Hearts_AtMostTen_OneBackEvery300sFromTheFirstSpend()
        {
            ObjHeart h = Player.Obj.Heart;
            // Taken before the spend, so the spend time must fall between this value and the time
            // read just after.
            int start = Now;
            Player.SpendHeart(1);
            Assert.Equal(9, h.GetHearts());
            Assert.InRange(h.FirstSpendTime, start, Now);
            int first = h.FirstSpendTime;
            // A second spend leaves FirstSpendTime as it was: the regeneration clock runs from the
            // first spend, not from the latest one.
            h.SpendHeart(8);
            Assert.Equal(first, h.FirstSpendTime);
            // 10 - 1 - 8 leaves 1 heart, so a request for 2 fails.
            Assert.False(h.CheckHeartEnough(2));

            // With 1 heart and the clock 610 s back, two 300 s periods give 2 hearts back (1 + 2 =
            // 3). The clock moves forward by 600 to t + 600, so the leftover 10 s still counts
            // toward the next heart.
            int t = Now - 610; // two periods and a bit
            h.FirstSpendTime = t;
            Assert.Equal(3, h.GetHearts());
            Assert.Equal(t + 600, h.FirstSpendTime);
            // 3000 s is ten periods, more than the 7 missing hearts, so the count stops at 10 and
            // the clock resets to 0 once full.
            h.FirstSpendTime = Now - 3000;
            Assert.Equal(10, h.GetHearts());
            Assert.Equal(0, h.FirstSpendTime);

            int changes = 0;
            // Counts hearts_change events raised from here on. The test expects one event across
            // the spend and the add below.
            GameSystem.EventMgr.AddListener(EEventType.hearts_change, e => { changes++; return false; });
            h.SpendHeart(3);
            // 7 + 5 would be 12, but hearts stop at 10, and reaching full clears the clock to 0
            // again.
            h.AddHeart(5);
            Assert.Equal(10, h.GetHearts());
            Assert.Equal(0, h.FirstSpendTime);
            Assert.Equal(1, changes);
        }

        [Fact]
        public void LuckyDraw_ThreeADay_RefilledOnANewDay_PrizeByWeight()
        {
            ObjLuckyDraw draw = Player.Obj.LuckyDraw;
            Assert.Equal(3, draw.LuckyDrawCount);
            // Four draws against a daily allowance of three; the count stays at 0 rather than
            // going below it.
            for (int i = 0; i < 4; i++) draw.UpdateLuckyDraw(); // the fourth finds none left
            Assert.Equal(0, draw.LuckyDrawCount);
            Assert.False(draw.CheckCanDraw());
            // DrawDay holds the date as a yyyyMMdd integer. Setting it to yesterday makes
            // CheckCanDraw itself refill the count to 3, as the next two asserts show.
            draw.DrawDay = int.Parse(DateTime.Now.AddDays(-1).ToString("yyyyMMdd"));
            Assert.True(draw.CheckCanDraw());
            Assert.Equal(3, draw.LuckyDrawCount);

            // Every prize except ID 5 gets weight 0, so a weighted pick must return 5; twenty
            // tries check that a zero-weight prize never comes up.
            var prizes = DICT_LUCKY_DRAW.Para.Values.Select(p => new LUCKY_DRAW_DATA { ID = p.ID, WEIGHT = p.ID == 5 ? p.WEIGHT : 0 }).ToList();
            for (int i = 0; i < 20; i++) Assert.Equal(5, Formula.Instance.GetLuckyDrawReward(prizes).ID);
        }

        [Fact]
        public void BossLevels_UnlockByRequiredBossAndGreenEnergy_EnteringClearsNew()
        {
            ObjBossLevels boss = Player.Obj.BossLevels;
            Assert.Null(boss.FindBossLevelRecord(1)); // needs 2 energy

            // Two stars on level 1 unlock level 2 and give the 2 energy that boss 1 needs, so boss
            // 1 appears marked new.
            Player.LevelPassed(1, 200, 2);
            Assert.Equal(LevelState.UNLOCK, Player.Obj.Levels.FindLevelRecord(2).LevelState);
            Assert.True(boss.FindBossLevelRecord(1).IsNewLevel);
            // Entering the boss level clears its new mark and records it as the selected boss
            // level.
            Player.EnterBossLevel(1);
            Assert.False(boss.FindBossLevelRecord(1).IsNewLevel);
            Assert.Equal(1, boss.SelectBossLevel);

            Player.BossLevelPassed(1, 150);
            Player.LevelPassed(2, 300, 3);
            Player.LevelPassed(1, 100, 1); // best stars and score stay
            // 5 = 2 from level 1 + 3 from level 2. The one-star replay of level 1 does not lower
            // its total.
            Assert.Equal(5, Player.Obj.Levels.GetAllGreenEnergy());
            Assert.Null(boss.FindBossLevelRecord(2)); // needs boss 1 and 6 energy

            // One more star brings energy to 6, and boss 1 is already passed, so boss 2 unlocks
            // and is marked new.
            Player.LevelPassed(3, 100, 1);
            ObjBossLevelRecord second = boss.FindBossLevelRecord(2);
            Assert.Equal((LevelState.UNLOCK, true), (second.LevelState, second.IsNewLevel));
            ObjLevelRecord one = Player.Obj.Levels.FindLevelRecord(1);
            Assert.Equal((LevelState.COMPLETE, 2, 200), (one.LevelState, one.BestStars, one.BestScore));
        }

        [Fact] // job 21
        public void Progress_SavedAndLoadedOnTheNextStart()
        {
            // IncludeFields makes the serializer write public fields as well as properties, so the
            // JSON comparison covers both.
            var json = new JsonSerializerOptions { IncludeFields = true };
            // SaveDir is empty here, so loading yields a new player whose only level record is
            // level 1.
            GameSaver.Instance.Load(); // no save yet: a new player
            Assert.Equal(new[] { 1 }, Player.Obj.Levels.Levels.Select(l => l.ID));

            Player.LevelPassed(1, 120, 2);
            Player.EnterLevel(2);
            Player.EnterBossLevel(1);
            Player.Obj.UpdateItem(1100001, -1);
            Player.Obj.LuckyDraw.UpdateLuckyDraw();
            Player.Obj.UpdateNewbieGuide(1200001);
            Player.Obj.HandBook.AddGarbage(1000001);
            Player.SpendHeart(1); // saves
            // Snapshot taken before the reset; after reloading it must match string for string.
            string saved = JsonSerializer.Serialize(Player.Obj, json);
            // The file exists only because SpendHeart wrote it into the folder that the fixture
            // set through GAME_SAVE_DIR.
            Assert.True(File.Exists(Path.Combine(SaveDir, "player.json")));

            // The next start, as LoaderManager.Awake: tables, then the save.
            GamePlayer.Reset(); GameSaver.Reset();
            // Tables come before the save, the same order the fixture uses.
            GameTables.LoadAll();
            GameSaver.Instance.Load();
            ObjPlayer obj = Player.Obj;
            Assert.Equal(saved, JsonSerializer.Serialize(obj, json));
            // SelectLevel is 2 from EnterLevel(2); best stars are 2; hearts are 10 - 1 = 9; the
            // item count is the count after the -1 update; draws are 3 - 1 = 2.
            Assert.Equal((2, 2, 9, 2, 2), (obj.Levels.SelectLevel, obj.Levels.FindLevelRecord(1).BestStars, obj.Heart.Hearts, obj.FindItem(1100001).Count, obj.LuckyDraw.LuckyDrawCount));
            Assert.False(obj.IsNeedShowNewbieGuide(1200001));
            Assert.Contains(1000001, obj.HandBook.Garbages);
        }
    }
}
