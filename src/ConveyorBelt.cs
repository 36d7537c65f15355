/*
 * Slides the strip right at a stored speed, scaled by each frame's delta time, while running, and
 * wraps it back two widths once it passes its own width.
 */
using UnityEngine;

public class ConveyorBelt : MonoBehaviour
{
    private Vector3 m_speed; 
    private float m_width; 
    private bool m_isRun;
    void Start()
    {
        m_width = GetComponent<RectTransform>().rect.width;
    }

    void Update()
    {
        if (m_isRun)
        {
            transform.Translate(m_speed * Time.deltaTime);
            if (transform.localPosition.x > m_width)
            {
                // For example, with a width of 200 and x at 203, x becomes -197.
                transform.localPosition -= new Vector3(m_width * 2, 0, 0);
            }
        }
    }

    public void SetSpeed(float speed)
    {
        m_speed = Vector2.right * speed;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Play()
    {
        m_isRun = true;
    }

    public void Stop()
    {
        m_isRun = false;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
