/*
 * Slides the strip right by a stored step each frame while running, and wraps it back two widths
 * once it passes its own width.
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
            transform.Translate(m_speed);
            if (transform.localPosition.x > m_width)
            {
                // For example, with a width of 200 and x at 203, x becomes -197.
                transform.localPosition -= new Vector3(m_width * 2, 0, 0);
            }
        }
    }

    public void SetSpeed(float speed)
    {
        // The step uses this frame's delta time once and is reused unchanged every frame.
        m_speed = Vector2.right * speed * Time.deltaTime;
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
