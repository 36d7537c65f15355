/*
 * Draws a matched path as line segments between consecutive cells and removes them after a delay.
 * All segments for one call share a new parent object, which a coroutine destroys after
 * m_destroyTime seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PathLinePainter : MonoBehaviour
{
    [SerializeField]
    private DaldanexImage m_linePrefab;
    private DaldanexImage m_image;
    [SerializeField]
    private Transform m_parent;

    [SerializeField]
    private float m_destroyTime = 0.5f;


    public void DrawLinePath(List<UICell> linePathList)
    {
        GameObject lineObject = new GameObject();
        lineObject.transform.SetParent(m_parent);
        lineObject.transform.localScale = Vector3.one;
        // A path of n cells gives n-1 segments. With fewer than two cells, only the empty parent
        // is created and then destroyed.
        for (int i = 0; i < linePathList.Count - 1; i++)
        {
            m_image = Instantiate<DaldanexImage>(m_linePrefab, lineObject.transform);
            m_image.name = i.ToString();
            RectTransform rectTransform = m_image.m_image.GetComponent<RectTransform>();
            m_image.m_image.transform.position = linePathList[i].transform.position;//设置节点位置到两个端点位置
            Vector3 direction = linePathList[i + 1].transform.position - linePathList[i].transform.position;
            direction.z = 0;
            // Each segment sits at its start cell and is turned so its up axis points at the next
            // cell, with z ignored. Its height is the distance between the two cells and its width
            // is fixed at 60.
            m_image.m_image.transform.rotation = Quaternion.FromToRotation(Vector3.up, direction);//设置偏移角度
            float length = Vector3.Distance(linePathList[i + 1].transform.localPosition, linePathList[i].transform.localPosition);//两点的间的距离
            rectTransform.sizeDelta = new Vector2(60, length);//设置节点长度

        }
        StartCoroutine(DestroyLine(lineObject));
    }

    IEnumerator DestroyLine(GameObject lineObject)
    {
        yield return new WaitForSeconds(m_destroyTime);
        Destroy(lineObject);
    }
}
