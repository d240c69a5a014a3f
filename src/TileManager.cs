using System;
using UnityEngine;


/// <summary>
/// 타일의 정보를 가져와 컴포넌트에 부착
/// </summary>
[Serializable]
public class TileManager : MonoBehaviour
{
    /// <summary>
    /// 하단 레이어 Material / 0번인 base만 사용중
    /// </summary>
    public Material[] BottomMaterial;
    /// <summary>
    /// 하단 레이어 Material(Tag 쪽) / 0번인 base만 사용중
    /// </summary>
    public Material[] BottomTagMaterial;
    /// <summary>
    /// 중간 레이어 Material / 현재 [1]이 문고리 있는거, [2]가 문
    /// </summary>
    public Material[] MiddleMaterial;

    /// <summary>
    /// Upper Material / [0]=천장 base
    /// </summary>
    public Material[] UpperMaterial;

    /// <summary>
    /// UpperLimit Material / [0]=밖에 타일 base, [1]=문으로 지나갈 수 있는 위치
    /// </summary>
    public Material[] UpperLimitMaterial;

    /// <summary>
    /// 하단레이어 Prefab
    /// </summary>
    public GameObject Bottom;
    /// <summary>
    /// 하단레이어 Loading Tag Prefab
    /// </summary>
    public GameObject BottomTag;
    /// <summary>
    /// 중간 loading bar Prefab
    /// </summary>
    public GameObject Middle;
    /// <summary>
    /// 상단레이어 Prefab
    /// </summary>
    public GameObject Upper;
    /// <summary>
    /// 상단레이어 LimitTile Prefab
    /// </summary>
    public GameObject UpperLimit;
    /// <summary>
    /// EventObj 로딩해줄 오브젝트 / 0번과 1번은 각각 문이 닫혀있을 때와 열려있을 때의 모습, 2번은 이벤트 연출용 텍스트
    /// </summary>
    public GameObject EventObj;

    private string tilePlaceName = string.Empty;

    /// <summary>
    /// Runs on Awake, so placement is fixed before Start.
    /// </summary>
    private void Awake()
    {
        //타일 맵의 이름이 null임을 체크
        if (string.IsNullOrEmpty(tilePlaceName))
        {
            // Takes the name from the great-grandparent, so the tile needs at least three
            // ancestors or this throws.
            Transform tm = transform.parent.parent.parent;
            tilePlaceName = tm.gameObject.name;
        }
        #region bottom tag object setting
        // Only Z is replaced: x and y keep their prefab values, and Z becomes -150 to push the tag
        // behind the other layers.
        BottomTag.transform.localPosition = new Vector3(
            BottomTag.transform.localPosition.x
            , BottomTag.transform.localPosition.y
            , SettingManager.EtcObjectInstance().bottomTagPositionZ);
        #endregion
    }
}
