using UnityEngine;

/// <summary>
/// Shows the in-game debug button only in debug mode, which Home's debug switch sets.
/// </summary>
public class DebugManager : MonoBehaviour
{
    public GameObject _debugButton;

    public void Init()
    {
        _debugButton.SetActive(SaveManager.Instance.m_DebugMod);
    }
}
