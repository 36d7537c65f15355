/*
 * Runs the newbie guide as a chain of steps read from DICT_TEACHER. ON_ENTER_NEWBIE_GUIDE supplies
 * the first step ID and finds the scene's TeacherObjectData, and each NEXT_NEWBIE_GUIDE loads the
 * current step's NEXT ID. A step is shown through UITeacher according to its TYPE, and an ID with
 * no entry ends the guide by recording the first ID on the player, saving, and raising
 * EXIT_NEWBIE_GUIDE.
 */
using System.Collections.Generic;
using UnityEngine;

public class Teacher : MonoBehaviour
{
    public UITeacher m_uiTeacher;
    /// <summary>
    /// 教学数据
    /// </summary>
    TEACHER_DATA m_teacherData;
    TeacherObjectData m_teacherObjectData;
    int m_firstTeacherID;


    void Awake()
    {
        // Registered in Awake and detached in OnDestroy, so events reach this object only while it
        // exists.
        GameSystem.EventMgr.AddListener(GEventType.ON_ENTER_NEWBIE_GUIDE, OnEnterTeacher);
        GameSystem.EventMgr.AddListener(GEventType.NEXT_NEWBIE_GUIDE, OnNextTeacher);
    }

    private void OnDestroy()
    {
        GameSystem.EventMgr.DetachListener(GEventType.ON_ENTER_NEWBIE_GUIDE, OnEnterTeacher);
        GameSystem.EventMgr.DetachListener(GEventType.NEXT_NEWBIE_GUIDE, OnNextTeacher);
    }

    bool OnEnterTeacher(IEvent evt)
    {
        // Looked up once per guide entry; FindTargetTransforms reads it, so click and point steps
        // need one in the scene.
        m_teacherObjectData = FindObjectOfType<TeacherObjectData>();
        m_firstTeacherID = (int)evt.GetParam1();
        GetTeacherData(m_firstTeacherID);
        return false;
    }

    bool OnNextTeacher(IEvent evt)
    {
        if (m_teacherData != null)
        {
            // Before the first enter event m_teacherData is null, so next events then do nothing.
            GetTeacherData(m_teacherData.NEXT);
        }

        return false;
    }

    void GetTeacherData(int teacherID)
    {
        if (DICT_TEACHER.Para.TryGetValue(teacherID, out m_teacherData))
        {

            TeacherType teacherType = (TeacherType)m_teacherData.TYPE;
            string message = m_teacherData.DESCRIPTION;
            // A NEXT of 0 marks this as the last step, which changes the next button's text in
            // UITeacher.
            m_uiTeacher.SetLastTeacher(m_teacherData.NEXT == 0);
            switch (teacherType)
            {
                case TeacherType.Message:
                    m_uiTeacher.ShowMessageTeacher(message);
                    break;
                case TeacherType.Click:
                    List<RectTransform> needClickTransforms = FindTargetTransforms();
                    m_uiTeacher.ShowClickTeacher(message, needClickTransforms);

                    break;
                case TeacherType.Point:
                    List<RectTransform> targetTransforms = FindTargetTransforms();
                    m_uiTeacher.ShowPointerTeacher(message, targetTransforms);

                    break;
                case TeacherType.Picture:
                    m_uiTeacher.ShowMessageAndImage(message, m_teacherData);
                    break;
                default:
                    break;
            }
        }
        else
        {
            OnAllTeachersDone();
        }
    }

    void OnAllTeachersDone()
    {
        // Zeroed below, so only the first completion saves progress and raises the exit event.
        if (m_firstTeacherID != 0)
        {
            Singleton<GamePlayer>.Instance.Obj.UpdateNewbieGuide(m_firstTeacherID);
            Singleton<GameSaver>.Instance.Save();
            m_firstTeacherID = 0;
            GameSystem.EventMgr.TriggerEvent(new GameEvent(GEventType.EXIT_NEWBIE_GUIDE));
        }

    }

    /// <summary>
    /// Consumes indexList from the front, changing the caller's list.
    /// </summary>
    Transform FindTransformFromObjectList(TeacherObjectData teacherObjectData, List<int> indexList)
    {
        Transform target = teacherObjectData.FindTransformWithIndex(indexList[0]);
        indexList.RemoveAt(0);
        if (indexList.Count > 0 && transform != null)
        {
            TeacherObjectData newTeacherObjectData = target.GetComponent<TeacherObjectData>();
            if (newTeacherObjectData != null)
            {
                FindTransformFromObjectList(newTeacherObjectData, indexList);
            }

        }
        return target;
    }

    List<RectTransform> FindTargetTransforms()
    {
        List<RectTransform> rectTransforms = new List<RectTransform>();
        // An out-of-range TEACH_OBJECT index adds null, and a target that is not a RectTransform
        // also adds null through the as cast.
        for (int i = 0; i < m_teacherData.TEACH_OBJECT.Length; i++)
        {
            Transform target = m_teacherObjectData.FindTransformWithIndex(m_teacherData.TEACH_OBJECT[i]);
            rectTransforms.Add(target as RectTransform);
        }
        return rectTransforms;
    }
}
