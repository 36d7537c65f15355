/*
 * Tracks one editable grid cell whose number, shown in its text, runs from -1 to 3 and sets its
 * state: above zero it holds something and is white, zero is empty and yellow, and -1 is a block
 * and red. Editbtn sends left clicks to ButtonLeftClick to raise the number and right clicks to
 * ButtonRightClick to lower it. Init, SetVisibel and SetBlock jump straight to the empty, 1 and
 * block states.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditCell : MonoBehaviour
{
    public bool m_isHadThing;
    public int m_index;
    public int m_LifeNum=0;
    public Editbtn m_btn;
    public Text m_tx;
    public bool m_isBlock = false;
    public UICell m_uiCell;

    void Start()
    {
       
        m_tx.text = m_LifeNum+"";
    }

    public void ButtonLeftClick()
    {
        // Only -1 to 2 may rise, so the number tops out at 3; at 3 a left click changes nothing,
        // not even the colour.
        if(m_LifeNum>=-1&& m_LifeNum<=2)
        {
            m_LifeNum++;
            m_tx.text = m_LifeNum + "";
            if(m_LifeNum>0)
            {
                m_isHadThing = true;
                m_isBlock = false;
            }
            else if (m_LifeNum == 0)
            {
                m_isHadThing = false;
                m_isBlock = false;
            }
            else if(m_LifeNum<0)
            {
                m_isHadThing = false;
                m_isBlock = true;
            }
            // Colour follows the new state; for example a left click on -1 gives 0, which is
            // neither block nor positive, so the button turns yellow.
            Image im = m_btn.GetComponent<Image>();
            if (m_isBlock)
            {
                im.color = Color.red;
                return;
            }
            else if(m_LifeNum>0)
            {
                im.color = Color.white;
                return;
            }
            else
            {
                im.color = Color.yellow;
                return;
            }
        }
    }
    public void ButtonRightClick()
    {
        // Only 0 to 3 may fall, so -1 is the floor and a right click on -1 leaves the number as it
        // is.
        if (m_LifeNum >=0 && m_LifeNum <= 3)
        {
            m_LifeNum--;
            m_tx.text = m_LifeNum + "";
            if (m_LifeNum > 0)
            {
                m_isHadThing = true;
                m_isBlock = false;
            }
            else if (m_LifeNum == 0)
            {
                m_isHadThing = false;
                m_isBlock = false;
            }
            else if (m_LifeNum < 0)
            {
                m_isHadThing = false;
                m_isBlock = true;
            }
        }
        // Unlike the left click, this recolouring runs even when the number did not change,
        // repainting from the current state.
        Image im = m_btn.GetComponent<Image>();
        if (m_isBlock)
        {
            im.color = Color.red;
            return;
        }
        else if (m_LifeNum > 0)
        {
            im.color = Color.white;
            return;
        }
        else
        {
            im.color = Color.yellow;
            return;
        }
    }
    public void Init()
    {
        m_isHadThing = false;
        m_LifeNum = 0;
        m_tx.text = m_LifeNum + "";
        m_isBlock = false;       
        m_btn.GetComponent<Image>().color = Color.yellow;
    }
    public void SetVisibel()
    {
        m_isHadThing = true;
        m_LifeNum = 1;
        m_tx.text = m_LifeNum + "";
        m_isBlock = false;
        m_btn.GetComponent<Image>().color = Color.white;
    }
    public void SetBlock()
    {
        m_isHadThing = false;
        m_LifeNum = -1;
        m_tx.text =m_LifeNum+"";
        m_isBlock = true;
        m_btn.GetComponent<Image>().color = Color.red;
    }
}
