// The "Battle" scene: LinkGameController and everything it and its popups use. Roots, in order:
// UIBattle (level, score, stars, best score, clock, pause button), UITimeScreen, TimeController,
// ComboTimeController (plain and typed combo), UIMapGrid (the board), PathLinePainter,
// UITrashManager (the four bins), UITrashMoveManager (the conveyor), UIGameStart (ready, go),
// Props (the five prop buttons, outside UIBottom), UITrashInk, UITop, UIBottom, LinkGameController,
// Guide (where the teacher goes), TeacherObjectData, and the popups.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

static class BattleScene
{
    public static void Build()
    {
        var battle = Battle(out UITime time, out UIScore score);
        var timeScreen = B.Add<UITimeScreen>(B.Go("UITimeScreen"));
        B.Set(timeScreen, "m_countdownEffect", B.Add<DOTweenAnimation>(timeScreen.gameObject));
        B.Label(timeScreen.gameObject, "Warning", "Hurry up!");
        var timeCtrl = B.Add<TimeController>(B.Go("TimeController"));
        B.Set(timeCtrl, "m_uiTime", time);
        B.Set(timeCtrl, "m_uiTimeScreen", timeScreen);
        var combo = Combo();
        var grid = Grid();
        var line = B.Add<PathLinePainter>(B.Go("PathLinePainter"));
        B.Set(line, "m_linePrefab", Templates.Line());
        B.Set(line, "m_parent", grid.transform.Find("Lines"));
        B.Set(line, "m_destroyTime", 0.5f);
        var bins = Bins();
        var conveyor = Conveyor(grid);
        GameStart();
        var props = Props();
        var ink = B.Add<UITrashInk>(B.Go("UITrashInk"));
        var blot = B.DAnim(ink.gameObject, "Ink", 3f, "Ink_Blot");
        B.Add<Image>(blot.gameObject).sprite = B.Sprite("ink_blot");
        B.Set(ink, "m_inkAnim", blot);
        var top = B.Add<UITop>(B.Go("UITop"));
        B.Set(top, "m_topMoveAnim", B.DAnim(top.gameObject, "MoveAnim", 0.3f, "Top_Move"));
        var bottom = B.Add<UIBottom>(B.Go("UIBottom"));
        B.Set(bottom, "m_bottomMoveAnim", B.DAnim(bottom.gameObject, "MoveAnim", 0.3f, "Bottom_Move"));

        var ctrl = B.Add<LinkGameController>(B.Go("LinkGameController"));
        B.Set(ctrl, "m_uiBattle", battle);
        B.Set(ctrl, "m_uiTrashManager", bins);
        B.Set(ctrl, "m_timeCtrl", timeCtrl);
        B.Set(ctrl, "m_comboTimeCtrl", combo);
        B.Set(ctrl, "m_drawLine", line);
        B.Set(ctrl, "m_mapGrid", grid);
        ctrl.m_trashMoveManeger = conveyor;
        B.Set(ctrl, "m_teacherPrefab", Templates.Teacher());
        B.Set(ctrl, "m_teacherParent", B.Go("Guide").transform);

        // Guide targets by index: 0 the clock, 1 the Check prop's button, 2 the score.
        var targets = B.Add<TeacherObjectData>(B.Go("TeacherObjectData"));
        B.Set(targets, "m_teacherObjects", new List<Transform>
        {
            B.Get<Text>(time, "m_timeTx").transform,
            B.Get<DaldanexButton>(props["Check"], "m_button").m_button.transform,
            score.transform,
        });

        Pause();
        Revive();
        Lose();
        Win();
        HomeScene.NoneHeart();
    }

