/*
 * Displays one grid cell of garbage: its icon, a background coloured by garbage type, indicators
 * for cells with 2 or 3 lives, a timed mask, and click and selection effects. The map reveal runs
 * as a chain: Show plays the appear animation, and its completion calls PlayNextCells, which shows
 * the right and bottom neighbours in turn. Moves and splits clone this cell outside the grid,
 * tween the clone onto the target cell, then show the target and destroy the clone. Game events
 * set m_canClick and m_isTrashMoveStart, which gate clicks and the mask countdown in Update.
 * m_cell must be assigned through CELL before Update or Show runs, since both read it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 垃圾
/// </summary>
public class UICell:MonoBehaviour
{
    #region 引用

    /// <summary>
    /// 用于生成生命值为2的碰撞特效
    /// </summary>
    [SerializeField]
    private DaldanexImage m_life2Image;

    /// <summary>
    /// Shown, with its Animation played, by GenerateIcon when the cell has 3 lives; hidden when it
    /// has 1 or 2.
    /// </summary>
    [SerializeField]
    private DaldanexImage m_life3Image;

    /// <summary>
    /// 格子分裂时的音效
    /// </summary>
    [SerializeField]
    private AudioClip m_splitClip;

    /// <summary>
    /// Sprite put on the icon's Image when the cell is a block, replacing the garbage icon.
    /// </summary>
    [SerializeField]
    private Sprite m_block;

    /// <summary>
    /// 移动时间
    /// </summary>
    [SerializeField]
    [Header("移动模式时间")]
    private float m_moveModeTime = 0.3f;

    /// <summary>
    /// 分裂模式时间
    /// </summary>
    [SerializeField]
    [Header("分裂模式时间")]
    private float m_splitModeTime = 0.3f;

    /// <summary>
    /// Easing for the clone's tween in MoveToOtherCellPos, which lasts m_moveModeTime seconds.
    /// </summary>
    [SerializeField]
    [Header("移动模式移动的曲线")]
    private AnimationCurve m_moveCurve;

    /// <summary>
    /// Easing for the clone's tween in SplitToOtherCells, which lasts m_splitModeTime seconds.
    /// </summary>
    [SerializeField]
    [Header("分裂模式移动的曲线")]
    private AnimationCurve m_spritCurve;

    /// <summary>
    /// Easing for the UIFlyIcon tween that MoveToGarbagebin starts, lasting m_moveToGarbageTime
    /// seconds.
    /// </summary>
    [SerializeField]
    [Header("垃圾飞向垃圾桶移动的曲线")]
    private AnimationCurve m_moveToGarbagecurve;

    /// <summary>
    /// 垃圾飞向垃圾桶的时间
    /// </summary>
    [SerializeField]
    [Header("垃圾飞向垃圾桶的时间")]
    private float m_moveToGarbageTime = 0.3f;

    /// <summary>
    /// 格子按钮
    /// </summary>
    [SerializeField]
    private DaldanexButton m_cellBtn;

    /// <summary>
    /// 格子图标
    /// </summary>
    [SerializeField]
    private DaldanexImage m_icon;

    /// <summary>
    /// 格子背景图标
    /// </summary>
    [SerializeField]
    private DaldanexImage m_background;

    /// <summary>
    /// 遮罩
    /// </summary>
    public DaldanexImage m_cellMask;

    /// <summary>
    /// 垃圾预制体
    /// </summary>
    [SerializeField]
    private UIFlyIcon m_garbageIconPrefab;

    /// <summary>
    /// 选中的效果
    /// </summary>
    [SerializeField]
    private GameObject m_selectEffect;

    /// <summary>
    /// 动画脚本
    /// </summary>
    [SerializeField]
    private CellAnimation m_selfAnimationScript;

    /// <summary>
    /// 消除时爆炸的特效
    /// </summary>
    [SerializeField]
    private ParticleSystem m_eliminateEffect;

    /// <summary>
    /// 炸弹爆炸时的特效
    /// </summary>
    [SerializeField]
    private ParticleSystem m_bombEffect;

    /// <summary>
    /// 炸弹爆炸的动画
    /// </summary>
    [SerializeField]
    private Animation m_bombAniPrefab;

    /// <summary>
    /// 碰撞引发的特效
    /// </summary>
    [SerializeField]
    private Animator m_lifeTwoBoomAnit;

    /// <summary>
    /// 碰撞引发的特效
    /// </summary>
    [SerializeField]
    private ParticleSystem m_lifeThreeBoomEffect;

    /// <summary>
    /// 遮罩特效
    /// </summary>
    [SerializeField]
    private DaldanexAnimation m_maskAnit;

    /// <summary>
    /// 格子分裂时的提示
    /// </summary>
    [SerializeField]
    private UIHints m_hintsPrefab;

    /// <summary>
    /// 可以显示垃圾的时候的遮罩音效
    /// </summary>
    [SerializeField]
    private AudioClip m_MaskClip;

    #endregion 引用

    /// <summary>
    /// The five background sprites picked by SetBackgroundColor: yellow for ORGANIC, blue for
    /// RECOVERABLE, green for RESIDUAL, red for HAZARDOUS, and default when the type colour is off.
    /// </summary>
    [SerializeField]
    private Sprite m_blueSprite;

    [SerializeField]
    private Sprite m_redSprite;

    [SerializeField]
    private Sprite m_yellowSprite;

    [SerializeField]
    private Sprite m_greenSprite;

    [SerializeField]
    private Sprite m_defaultSprite;

    private float m_fadeValue = 0.5f;
    /// <summary>
    /// Seconds FadeMask takes to bring the mask back to full opacity after its quick dip.
    /// </summary>
    private float m_fadeTime = 1.5f;
    /// <summary>
    /// 遮罩隐藏的时间
    /// </summary>
    public float m_hideMaskTime;
    /// <summary>
    /// Seconds counted by Update while the mask shows and the countdown runs. CreateMask resets it,
    /// so the mask hides m_hideMaskTime unpaused seconds after creation. For example, with
    /// m_hideMaskTime 5, a pause at 3 seconds leaves 2 more seconds to count after Game_Start.
    /// </summary>
    private float m_time;

    /// <summary>
    /// Neighbours linked by UIMapGrid.FindNextCell; PlayNextCells shows them once this cell's
    /// appear animation ends. They are not serialized, so clones made by Instantiate start with
    /// both null.
    /// </summary>
    private UICell m_rightCell = null;
    private UICell m_bottomCell = null;
    /// <summary>
    /// False until Game_Start; Game_Paused and Game_Lost clear it again, blocking OnClick.
    /// </summary>
    private bool m_canClick = false;
    /// <summary>
    /// Gates the mask countdown in Update. It starts true, is set again by Game_Start, and is
    /// cleared by Game_Paused and Time_Up.
    /// </summary>
    private bool m_isTrashMoveStart = true;

    /// <summary>
    /// Current mask fade tween. It is killed before a new one starts, so two fades never drive the
    /// alpha at once.
    /// </summary>
    private Tweener m_maskTween;
    /// <summary>
    /// Hint instance made lazily by ShowHints; Hide destroys it and clears this reference.
    /// </summary>
    private UIHints m_uiHints = null;

    /// <summary>
    /// 格子数据
    /// </summary>
    private Cell m_cell;

    /// <summary>
    /// 得到格子数据
    /// </summary>
    public Cell CELL { get { return m_cell; }set { m_cell = value; } }

    /// <summary>
    /// Rewinds the cell animation before the first Show and subscribes to game events. Every
    /// listener added here is detached in OnDestroy.
    /// </summary>
    private void Awake()
    {
        m_selfAnimationScript.Rewind(false);
        GameSystem.EventMgr.AddListener(EEventType.Game_Start, OnBattleStart);
        GameSystem.EventMgr.AddListener(EEventType.Game_Paused, OnBattlePause);
        GameSystem.EventMgr.AddListener(EEventType.Game_Lost, OnBattleLose);
        GameSystem.EventMgr.AddListener(EEventType.Time_Up, OnTimesUp);
    }

    #region embedded

    /// <summary>
    /// Time_Up stops the mask countdown but leaves m_canClick unchanged.
    /// </summary>
    private bool OnTimesUp(IEvent evt)
    {
        m_isTrashMoveStart = false;
        return false;
    }

    #endregion embedded

    /// <summary>
    /// Starts with the mask animation hidden and connects the button to OnClick.
    /// </summary>
    private void Start()
    {
        m_maskAnit.Hide();
        m_cellBtn.m_button.onClick.AddListener(OnClick);
    }

    private void Update()
    {
        // 这里需要将格子显示的时间与Ui显示的时间一致起来
        if (m_cell.m_isShowMask && m_isTrashMoveStart)
        {
            m_time += Time.deltaTime;
            // When the count reaches m_hideMaskTime, the hide animation starts and the count
            // restarts. m_isShowMask is cleared only when that animation finishes.
            if (m_time >= m_hideMaskTime)
            {
                HideMask();
                m_time = 0;
            }
        }
    }

    private void OnDestroy()
    {
        GameSystem.EventMgr.DetachListener(EEventType.Game_Start, OnBattleStart);
        GameSystem.EventMgr.DetachListener(EEventType.Game_Paused, OnBattlePause);
        GameSystem.EventMgr.DetachListener(EEventType.Game_Lost, OnBattleLose);
        GameSystem.EventMgr.DetachListener(EEventType.Time_Up, OnTimesUp);
    }

    /// <summary>
    /// Rebuilds the icon from m_cell and clears the split flag. The icon is shown for visible or
    /// block cells, while the background and button are shown only for visible ones. The appear
    /// animation runs only when it hasn't played and needPlayAnimation is true. Its completion
    /// continues the reveal through PlayNextCells, so clones pass false to avoid it.
    /// </summary>
    public void Show(bool needPlayAnimation = true)
    {
        GenerateIcon();

        m_cell.m_isSplit = false;
        m_icon.gameObject.SetActive(m_cell.IsVisible || m_cell.IsBlock);
        m_background.gameObject.SetActive(m_cell.IsVisible);
        m_cellBtn.gameObject.SetActive(m_cell.IsVisible);
        m_selfAnimationScript.gameObject.SetActive(true);

        // 播放创建垃圾的动画
        if (!m_selfAnimationScript.IsPlayed && needPlayAnimation)
        {
            m_selfAnimationScript.ShowAppearAnim(PlayNextCells);
        }
    }

    /// <summary>
    /// 隐藏格子相关的内容
    /// </summary>
    public void Hide()
    {
        m_life2Image.gameObject.SetActive(false);
        m_life3Image.gameObject.SetActive(false);
        m_icon.gameObject.SetActive(false);
        m_background.gameObject.SetActive(false);
        m_cellBtn.gameObject.SetActive(false);
        m_cellMask.gameObject.SetActive(false);

        // Destroying the instance makes a later ShowHints build a fresh one.
        if (m_uiHints != null)
        {
            Destroy(m_uiHints.gameObject);
        }
        m_uiHints = null;
    }

    /// <summary>
    /// Ignored before Game_Start, after a pause or loss, and for invisible cells. Otherwise it
    /// lights the selection effect, dips the mask and raises Select_A_Cell with the Cell data.
    /// UIHints hides on that event. OnError, OnRemoved and OnExplosion turn the selection effect
    /// off again.
    /// </summary>
    private void OnClick()
    {
        if (!m_canClick || !m_cell.IsVisible)
        {
            return;
        }

        m_selectEffect.SetActive(true);
        m_selfAnimationScript.PlayClickAni();

        FadeMask();
        GameSystem.EventMgr.TriggerEvent(new GameEvent((int)EEventType.Select_A_Cell, m_cell));
    }

    /// <summary>
    /// Enables clicking and the mask countdown.
    /// </summary>
    private bool OnBattleStart(IEvent evt)
    {
        m_canClick = true;
        m_isTrashMoveStart = true;
        return false;
    }

    /// <summary>
    /// Pausing freezes both clicks and the mask countdown.
    /// </summary>
    private bool OnBattlePause(IEvent evt)
    {
        m_canClick = false;
        m_isTrashMoveStart = false;
        return false;
    }

    /// <summary>
    /// A loss blocks clicks but leaves the mask countdown running.
    /// </summary>
    private bool OnBattleLose(IEvent evt)
    {
        m_canClick = false;
        return false;
    }

    /// <summary>
    /// Show(true) replays the appear animation only if it hasn't played yet.
    /// </summary>
    public void Rebirth()
    {
        Show(true);
    }

    /// <summary>
    /// Plays a burst only when m_isSplit is set. The burst depends on the current LifeNum: 1 plays
    /// the Fx_blister animator, 2 spawns a copy of the three-life particles, and any other value
    /// plays none. Show then redraws the cell and clears m_isSplit.
    /// </summary>
    private void Split()
    {
        if (m_cell.m_isSplit)
        {
            if (m_cell.m_cellData.LifeNum == 1)
            {
                UnitySingleton<AudioManager>.Instance.PlaySoundEffect(m_splitClip.name);
                m_lifeTwoBoomAnit.gameObject.SetActive(true);
                m_lifeTwoBoomAnit.Play("Fx_blister");
            }
            else if (m_cell.m_cellData.LifeNum == 2)
            {
                UnitySingleton<AudioManager>.Instance.PlaySoundEffect(m_splitClip.name);
                m_lifeThreeBoomEffect.gameObject.SetActive(true);
                // The copy is parented with worldPositionStays false, so it sits at this cell's
                // local origin.
                var effect = Instantiate(m_lifeThreeBoomEffect);
                effect.transform.SetParent(transform, false);
                effect.Play();
            }
        }
        Show();
    }

    /// <summary>
    /// Blocks are never touched. Visible cells play the hide animation and then reappear with their
    /// current data, while invisible cells have their content hidden.
    /// </summary>
    public void Resort()
    {
        if (m_cell.IsBlock)
        {
            // 格子中存在障碍物时，直接返回
            return;
        }

        if (m_cell.IsVisible)
        {
            // The direct ShowAppearAnim call has no callback, so on its own it does not continue
            // the reveal to neighbours.
            m_selfAnimationScript.PlayHideAnim(() => { Show(true); m_selfAnimationScript.ShowAppearAnim(); });
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// A null neighbour is ignored, so an earlier link stays in place.
    /// </summary>
    public void SetRightCell(UICell rightCell)
    {
        if (rightCell != null)
        {
            m_rightCell = rightCell;
        }
    }

    public void SetBottomCell(UICell bottomCell)
    {
        if (bottomCell != null)
        {
            m_bottomCell = bottomCell;
        }
    }

    /// <summary>
    /// Clears the selection and plays the error animation instead of selecting.
    /// </summary>
    public void OnError()
    {
        m_selectEffect.SetActive(false);
        m_selfAnimationScript.PlayErrorAni();
    }

    /// <summary>
    /// The bomb animation and particles are instantiated as children of this cell. Hide deactivates
    /// only the cell's own parts, so these children keep playing.
    /// </summary>
    public void OnExplosion()
    {
        OnDeselect();
        var anim = Instantiate(m_bombAniPrefab);
        anim.transform.SetParent(transform, false);
        anim.Play();
        var bombEffect = Instantiate(m_bombEffect);
        bombEffect.transform.SetParent(transform, false);
        bombEffect.Play();

        Hide();
    }

    /// <summary>
    /// The removal effect depends on LifeNum: 1 plays the eliminate particles, 2 the Fx_blister
    /// animator, and 3 a copy of the three-life particles. The cell's parts are hidden afterwards.
    /// </summary>
    public void OnRemoved()
    {
        OnDeselect();
        if (m_cell.m_cellData.LifeNum == 1)
        {
            var effect = Instantiate(m_eliminateEffect);
            effect.transform.SetParent(transform, false);
            effect.Play();
        }
        else if (m_cell.m_cellData.LifeNum == 2)
        {
            m_lifeTwoBoomAnit.gameObject.SetActive(true);
            m_lifeTwoBoomAnit.Play("Fx_blister");
        }
        else if (m_cell.m_cellData.LifeNum == 3)
        {
            m_lifeThreeBoomEffect.gameObject.SetActive(true);
            var effect = Instantiate(m_lifeThreeBoomEffect);
            effect.transform.SetParent(transform, false);
            effect.Play();
        }
        Hide();
    }

    /// <summary>
    /// The hint is created under the cell's grandparent, outside the grid layout that places the
    /// cells, and moved to the cell's world position. It is reused until Hide destroys it.
    /// </summary>
    public void ShowHints()
    {
        if (m_uiHints == null)
        {
            m_uiHints = Instantiate(m_hintsPrefab, transform.parent.parent);
            m_uiHints.transform.position = transform.position;
        }
        m_uiHints.Show();
    }

    /// <summary>
    /// Spawns a UIFlyIcon on the given canvas, with this icon's size and position and this cell's
    /// garbage data, and tweens it to pos. Completed hooks the icon's own arrival handling to that
    /// tween. The cell itself is not changed here.
    /// </summary>
    public void MoveToGarbagebin(RectTransform pos, Transform canvas)
    {
        var icon = Instantiate(m_garbageIconPrefab, canvas);
        icon.FillGarbageData(m_cell.GarbageData);
        icon.GetComponent<RectTransform>().sizeDelta = m_icon.GetComponent<RectTransform>().sizeDelta;

        icon.transform.localScale = Vector3.one;
        icon.transform.position = m_icon.transform.position;

        var tweener = icon.transform.DOMove(pos.position, m_moveToGarbageTime).SetEase(m_moveToGarbagecurve);
        icon.Completed(ref tweener);
    }

    /// <summary>
    /// Animates a copy of this cell onto toCell, which is shown only when the tween ends.
    /// toCell.Show reads toCell's own Cell, so the destination displays whatever data it holds at
    /// that moment. onMoveDone runs after the clone is destroyed.
    /// </summary>
    public void MoveToOtherCellPos(UICell toCell, System.Action onMoveDone = null)
    {
        // The clone is placed under the grandparent so the grid layout doesn't override the tween.
        // Its fresh Cell keeps the source data apart from the copy.
        var moveCell = Instantiate(this, transform.parent.parent, false);
        moveCell.CELL = new Cell();
        moveCell.CELL.CopyFromCell(m_cell);
        moveCell.GetComponent<RectTransform>().sizeDelta = GetComponent<RectTransform>().sizeDelta;

        moveCell.transform.localScale = Vector3.one;
        moveCell.transform.position = transform.position;
        moveCell.CELL.FillGarbageData(m_cell.GarbageData);
        moveCell.CELL.m_isShowTypeBG = m_cell.m_isShowTypeBG;
        moveCell.CELL.SetVisible();
        // Passing false stops the clone, whose neighbour links are null, from reaching
        // PlayNextCells and raising Map_Shown.
        moveCell.Show(false);
        moveCell.transform.DOMove(toCell.transform.position, m_moveModeTime).SetEase(m_moveCurve).OnComplete(() =>
        {
            CellMoveEnd(toCell, moveCell);
            if (onMoveDone != null) onMoveDone();
        });
    }

    /// <summary>
    /// Works like MoveToOtherCellPos but uses the split duration and curve, and first runs the
    /// split burst on this cell.
    /// </summary>
    public void SplitToOtherCells(UICell toCell, System.Action onMoveDone = null)
    {
        // Split runs before cloning, so the clone copies data with the split flag already cleared
        // by Show.
        Split();
        var targetCell = Instantiate(this, transform.parent.parent, false);
        targetCell.gameObject.name = "Split Cell";
        targetCell.CELL = new Cell();
        targetCell.CELL.CopyFromCell(m_cell);
        // The flying piece always carries one life, whatever the source cell held.
        targetCell.CELL.m_cellData.LifeNum = 1;
        targetCell.GetComponent<RectTransform>().sizeDelta = GetComponent<RectTransform>().sizeDelta;

        targetCell.transform.localScale = Vector3.one;
        targetCell.transform.position = transform.position;
        targetCell.m_cell.FillGarbageData(m_cell.GarbageData);
        targetCell.CELL.SetVisible();
        targetCell.Show(false);
        targetCell.transform.DOMove(toCell.transform.position, m_splitModeTime).SetEase(m_spritCurve).OnComplete(() =>
        {
            CellMoveEnd(toCell, targetCell);
            if (onMoveDone != null) onMoveDone();
        });
    }

    /// <summary>
    /// Continues the reveal chain. A cell reached both from its left and from above is shown twice,
    /// and its appear animation plays only if it hasn't played yet. A cell with no right or bottom
    /// neighbour, which in a full grid is the bottom-right one, raises Map_Shown. UIGameStart
    /// listens for that event to begin the ready sequence.
    /// </summary>
    private void PlayNextCells()
    {
        if (m_rightCell == null && m_bottomCell == null)
        {
            GameSystem.EventMgr.TriggerEvent(new GameEvent(EEventType.Map_Shown));
        }
        else
        {
            if (m_rightCell != null)
            {
                m_rightCell.Show();
            }
            if (m_bottomCell != null)
            {
                m_bottomCell.Show();
            }
        }
    }

    /// <summary>
    /// A type outside the four cases leaves the current sprite unchanged.
    /// </summary>
    private void SetBackgroundColor(GarbageType garbageType, bool isShowTypeColor)
    {
        if (!isShowTypeColor)
        {
            m_background.m_image.sprite = m_defaultSprite;
            return;
        }

        switch (garbageType)
        {
            case GarbageType.ORGANIC:
                m_background.m_image.sprite = m_yellowSprite;
                break;

            case GarbageType.RECOVERABLE:
                m_background.m_image.sprite = m_blueSprite;
                break;

            case GarbageType.RESIDUAL:
                m_background.m_image.sprite = m_greenSprite;
                break;

            case GarbageType.HAZARDOUS:
                m_background.m_image.sprite = m_redSprite;
                break;
        }
    }

    /// <summary>
    /// 显示背景颜色
    /// </summary>
    public void ShowBgColor()
    {
        // Forces the type colour regardless of m_isShowTypeBG. Each call queues another
        // HideBgColor, because Invoke doesn't cancel earlier ones and finds the method by its name
        // string.
        SetBackgroundColor((GarbageType)m_cell.GarbageData.TYPE, true);
        // The colour shows for COLOR_HINT_TIME seconds; HideBgColor then keeps it only if the cell
        // is set to show it permanently.
        Invoke("HideBgColor", LinkGameConst.COLOR_HINT_TIME);
    }

    /// <summary>
    /// 隐藏背景颜色
    /// </summary>
    public void HideBgColor()
    {
        // Falls back to the default sprite only for cells that don't show their type colour
        // permanently.
        if (!m_cell.m_isShowTypeBG)
        {
            SetBackgroundColor((GarbageType)m_cell.GarbageData.TYPE, false);
        }
    }

    /// <summary>
    /// The icon becomes the block sprite for blocks. The life indicators are set for LifeNum 1 to
    /// 3; other values leave them as they were. With null GarbageData, the icon object is renamed
    /// "None" and its sprite and background stay unchanged.
    /// </summary>
    private void GenerateIcon()
    {
        if (m_cell.IsBlock)
        {
            // 如果为障碍物需要更改按钮的图片
            m_icon.GetComponent<Image>().sprite = m_block;
        }
        // ① 如果为生命值为3的垃圾需要显示生命值图片并播放光晕动画
        if (m_cell.m_cellData.LifeNum == 3)
        {
            m_life3Image.gameObject.SetActive(true);
            m_life2Image.gameObject.SetActive(false);
            m_life3Image.GetComponent<Animation>().Play();
        }
        // ② 如果为生命值为2的垃圾需要显示生命值图片并播放光晕动画
        else if (m_cell.m_cellData.LifeNum == 2)
        {
            m_life3Image.gameObject.SetActive(false);
            m_life2Image.gameObject.SetActive(true);
            m_life2Image.GetComponent<Animation>().Play();
        }
        // ③ 如果为生命值为1的垃圾需要默认不播放
        else if (m_cell.m_cellData.LifeNum == 1)
        {
            m_life3Image.gameObject.SetActive(false);
            m_life2Image.gameObject.SetActive(false);
        }

        if (m_cell.GarbageData != null)
        {
            // The icon object is named after its icon key.
            m_icon.gameObject.name = m_cell.GarbageData.ICON;

            m_icon.CreateSprite(m_cell.GarbageData.ATLAS, m_cell.GarbageData.ICON);
            SetBackgroundColor((GarbageType)m_cell.GarbageData.TYPE, m_cell.m_isShowTypeBG);
        }
        else
        {
            m_icon.gameObject.name = "None";
        }
    }

    /// <summary>
    /// A null toCell is skipped, but the clone is always destroyed.
    /// </summary>
    private void CellMoveEnd(UICell toCell, UICell moveCellObject)
    {
        Debugger.Log("[dev] 格子移动已经结束");
        if (toCell != null)
        {
            toCell.Show();
        }
        // 把移动用的格子对象释放掉
        Destroy(moveCellObject.gameObject);
    }

    /// <summary>
    /// 去选中的光效
    /// </summary>
    private void OnDeselect()
    {
        m_selectEffect.SetActive(false);
    }

    /// <summary>
    /// Acts only while the mask shows. Alpha drops to 0 in 0.1 seconds, then climbs back to 1 over
    /// m_fadeTime (1.5 seconds by default). A second click kills the running tween and restarts the
    /// dip from the current alpha.
    /// </summary>
    public void FadeMask()
    {
        if (m_cell.m_isShowMask)
        {
            m_maskTween?.Kill();
            m_maskTween = m_cellMask.m_image.DOFade(0, 0.1f);
            m_maskTween.onComplete = () =>
            {
                m_maskTween = m_cellMask.m_image.DOFade(1, m_fadeTime);
            };
        }
    }

    /// <summary>
    /// Resets the countdown, marks the mask as shown, plays its sound and its first clip, and
    /// re-centres the mask.
    /// </summary>
    public void CreateMask()
    {
        m_time = 0;
        m_cell.m_isShowMask = true;
        m_cellMask.gameObject.SetActive(true);
        UnitySingleton<AudioManager>.Instance.PlaySoundEffect(m_MaskClip.name);
        m_maskAnit.Show();
        m_maskAnit.Play(DaldanexAnimation.PlayMode.Forward, m_maskAnit.Clips[0]);
        m_cellMask.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Plays the second clip. Its finish callback hides the mask, clears m_isShowMask and removes
    /// itself, so later forward plays, such as CreateMask's first clip, don't hide the mask.
    /// </summary>
    public void HideMask()
    {
        // 此处避免重复播放导致遮罩隐藏的动画出不来
        if (m_maskAnit.gameObject.activeSelf)
        {
            m_maskAnit.Play(DaldanexAnimation.PlayMode.Forward, m_maskAnit.Clips[1]);
            m_maskAnit.OnForwardFinished = () =>
            {
                m_cellMask.gameObject.SetActive(false);
                m_cell.m_isShowMask = false;
                m_maskAnit.OnForwardFinished = null;
            };
        }
    }

    /// <summary>
    /// Hides the mask at once, without animation. Clearing the callback means a hide animation
    /// already playing ends without touching the mask or its flag.
    /// </summary>
    public void RandomHideMask()
    {
        m_cellMask.gameObject.SetActive(false);
        m_cell.m_isShowMask = false;
        m_maskAnit.OnForwardFinished = null;
    }
}
