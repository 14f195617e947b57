/*
 * Tracks custom toggles in the order they are added, so a toggle can be selected and read back by
 * its position in the group.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CustomToggleGroup : ToggleGroup
{
    private List<CustomToggle> _toggles = new List<CustomToggle>();

    public void Select(int index)
    {
        // Throws if index is outside the range of toggles added so far.
        _toggles[index].isOn = true;
    }

    public void Add(CustomToggle toggle)
    {
        _toggles.Add(toggle);

        toggle.group = this;
        toggle.transform.SetParent(this.transform);
        toggle.transform.localScale = Vector3.one;
    }

    public int GetActiveIndex()
    {
        // Returns -1 when no toggle is on; if several are on, the last one wins.
        int activeIndex = -1;
        for (int i = 0; i < _toggles.Count; ++i)
        {
            if (_toggles[i].isOn)
            {
                activeIndex = i;
            }
        }

        return activeIndex;
    }
}
