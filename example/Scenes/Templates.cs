// Prefab templates for what the code Instantiates: UICell (with UIFlyIcon, UIHints and its effects),
// UITrash, UILevelItem, Teacher (with its UITeacher and the sign and pointer prefabs) and the line
// image. Each call makes a fresh template (templates live until Engine.Reset).
using UnityEngine;
using UnityEngine.UI;

static class Templates
{
    /// <summary>A board cell. Its look sits under "Tile" (the CellAnimation object, hidden until the
    /// cell is shown): background, icon (renamed after the garbage icon), button, life marks, selection.</summary>
    public static UICell Cell()
    {
        var cell = B.Template<UICell>("UICell");
        var root = cell.gameObject;

        var tile = B.Go("Tile", root);
        var anim = B.Add<CellAnimation>(tile);
        anim.m_animation = B.Add<Animation>(tile);
        anim.m_appearAni = B.Clip("Cell_Appear", 0.1f);
        anim.m_clickAni = B.Clip("Cell_Click", 0.2f);
        anim.m_animation.AddClip(anim.m_appearAni, anim.m_appearAni.name);
        anim.m_animation.AddClip(anim.m_clickAni, anim.m_clickAni.name);
        anim.m_eyeahAni = B.Eyeah(tile, "Error", 0.5f, "Cell_Idle", "Cell_Shake", "Cell_Flash", "Cell_Error");
        B.Set(anim, "m_errorEffect", B.Go("ErrorEffect", anim.m_eyeahAni.gameObject, false));

        var background = B.DImage(tile, "Background");
        var icon = B.DImage(tile, "Icon");
        var button = B.DButton(tile, "Button");
        var life2 = B.DImage(tile, "Life2", false);
        B.Animation(life2.gameObject, "Life_Glow", 1f);
        var life3 = B.DImage(tile, "Life3", false);
        B.Animation(life3.gameObject, "Life_Glow", 1f);
        B.Set(cell, "m_selfAnimationScript", anim);
        B.Set(cell, "m_background", background);
        B.Set(cell, "m_icon", icon);
        B.Set(cell, "m_cellBtn", button);
        B.Set(cell, "m_life2Image", life2);
        B.Set(cell, "m_life3Image", life3);
        B.Set(cell, "m_selectEffect", B.Go("Selected", tile, false));

        // The mask (conveyor levels) with its show/hide animation.
        cell.m_cellMask = B.DImage(root, "Mask", false);
        B.Set(cell, "m_maskAnit", B.DAnim(cell.m_cellMask.gameObject, "MaskAnim", 0.5f, "Mask_Show", "Mask_Hide"));
        cell.m_hideMaskTime = 5f;

        // Split and clear effects that live on the cell, and the ones it instantiates.
        var twoBoom = B.Go("LifeTwoBoom", root, false);
        B.Add<TwoLifeBoom>(twoBoom);
        B.Set(cell, "m_lifeTwoBoomAnit", B.Add<Animator>(twoBoom));
        B.Set(cell, "m_lifeThreeBoomEffect", B.Particle(B.Go("LifeThreeBoom", root, false), 0.5f));
        B.Set(cell, "m_eliminateEffect", B.EffectTemplate("Effect_Eliminate", 0.4f));
        B.Set(cell, "m_bombEffect", B.EffectTemplate("Effect_Bomb", 0.5f));
        var bombAnim = B.EffectTemplate("Effect_BombAnim", 0.5f);
        B.Animation(bombAnim.gameObject, "Bomb", 0.5f);
        B.Set(cell, "m_bombAniPrefab", bombAnim.GetComponent<Animation>());
        B.Set(cell, "m_garbageIconPrefab", FlyIcon());
        B.Set(cell, "m_hintsPrefab", Hints());

        B.Set(cell, "m_block", B.Sprite("block"));
        B.Set(cell, "m_blueSprite", B.Sprite("bg_blue"));
        B.Set(cell, "m_redSprite", B.Sprite("bg_red"));
        B.Set(cell, "m_yellowSprite", B.Sprite("bg_yellow"));
        B.Set(cell, "m_greenSprite", B.Sprite("bg_green"));
        B.Set(cell, "m_defaultSprite", B.Sprite("bg_default"));
        B.Set(cell, "m_moveCurve", new AnimationCurve());
        B.Set(cell, "m_spritCurve", new AnimationCurve());
        B.Set(cell, "m_moveToGarbagecurve", new AnimationCurve());
        background.m_image.sprite = B.Get<Sprite>(cell, "m_defaultSprite");
        return cell;
    }

    /// <summary>The garbage icon that flies from a cleared cell to its bin.</summary>
    public static UIFlyIcon FlyIcon()
    {
        var fly = B.Template<UIFlyIcon>("UIFlyIcon");
        B.Set(fly, "m_icon", B.DImage(fly.gameObject, "Icon"));
        B.Set(fly, "m_reachTrashEffect", B.EffectTemplate("Effect_ReachTrash", 0.4f));
        return fly;
    }

