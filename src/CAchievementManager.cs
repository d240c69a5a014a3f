/*
 * Tracks which achievements are cleared. Init fills one unflagged entry per database row name,
 * keeps a parallel bool array for display, and registers this component as the shared instance.
 * AddClear marks an entry both in memory and in the out-game save, then saves; ResetViewInfo
 * copies flags into the display array after any change.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// 獲得実績管理クラス
/// </summary>
[Serializable]
public class CAchievement
{
    public string id;                   //名前
    public Google2u.AchievementListRow row;
    public bool    clear;               //クリアしているか
}

/// <summary>
/// 獲得実績管理クラス
/// </summary>
public class CAchievementManager : MonoBehaviour
{
    public List<CAchievement> Achi_List;
    public bool[] viewAchievements;

    //
    //static property
    //
    private static CAchievementManager instance_ = null;
    /// <summary>
    /// Only Init calls this, so Instance stays null until Init has run on some object.
    /// </summary>
    private static void Load(GameObject go)
    {
        instance_ = go.GetComponent<CAchievementManager>();
    }
    public static CAchievementManager Instance
    {
        get
        {
            return instance_;
        }
    }

    /// <summary>
    /// イニシャライズ
    /// </summary>
    public void Init()
    {
        Load(gameObject);

        Achi_List = new List<CAchievement>();
        var data = DBRoader.Instance.GetAchievementListDB();
        // Sized to the row count, like Achi_List, so index i refers to the same achievement in
        // both.
        viewAchievements = new bool[data.rowNames.Length];
        for (int i = 0; i < data.rowNames.Length; ++i)
        {
            CAchievement nAchi = new CAchievement();
            nAchi.id = data.rowNames[i];
            nAchi.row = data.GetRow(nAchi.id);
            nAchi.clear = false;

            viewAchievements[i] = nAchi.clear;
            Achi_List.Add(nAchi);
        }
    }

    /// <summary>
    /// 現在の実績リストを取得する
    /// </summary>
    public bool GetTempAchiveList(ref List<CAchievement> achiList)
    {
        // Because achiList is passed by ref, a null argument is replaced by a new list that the
        // caller receives.
        if (achiList == null)
        {
            achiList = new List<CAchievement>();
        }
        else
        {
            achiList.Clear();
        }

        var data = DBRoader.Instance.GetAchievementListDB();
        if (data == null)
        {
            // On a missing database the caller's list is left empty.
            return false;
        }
        for (int i = 0; i < data.rowNames.Length; ++i)
        {
            CAchievement nAchi = new CAchievement();
            nAchi.id = data.rowNames[i];
            nAchi.row = data.GetRow(nAchi.id);
            nAchi.clear = false;
            achiList.Add(nAchi);
        }
        return true;
    }

    /// <summary>
    /// 現在の実績リストを取得する
    /// </summary>
    public List<CAchievement> GetList()
    {
        return Achi_List;
    }
    /// <summary>
    /// 現在の実績リストを適応する
    /// </summary>
    public void SetList(List<CAchievement> _achi_list)
    {
        // Init resets every flag to false first. Entries past the supplied list's count keep these
        // fresh unflagged values.
        Init();
        if (_achi_list == null)
        {
            return;
        }

        for (int i=0; i< _achi_list.Count; ++i)
        {
            // Replaces by position rather than by id, so the supplied list must follow the
            // database row order.
            Achi_List[i] = _achi_list[i];
        }
        ResetViewInfo();
    }

    /// <summary>
    /// クリアしているかの確認
    /// </summary>
    public bool CheckClear(string id)
    {
        if (string.IsNullOrEmpty(id) == true)
        {
            return false;
        }

        // Ids are compared exactly. An unknown id logs an error and reads as not cleared.
        var data = Achi_List.FirstOrDefault(t => t.id.Equals(id));
        if (data == null)
        {
            Utility.LogError("Not Found Achievement :" + id);
            return false;
        }

        return data.clear;
    }

    /// <summary>
    /// クリアしたほうがいい物はクリアしたやつに
    /// </summary>
    public void AddClear(string id)
    {
        // An id missing from memory still goes on to update and save the stored data.
        var data = Achi_List.FirstOrDefault(t => t.id.Equals(id));
        if (data != null)
        {
            data.clear = true;
            ResetViewInfo();
        }

        var save = DataManager.Instance.GetLoadOutGameData();
        if (save.AchievementList == null)
        {
            Utility.LogError("OutGameData Achi List Null");
            return;
        }
        // The saved list is matched by the same id, independently of the in-memory match.
        var sdata = save.AchievementList.FirstOrDefault(t => t.id.Equals(id));
        if (sdata != null)
        {
            sdata.clear = true;
        }

        DataManager.Instance.SaveOutGameData(save);
    }

    /// <summary>
    /// ビュー情報リセット
    /// </summary>
    public void ResetViewInfo()
    {
        if (Achi_List == null)
        {
            return;
        }
        for (int i = 0; i < Achi_List.Count; ++i)
        {
            // Relies on viewAchievements being at least as long as Achi_List, which Init ensures.
            viewAchievements[i] = Achi_List[i].clear;
        }
    }
}
