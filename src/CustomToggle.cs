/*
 * A UI toggle that also holds a Text reference for its caption.
 */
using UnityEngine.UI;

public class CustomToggle : Toggle
{
    public Text _label;
}
