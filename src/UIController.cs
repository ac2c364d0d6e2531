using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    // Tool tabs in PlayerShoot.Projectiles order: Linear, Bouncy, Sticky.
    public Image[] uiToolTabs;
}
