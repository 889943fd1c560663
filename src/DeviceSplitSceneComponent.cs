using System;
using System.Collections.Generic;
using DltFramework;
using UnityEngine;

/// <summary>
/// 器械拆分中的设备信息
/// </summary>
[Serializable]
public class DeviceSplitEntity
{
    public string deviceEntityName;
    public string deviceToolTipEntityName;
    public List<string> highEntityNameList = new List<string>();
    public Vector3 defaultPosition;
    public Vector3 defaultRotation;
}

/// <summary>
/// 器械拆分：DeviceSplitInit puts every part back at its default local position and rotation.
/// </summary>
public class DeviceSplitSceneComponent : SceneComponent
{
    public List<DeviceSplitEntity> deviceEntityNameList = new List<DeviceSplitEntity>();

    public override void StartComponent()
    {
    }

    public override void EndComponent()
    {
    }

    [AddListenerEvent]
    public void DeviceSplitInit()
    {
        foreach (DeviceSplitEntity entity in deviceEntityNameList)
        {
            Transform device = GetEntity<Transform>(entity.deviceEntityName);
            device.localPosition = entity.defaultPosition;
            device.localEulerAngles = entity.defaultRotation;
        }
    }
}

/// <summary>
/// 器械拆分界面：nothing gives it controls yet.
/// </summary>
[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class DeviceSplit : BaseWindow
{
    public override void Init()
    {
    }

    protected override void InitView()
    {
    }

    protected override void InitListener()
    {
    }
}

/// <summary>
/// 提示框初始化：the scene's parts in order.
/// </summary>
public class ToolTipInitComponent : MonoBehaviour
{
    public List<GameObject> deviceEntityObj = new List<GameObject>();
}
