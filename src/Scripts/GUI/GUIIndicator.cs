using UnityEngine;

// The arrow that points at a control, with the pad button to press.
public class GUIIndicator : MonoBehaviour
{
    public int Icon;
    public int XPeriaIcon = -1;

    public void SetIcon(int icon)
    {
        Icon = icon;
    }

    public void SetXPeriaIcon(int icon)
    {
        XPeriaIcon = icon;
    }
}
