/*
 * MonoBehaviour holding two inspector-editable strings: a path to a prefab and a path inside an
 * asset bundle.
 */
using UnityEngine;

public class HotFixAssetPathConfig : MonoBehaviour
{
    /// <summary>
    /// 实体的路径
    /// </summary>
    public string prefabPath;

    /// <summary>
    /// 资源包内路径
    /// </summary>
    public string assetBundlePath;

    private string _hotFixPrefabsPath;
}

[System.Serializable]
public class HotFixAssetPrefabsConfig
{
}
