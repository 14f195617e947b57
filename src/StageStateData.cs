/*
 * Save records that pair a stage index with its state, gathered in a list.
 */
using System.Collections.Generic;
using UnityEngine;

public struct StageSaveDatas
{
    public List<StageSaveObject> StageSaveObjects;
}

[System.Serializable]
public struct StageSaveObject
{
    public int stageIndex;
    public StageStateType stageStateType;
}
