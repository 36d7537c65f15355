/*
 * Holds a private method that destroys the GameObject it is attached to.
 */
using UnityEngine;

public class RemoveAnimation : MonoBehaviour
{
    private void DestroySelf()
    {
        Destroy(this.gameObject);
    }
}