    /// <summary>UIBattle: level number, score (rolling total, "+N", progress to the target, three stars),
    /// best score, the clock with its +/- popups, and the pause button.</summary>
    static UIBattle Battle(out UITime time, out UIScore score)
    {
        var battle = B.Add<UIBattle>(B.Go("UIBattle"));
        var go = battle.gameObject;
        var level = B.Label(go, "Level", "Level");
        B.Set(battle, "m_levelObj", level);
        B.Set(battle, "m_curLevelData", B.Label(level.gameObject, "Number", ""));
        B.Set(battle, "m_pauseBtn", B.DButton(go, "PauseButton"));

        score = B.Make<UIScore>(go, "Score");
        var stars = new UIGreenEnergy[3];
        for (int i = 0; i < 3; i++) stars[i] = B.Make<UIGreenEnergy>(score.gameObject, "Star" + (i + 1));
        B.Set(score, "m_stars", stars);
        var total = B.DAnim(score.gameObject, "TotalAnim", 0.3f, "Score_Bump");
        B.Set(score, "m_totalScoreAnim", total);
        B.Set(score, "m_totalScoreTx", B.Label(total.gameObject, "Total", "0"));
        B.Set(score, "m_rollingScore", Rolling(score.gameObject, "Rolling", 0.5f, 0.05f));
        var add = B.DAnim(score.gameObject, "AddAnim", 0.6f, "Score_Pop");
        B.Set(score, "m_addScoreAnim", add);
        B.Set(score, "m_addScoreTx", B.DText(add.gameObject, "Add", ""));
        B.Set(score, "m_gameSlider", B.DSlider(score.gameObject, "Progress"));
        B.Set(score, "m_startPos", B.Go("StarLine", score.gameObject).transform);

        var best = B.Make<UIScoreHighest>(go, "BestScore");
        B.Set(best, "m_highestScore", B.Label(best.gameObject, "Value", "0"));
        B.Set(battle, "m_uiScore", score);
        B.Set(battle, "m_uiscoreHighest", best);

        time = B.Make<UITime>(go, "Clock");
        var remain = B.DAnim(time.gameObject, "RemainAnim", 0.4f, "Time_Lose", "Time_Add");
        B.Set(time, "m_RemainTimeAnim", remain);
        B.Set(time, "m_timeTx", B.Label(remain.gameObject, "Time", ""));
        var addTime = B.DAnim(time.gameObject, "AddTimeAnim", 0.8f, "Time_Up");
        B.Set(time, "m_addTimeAnim", addTime);
        B.Set(time, "m_addTimeTx", B.Label(addTime.gameObject, "Text", ""));
        var loseTime = B.DAnim(time.gameObject, "LoseTimeAnim", 0.8f, "Time_Down");
        B.Set(time, "m_loseTimeAnim", loseTime);
        B.Set(time, "m_loseTimeTx", B.Label(loseTime.gameObject, "Text", ""));
        B.Set(time, "m_clockMoveAnim", B.DAnim(time.gameObject, "AlarmAnim", 0.5f, "Clock_Shake"));
        B.Set(time, "m_flyEffect", B.Add<DOTweenAnimation>(B.Go("FlyEffect", time.gameObject)));
        return battle;
    }

    static UIRollingNumber Rolling(GameObject parent, string name, float duration, float step)
    {
        var r = B.Make<UIRollingNumber>(parent, name);
        r.m_duration = duration;
        r.m_rollingDuration = step;
        return r;
    }

