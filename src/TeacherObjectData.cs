/*
 * Serialized list of scene transforms that guide steps look up by index; indexes past the end
 * return null.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeacherObjectData : MonoBehaviour
{
    [SerializeField]
    List<Transform> m_teacherObjects = new List<Transform>();

    public Transform FindTransformWithIndex(int index)
    {
        if (m_teacherObjects.Count > index)
        {
            return m_teacherObjects[index];
        }
        return null;
    }
}
