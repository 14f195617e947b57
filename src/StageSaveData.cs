using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stage progress, kept as JSON in SaveManager's game data with one entry per stage file
/// (stageIndex 0-based).
/// </summary>
public static class StageSaveData
{
    /// <summary>
    /// Reads the saved list; missing entries are added for stages not saved yet: the first stage
    /// Open, the others Lock. Nothing is written here.
    /// </summary>
    public static StageSaveDatas LoadGameData()
    {
        StageSaveDatas stageSaveDatas;
        string json = SaveManager.Instance.Game.JsonStageData;
        if (string.IsNullOrEmpty(json))
        {
            stageSaveDatas.StageSaveObjects = new List<StageSaveObject>();
        }
        else
        {
            stageSaveDatas = JsonUtility.FromJson<StageSaveDatas>(json);
        }
        for (int i = stageSaveDatas.StageSaveObjects.Count; i < SaveManager.Instance.stageFileNames.Count; i++)
        {
            stageSaveDatas.StageSaveObjects.Add(NewStageSaveObject(i, i == 0 ? StageStateType.Open : StageStateType.Lock));
        }
        return stageSaveDatas;
    }

    /// <summary>
    /// Every stage Open, for debug mode; the saved progress is left as it is.
    /// </summary>
    public static StageSaveDatas LoadOpenAllStageSaveDatas()
    {
        StageSaveDatas stageSaveDatas;
        stageSaveDatas.StageSaveObjects = new List<StageSaveObject>();
        for (int i = 0; i < SaveManager.Instance.stageFileNames.Count; i++)
        {
            stageSaveDatas.StageSaveObjects.Add(NewStageSaveObject(i, StageStateType.Open));
        }
        return stageSaveDatas;
    }

    /// <summary>
    /// stageIndex is the 1-based stage just cleared, which is the 0-based entry of the next stage;
    /// past the last stage nothing changes. The list is saved either way.
    /// </summary>
    public static void SaveGameData(int stageIndex, StageStateType state)
    {
        StageSaveDatas stageSaveDatas = LoadGameData();
        if (stageIndex < stageSaveDatas.StageSaveObjects.Count)
        {
            stageSaveDatas.StageSaveObjects[stageIndex] = NewStageSaveObject(stageIndex, state);
        }
        SaveManager.Instance.Game.JsonStageData = JsonUtility.ToJson(stageSaveDatas);
        SaveManager.Instance.SaveGame();
    }

    private static StageSaveObject NewStageSaveObject(int stageIndex, StageStateType state)
    {
        StageSaveObject stageSaveObject;
        stageSaveObject.stageIndex = stageIndex;
        stageSaveObject.stageStateType = state;
        return stageSaveObject;
    }
}