    /// <summary>Both combo widgets; each one's bar, count (and type name) sit under its hidden root.</summary>
    static ComboTimeController Combo()
    {
        var ctrl = B.Add<ComboTimeController>(B.Go("ComboTimeController"));
        var typed = B.Make<UITypeCombo>(ctrl.gameObject, "TypedCombo");
        var plain = B.Make<UICombo>(ctrl.gameObject, "Combo");
        foreach (var c in new UICombo[] { typed, plain })
        {
            var root = B.Go("Bar", c.gameObject, false);
            B.Set(c, "m_comboRoot", root);
            B.Set(c, "m_comboData", B.Label(root, "Count", ""));
            B.Set(c, "m_comboTimeBarLeft", B.DSlider(root, "TimeLeft"));
            B.Set(c, "m_comboTimeBarRight", B.DSlider(root, "TimeRight"));
            B.Set(c, "m_comboDecorationAni", B.Animation(B.Go("Decoration", root), "Combo_Glow", 0.5f));
            B.Set(c, "m_dataAni", B.Animation(B.Go("CountAnim", root), "Combo_Count", 0.3f));
            B.Set(c, "m_leftEffectAni", B.Animation(B.Go("LeftEffect", root), "Combo_Left", 0.5f));
            B.Set(c, "m_rightEffectAni", B.Animation(B.Go("RightEffect", root), "Combo_Right", 0.5f));
            B.Set(c, "m_leftparticle", B.Particle(B.Go("LeftParticle", root, false), 0.5f));
            B.Set(c, "m_rightParticle", B.Particle(B.Go("RightParticle", root, false), 0.5f));
        }
        var bar = B.Get<GameObject>(typed, "m_comboRoot");
        B.Set(typed, "m_comboType", B.Label(bar, "Type", ""));
        B.Set(typed, "m_typeAni", B.Animation(B.Go("TypeAnim", bar), "Combo_Type", 0.5f));
        B.Set(typed, "m_garbageTypes", new List<GarbageTypeData>
        {
            new GarbageTypeData { garbageType = GarbageType.ORGANIC, garbageColor = new Color(0.95f, 0.8f, 0.1f) },
            new GarbageTypeData { garbageType = GarbageType.HAZARDOUS, garbageColor = new Color(0.9f, 0.2f, 0.2f) },
            new GarbageTypeData { garbageType = GarbageType.RECOVERABLE, garbageColor = new Color(0.2f, 0.4f, 0.9f) },
            new GarbageTypeData { garbageType = GarbageType.RESIDUAL, garbageColor = new Color(0.3f, 0.7f, 0.3f) },
        });
        B.Set(ctrl, "m_uiComboWithType", typed);
        B.Set(ctrl, "m_uiComboNoType", plain);
        return ctrl;
    }

    /// <summary>The board: the cell grid (cells are "Cell ROW-COL"), and where lines go.</summary>
    static UIMapGrid Grid()
    {
        var grid = B.Add<UIMapGrid>(B.Go("UIMapGrid"));
        B.Set(grid, "m_cellPrefab", Templates.Cell());
        grid.m_cellGrid = B.Make<GridLayoutGroup>(grid.gameObject, "Grid");
        B.Go("Lines", grid.gameObject);
        return grid;
    }

    /// <summary>The four fixed bins, one per garbage type, under the bin row.</summary>
    static UITrashManager Bins()
    {
        var mgr = B.Add<UITrashManager>(B.Go("UITrashManager"));
        mgr.m_trashGrid = B.Go("Bins", mgr.gameObject);
        var list = new List<UITrash>();
        var types = new[] { GarbageType.ORGANIC, GarbageType.HAZARDOUS, GarbageType.RECOVERABLE, GarbageType.RESIDUAL };
        var names = new[] { "Kitchen", "Hazardous", "Recyclable", "Residual" };
        var icons = new[] { "trash_organic", "trash_hazardous", "trash_recoverable", "trash_residual" };
        for (int i = 0; i < 4; i++)
        {
            var bin = B.Go(names[i], mgr.m_trashGrid);
            bin.transform.localPosition = new Vector3(-300 + 200 * i, -500, 0);
            var trash = Templates.Trash(bin);
            trash.GarbageType = types[i];
            B.Get<DaldanexText>(trash, "m_typeName").Text = names[i];
            B.Get<DaldanexImage>(trash, "m_trashIcon").m_image.sprite = B.Sprite(icons[i]);
            B.Get<DaldanexImage>(trash, "m_questionMaskImage").gameObject.SetActive(false);
            trash.m_questionMask.gameObject.SetActive(false);
            list.Add(trash);
        }
        B.Set(mgr, "m_trashList", list);
        return mgr;
    }

