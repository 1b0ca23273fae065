// Stand-in for the EasyTween asset, which can't be had here: OpenCloseObjectAnimation toggles the
// object open and closed at once, with no animation; a closed object is deactivated.
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    bool open;

    public void OpenCloseObjectAnimation()
    {
        open = !open;
        gameObject.SetActive(open);
    }
}