    /// <summary>The hint marker placed over a linkable cell.</summary>
    public static UIHints Hints()
    {
        var hints = B.Template<UIHints>("UIHints");
        var blink = B.DAnim(hints.gameObject, "Hint", 1f, "Hint_Blink");
        B.Add<Image>(blink.gameObject).sprite = B.Sprite("hint");
        B.Set(hints, "m_hints", blink);
        return hints;
    }

    /// <summary>One segment of the matching line.</summary>
    public static DaldanexImage Line()
    {
        var line = B.Add<DaldanexImage>(Engine.Template("Line"));
        line.m_image.sprite = B.Sprite("line");
        return line;
    }

    /// <summary>A bin: its type name and icon, question mark, fly target, lighting, own and win animations.</summary>
    public static UITrash Trash(GameObject go)
    {
        var trash = B.Add<UITrash>(go);
        trash.m_flyIconTarget = (RectTransform)B.Go("Target", go).transform;
        B.Set(trash, "m_trashIcon", B.DImage(go, "Icon"));
        B.Set(trash, "m_typeName", B.DText(go, "TypeName", "?"));
        trash.m_questionMask = B.DImage(go, "QuestionMask");
        B.Set(trash, "m_questionMaskImage", B.DImage(go, "QuestionMark"));
        // Lighting lasts the lit-bin window; the own animation holds the appear, click and light clips.
        var lighting = B.DAnim(go, "Lighting", 6f, "Trash_Lighting");
        B.Add<Image>(lighting.gameObject).sprite = B.Sprite("bin_light");
        B.Set(trash, "m_lightingAnim", lighting);
        B.Set(trash, "m_selfAnim", B.DAnim(go, "SelfAnim", 0.3f, "Frame_Trash_Appear", "Frame_Click", "Frame_Trash_Light_1"));
        B.Set(trash, "m_winAnim", B.DAnim(go, "WinAnim", 1f, "Trash_Win"));
        return trash;
    }

    /// <summary>A bin on the conveyor: it comes with its type unknown ("?").</summary>
    public static UITrash MovingTrash()
    {
        var trash = Trash(Engine.Template("UITrash"));
        trash.m_questionMask.gameObject.SetActive(false);
        return trash;
    }

    /// <summary>One entry of the level list: button, lock, name, three stars, unlock animation.</summary>
    public static UILevelItem LevelItem()
    {
        var item = B.Template<UILevelItem>("UILevelItem");
        var go = item.gameObject;
        B.Set(item, "m_levelBtn", B.DButton(go, "Button"));
        B.Set(item, "m_levelName", B.DText(go, "Name", ""));
        B.Set(item, "m_lockImage", B.DImage(go, "Lock"));
        var stars = new UIGreenEnergy[3];
        for (int i = 0; i < 3; i++) stars[i] = B.Make<UIGreenEnergy>(go, "Star" + (i + 1));
        B.Set(item, "m_greenEnergys", stars);
        B.Set(item, "m_unlockAnim", B.DAnim(go, "UnlockAnim", 0.5f, "Level_Locked", "Level_Unlock"));
        // The level-kind marks, which nothing here turns on.
        B.Set(item, "m_levelMoveImage", B.DImage(go, "MoveMark", false));
        B.Set(item, "m_levelReviveImage", B.DImage(go, "ReviveMark", false));
        B.Set(item, "m_levelSplitImage", B.DImage(go, "SplitMark", false));
        return item;
    }

    /// <summary>The guide: Teacher with its UITeacher panel (message box with next button, picture
    /// box, the place where click signs and pointers go).</summary>
    public static Teacher Teacher()
    {
        var teacher = B.Template<Teacher>("Teacher");
        var ui = B.Make<UITeacher>(teacher.gameObject, "UITeacher");
        teacher.m_uiTeacher = ui;
        var go = ui.gameObject;
        ui.m_textBg = B.DImage(go, "MessageBox");
        ui.m_messageText = B.DText(ui.m_textBg.gameObject, "Message", "");
        ui.m_nextBtn = B.DButton(ui.m_textBg.gameObject, "NextButton");
        ui.m_imageBg = B.DImage(go, "PictureBox");
        ui.m_image = B.DImage(ui.m_imageBg.gameObject, "Picture");
        ui.m_parent = B.Go("Signs", go).transform;
        ui.m_canvasRect = (RectTransform)go.transform;

        var sign = Engine.Template("Sign");
        B.Add<Image>(sign).sprite = B.Sprite("guide_hand");
        B.Add<Sign>(sign);
        ui.m_clickObjPrefab = sign;
        var pointer = Engine.Template("Pointer");
        B.Add<Image>(pointer).sprite = B.Sprite("guide_arrow");
        ui.m_signObjPrefab = pointer;
        return teacher;
    }
}