    /// <summary>The conveyor: two belts and the begin, middle and end points (x -300, 0, 300); a bin
    /// comes every 3 s.</summary>
    static UITrashMoveManager Conveyor(UIMapGrid grid)
    {
        var mgr = B.Add<UITrashMoveManager>(B.Go("UITrashMoveManager"));
        var belt = B.Go("Conveyor", mgr.gameObject, false);
        belt.transform.localPosition = new Vector3(0, -500, 0);
        mgr.m_trashMoveObj = belt;
        mgr.m_conveyorBelts = new ConveyorBelt[2];
        for (int i = 0; i < 2; i++)
        {
            var b = B.Make<ConveyorBelt>(belt, "Belt" + (i + 1));
            ((RectTransform)b.transform).sizeDelta = new Vector2(600, 80);
            b.transform.localPosition = new Vector3(-600 + 600 * i, 0, 0);
            mgr.m_conveyorBelts[i] = b;
        }
        mgr.m_beginPos = B.Go("Begin", belt).transform;
        mgr.m_midPos = B.Go("Middle", belt).transform;
        mgr.m_endPos = B.Go("End", belt).transform;
        mgr.m_beginPos.localPosition = new Vector3(-300, 0, 0);
        mgr.m_endPos.localPosition = new Vector3(300, 0, 0);
        mgr.m_mapGrid = grid;
        mgr.m_creatMoveTrashTime = 3f;
        mgr.m_trashPrefab = Templates.MovingTrash();
        B.Set(mgr, "m_moveToEndPos", new AnimationCurve());
        return mgr;
    }

    /// <summary>Ready (1 s) then Go (0.7 s), with the mask that blocks the board meanwhile.</summary>
    static void GameStart()
    {
        var start = B.Add<UIGameStart>(B.Go("UIGameStart"));
        var ready = B.DAnim(start.gameObject, "Ready", 1f, "Ready");
        B.Label(ready.gameObject, "Text", "Ready");
        var go = B.DAnim(start.gameObject, "Go", 0.7f, "Go");
        B.Label(go.gameObject, "Text", "Go!");
        B.Set(start, "m_readyAnim", ready);
        B.Set(start, "m_goAnim", go);
        B.Set(start, "m_mask", B.Add<DaldanexMask>(B.Go("Mask", start.gameObject)));
    }

    /// <summary>The five prop buttons, each with its count and its cooldown overlay.</summary>
    static Dictionary<string, UIProp> Props()
    {
        var root = B.Go("Props");
        var props = new Dictionary<string, UIProp>();
        foreach (var type in new[] { PropType.Refresh, PropType.Freeze, PropType.AddTime, PropType.Trash, PropType.Check })
        {
            var prop = B.Make<UIProp>(root, type.ToString());
            prop.Type = type;
            B.Set(prop, "m_button", B.DButton(prop.gameObject, "Button"));
            B.Set(prop, "m_countTx", B.DText(prop.gameObject, "Count", ""));
            var cd = B.Make<UIPropCD>(prop.gameObject, "Cooldown");
            B.Set(cd, "m_slider", B.DSlider(cd.gameObject, "Fill"));
            B.Set(cd, "m_text", B.DText(cd.gameObject, "Seconds", ""));
            B.Set(prop, "m_cd", cd);
            B.Set(prop, "m_anim", B.DAnim(prop.gameObject, "UseAnim", 0.3f, "Prop_Use"));
            props[type.ToString()] = prop;
        }
        return props;
    }

    static void Pause()
    {
        var pause = B.Add<UIBattlePause>(B.Go("UIBattlePause"));
        pause.m_Popup_Pause = B.Frame(pause.gameObject, "Popup");
        var f = pause.m_Popup_Pause.gameObject;
        B.Label(f, "Title", "Paused");
        pause.m_continueBtn = B.DButton(f, "ContinueButton");
        pause.m_againBtn = B.DButton(f, "AgainButton");
        pause.m_returnBtn = B.DButton(f, "ExitButton");
        pause.m_uiHeart = HomeScene.Heart(f);
        pause.m_noNeedHeart = B.Label(f, "FreeRetry", "Retry is free").gameObject;
    }

