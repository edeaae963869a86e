/*
 * Gathers the FacilityChara children, sorts them by GameObject string and gives them 1-based ids
 * in that order. At start it immediately shows the visitor of every facility whose saved level is
 * above 0. AppearChara looks a character up by id and does nothing for an unknown id.
 * UpateFacilityCharaManager must be called each frame to advance every character.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FacilityCharaManager : MonoBehaviour
{
    // 施設訪問者キャラクター

    private List<FacilityChara> charaList = new List<FacilityChara>();

    public void Initialize()
    {
        // charaListの初期化
        FacilityChara[] charas = GetComponentsInChildren<FacilityChara>();
        foreach (FacilityChara facilityChara in charas)
        {
            charaList.Add(facilityChara);
        }
        // Ids follow the sorted order, so a character's id depends on its name. FacilityIconList
        // uses the same scheme for facility ids.
        charaList.Sort(new SortComparer());

        // initialize loop
        int id = 1;
        foreach (FacilityChara chara in charaList)
        {
            chara.Initialize(id);
            id++;
        }

        // 既に建てられた施設キャラクタの初期化
        //  -> 初期化の過程の simpleLoad_Map で見える挙動は抑制されているので、初期化を抑制しているわけではない
        foreach (FacilityMasterData facilityMaster in GameModel.Instance.FacilityMaster.Data)
        {
            FacilityItem facilityItem = GameModel.Instance.Facility.GetFacilityData(facilityMaster.FacilityId);
            // Level above 0 counts as built; isFast true jumps straight to idle without the appear
            // animation.
            if (facilityItem != null && facilityItem.level > 0)
            {
                // 施設が設置されていた場合はキャラクター出現
                AppearChara(facilityMaster.FacilityId, true);
            }
        }
    }

    public void UpateFacilityCharaManager()
    {
        foreach (FacilityChara chara in charaList)
        {
            chara.UpdateChara();
        }
    }

    private FacilityChara GetChara(int id)
    {
        return charaList.Find((x) => { return x.id == id; });
    }

    public void AppearChara(int id, bool isFast)
    {
        FacilityChara chara = GetChara(id);
        if (chara != null)
        {
            chara.Appear(isFast);
        }
    }

    public class SortComparer : IComparer<FacilityChara>
    {
        public int Compare(FacilityChara x, FacilityChara y)
        {
            if (x == null || y == null)
            {
                return 0;
            }

            // Compares the GameObject strings, which hold the object names, as text rather than
            // numbers, so a name ending in 10 sorts before one ending in 2.
            return x.gameObject.ToString().CompareTo(y.gameObject.ToString());
        }
    }
}
