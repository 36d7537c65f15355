/*
 * Extends the base combo display with the garbage type behind the combo. UpdateCombo passes the
 * count to the base class, then sets a fixed label and a colour for the type. It plays the type
 * animation only when the combo count is exactly 1, so a new streak starts with an animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITypeCombo : UICombo
{
    /// <summary>
    /// Colour source per garbage type; the first entry whose type matches is used.
    /// </summary>
    [SerializeField]
    protected List<GarbageTypeData> m_garbageTypes;
    [SerializeField]
    private Text m_comboType;
    [SerializeField]
    private Animation m_typeAni;

    public void UpdateCombo(int combo, GarbageType garbageType)
    {
        this.UpdateCombo(combo);
        this.ShowComboGarbageType(garbageType);
        if(combo == 1)
        {
            this.ShowGarbageTypeAni();
        }
    }

    private void ShowGarbageTypeAni()
    {
        this.m_typeAni.Play();
    }

    private void ShowComboGarbageType(GarbageType type)
    {
        // Types other than these four leave the previous label text unchanged.
        switch (type)
        {
            case GarbageType.HAZARDOUS:
                this.m_comboType.text = "有害垃圾";
                break;
            case GarbageType.RECOVERABLE:
                this.m_comboType.text = "可回收垃圾";
                break;
            case GarbageType.ORGANIC:
                this.m_comboType.text = "湿垃圾";
                break;
            case GarbageType.RESIDUAL:
                this.m_comboType.text = "干垃圾";
                break;
        }
        foreach (var typeData in this.m_garbageTypes)
        {
            if(typeData.garbageType == type)
            {
                Color color = typeData.garbageColor;
                // The configured colour's alpha is replaced with 1, so the combo number and the
                // label are always drawn opaque.
                color.a = 1.0f;
                // m_comboData comes from the base class and takes the same colour as the type
                // label.
                this.m_comboData.color = color;
                this.m_comboType.color = color;
                break;
            }
        }
    }
}