    static void Revive()
    {
        var revive = B.Add<UIBattleRevive>(B.Go("UIBattleRevive"));
        revive.m_popFrame = B.Frame(revive.gameObject, "Popup");
        var f = revive.m_popFrame.gameObject;
        B.Label(f, "Title", "Time is up");
        revive.m_reviveText = B.DText(f, "Text", "");
        revive.m_reviveBtn = B.DButton(f, "ReviveButton");
        revive.m_showLoseFramBtn = B.DButton(f, "GiveUpButton");
    }

    static void Lose()
    {
        var lose = B.Add<UIBattleLose>(B.Go("UIBattleLose"));
        lose.m_popFrame = B.Frame(lose.gameObject, "Popup");
        var f = lose.m_popFrame.gameObject;
        B.Label(f, "Title", "You lost");
        lose.m_againBtn = B.DButton(f, "AgainButton");
        lose.m_returnBtn = B.DButton(f, "ReturnButton");
        lose.m_uiHeart = HomeScene.Heart(f);
        lose.m_noNeedHeart = B.Label(f, "FreeRetry", "Retry is free").gameObject;
    }

    /// <summary>The win popup: level, score, time left, the time bonus roll, three stars, the new-best
    /// mark, the hearts, and the next-level and return buttons (each shown by its animation).</summary>
    static void Win()
    {
        var win = B.Add<UIBattleWin>(B.Go("UIBattleWin"));
        win.m_popFrame = B.Frame(win.gameObject, "Popup");
        var f = win.m_popFrame.gameObject;
        win.m_levelText = B.Label(f, "Level", "");
        win.m_scoreText = B.Label(f, "Score", "");
        win.m_remainTimeText = B.Label(f, "TimeLeft", "");
        var bounce = B.Make<UIAddTimeBounce>(f, "TimeBonus");
        B.Set(bounce, "m_timeRolling", Rolling(bounce.gameObject, "TimeRolling", 1f, 0.05f));
        B.Set(bounce, "m_totalScoreRolling", Rolling(bounce.gameObject, "ScoreRolling", 1f, 0.05f));
        B.Set(bounce, "m_timeTx", B.DText(bounce.gameObject, "Time", ""));
        B.Set(bounce, "m_totalScoreTx", B.DText(bounce.gameObject, "Total", ""));
        win.m_addTimeBounce = bounce;
        var stars = new UIBattleGreenEnergy[3];
        for (int i = 0; i < 3; i++)
        {
            var star = B.Make<UIBattleGreenEnergy>(f, "Star" + (i + 1));
            var anim = B.DAnim(star.gameObject, "Anim", 0.4f, "Star_In");
            B.Set(star, "m_anim", anim);
            B.Set(star, "m_full", B.DImage(anim.gameObject, "Full"));
            B.Set(star, "m_particle", B.Particle(B.Go("Particle", star.gameObject, false), 0.5f));
            stars[i] = star;
        }
        win.m_star1 = stars[0];
        win.m_star2 = stars[1];
        win.m_star3 = stars[2];
        win.m_history = B.DImage(f, "NewBest");
        win.m_uiHeart = HomeScene.Heart(f);
        win.m_nextLevelBtnAnim = B.DAnim(f, "NextAnim", 0.3f, "Button_In");
        win.m_nextLevelBtn = B.DButton(win.m_nextLevelBtnAnim.gameObject, "NextButton");
        win.m_returnBtnAnim = B.DAnim(f, "ReturnAnim", 0.3f, "Button_In");
        win.m_returnBtn = B.DButton(win.m_returnBtnAnim.gameObject, "ReturnButton");
    }
}
