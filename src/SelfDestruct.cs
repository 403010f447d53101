/*
 * Removes its own GameObject from the scene when SelfDestroy is invoked.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour
{
    public void SelfDestroy()
    {
        Destroy(gameObject);
    }
}
