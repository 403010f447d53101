using UnityEngine;

/// <summary>
/// Holds no behaviour; the Animator is driven by triggers set from ZabikuchController.
/// </summary>
public class ZabikuchAnimationController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
