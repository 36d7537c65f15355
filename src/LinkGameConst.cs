/*
 * Holds the link game's fixed tuning values for scoring, timers, generation limits and heart
 * costs, along with the delegate types that LinkGameBase uses for its events.
 */
using System.Collections.Generic;
public class LinkGameConst
{
    //消除方塊積分（初始積分）
    public const int UNIT_REMOVE_SCORE = 10;
    /// <summary>沼泽时高额积分</summary>
    public const int TIME_BOUNCE_SCORE = 2;
    /// <summary>垃圾类型积分</summary>
    public const int TRASH_SCORE = 2;
    /// <summary>连击有效时间</summary>
    public const float COMBO_TOTAL_TIME = 3;

    public const float COMBO_NO_TYPE_TOTAL_TIME = 5;
    /// <summary>复活时间奖励</summary>
    public const float REVIVE_ADD_TIME = 20;
    /// <summary>道具时间奖励</summary>
    public const float PROP_ADD_TIME = 5;
    /// <summary>错误方块惩罚时间</summary>
    public const float ERROR_LOSE_TIME = 1;
    /// <summary>复活后CD时间</summary>
    public const float COUNT_DOWN_TIME = 10;
    /// <summary>沼泽显示时间比例（最少时间的比例）</summary>
    public const float SHOW_INK_TIME_RATIO = 0.2f;
    /// <summary>避免沼泽获得额外积分的时间</summary>
    public const int AVOID_INK_BOUNCE_TIME = 5;
    public const float PROP_CD = 5;
    public const float COLOR_HINT_TIME = 3;
    /// <summary>垃圾选取CD</summary>
    public const float TRASH_SELECT_CD = 5;
    /// <summary>垃圾匹配CD</summary>
    public const float TRASH_MATCH_CD = 3;
    /// <summary>随机生成垃圾时上限值</summary>
    public const int GARBAGE_MAX_COUNT = 2;
    /// <summary>随机生成垃圾Boss时上限值</summary>
    public const int BOSS_GARBAGE_MAX_COUNT = 1;
    /// <summary>普通关卡回合消耗心数量</summary>
    public const int NORMAL_LEVEL_SPEND_HEART = 1;
    /// <summary>Boss关卡回合消耗心数量</summary>
    public const int BOSS_LEVEL_SPEND_HEART = 2;

    /// <summary>刷新后会生成几个移动垃圾</summary>
    public const int CREATE_MOVE_TRASH_COUNT = 4;

    /// <summary>
    /// 计算连击的委托
    /// </summary>
    /// <param name="combo">连击数</param>
    /// <param name="garbageType">垃圾类型</param>
    public delegate void ComboEvent(int combo, GarbageType garbageType);

    /// <summary>画线的事件</summary>
    /// <param name="cells">线条起点到终点的格子，包括起点和终点</param>
    public delegate void DrawLineEvent(List<Cell> cells);

    /// <summary>
    /// 计算分数的委托
    /// </summary>
    /// <param name="score">当前分数</param>
    /// <param name="addScore">增加的分数</param>
    /// <param name="stars">星级</param>
    public delegate void ScoreEvent(int score, int addScore, int stars);

    /// <summary>一对格子时的事件</summary>
    /// <param name="cellA">第一个被选中的格子</param>
    /// <param name="cellB">第二个被选中的格子</param>
    public delegate void TwoCellEvent(Cell cellA, Cell cellB);

    /// <summary>
    /// Delegate type for the game-win event, which takes no arguments.
    /// </summary>
    public delegate void VoidDelegate();
}
