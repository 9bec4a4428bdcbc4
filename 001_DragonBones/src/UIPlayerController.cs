/*
 * Calls Jump every frame while the control view's UpPlayer flag stays set.
 */
using UnityEngine;


public class UIPlayerController : MonoBehaviour
{


    void Start()
    {

    }

    void Update()
    {

        if (UIControlView.Instance.UpPlayer)
        {
            InitGame.Instance.Jump();
        }

    }
}
