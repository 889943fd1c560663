/*
 * Guides the user through assembling devices one at a time, keeping one entry of names, outline
 * parts, target pose and scatter spot per device. The entries come from the scene through
 * SetScatterPosition and then SetDataByEntityName, or are copied in reverse order from the split
 * component. DeviceAssemblyInit locks every device and moves it to its scatter spot.
 * SetDeviceAssembly(i) unlocks only device i, shows its target and hooks its release and focus
 * events. A release within deviceAssemblyDistance snaps the device onto its target, locks it and
 * moves to i + 1. currentDeviceAssemblyIndex and currentDeviceAssemblyEntity hold that step across
 * calls.
 */
using DltFramework;
using Microsoft.MixedReality.Toolkit.UI;
using Microsoft.MixedReality.Toolkit.UI.BoundsControl;
using Microsoft.MixedReality.Toolkit.Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PracticeModeDeviceAssemblySceneComponent : SceneComponent
{
    #region 分散组装
    /// <summary>
    /// 设备分散的位置
    /// </summary>
    public List<Vector3> scatterPositionList = new List<Vector3>();

    /// <summary>
    /// 设备名字列表
    /// </summary>
    public List<DeviceAssemblyEntity> deviceEntityNameList = new List<DeviceAssemblyEntity>();


    /// <summary>
    /// Serializable so entries can be edited in the inspector; positions and rotations are local to
    /// each transform's parent.
    /// </summary>
    [Serializable]
    public class DeviceAssemblyEntity
    {
        /// <summary>
        /// 设备实体名字
        /// </summary>
        public string deviceEntityName;

        /// <summary>
        /// 设备实体组件提示名字
        /// </summary>
        public string deviceToolTipEntityName;

        /// <summary>
        /// 高亮的器械名字
        /// </summary>
        public List<string> highEntityNameList;

        /// <summary>
        /// 设备目标地点
        /// </summary>
        public Vector3 targetPosition;

        /// <summary>
        /// 设备目标角度
        /// </summary>
        public Vector3 targetRotation;

        /// <summary>
        /// 设备目标实体
        /// </summary>
        public string targetEntity;

        /// <summary>
        /// 设备分散地点
        /// </summary>
        public Vector3 scatterPosition;
    }

    /// <summary>
    /// 当前组装的索引
    /// </summary>
    [SerializeField]
    private int currentDeviceAssemblyIndex;

    /// <summary>
    /// 当前组装的实体信息
    /// </summary>
    [SerializeField]
    private DeviceAssemblyEntity currentDeviceAssemblyEntity;

    /// <summary>
    /// 器械组装最大距离
    /// </summary>
    [SerializeField]
    private float deviceAssemblyDistance = 0.1f;

    /// <summary>
    /// 设置分散组装地址
    /// </summary>
    public void SetScatterPosition()
    {
        // Cleared first so that running this again replaces the positions instead of appending
        // after the old ones.
        scatterPositionList.Clear();

        for (int i = 0; i < deviceEntityNameList.Count; i++)
        {
            GameObject device = GetEntity<EntityItem>(deviceEntityNameList[i].deviceEntityName).gameObject;
            scatterPositionList.Add(device.transform.localPosition);
        }
    }

    /// <summary>
    /// 根据装置名字，设置相关数据
    /// </summary>
    public void SetDataByEntityName()
    {
        // Needs an active object named "ToolTipInitComponent" carrying that component; otherwise
        // tool is null and the next access throws.
        ToolTipInitComponent tool =
            GameObject.Find("ToolTipInitComponent").GetComponent<ToolTipInitComponent>();
        for (int i = 0; i < deviceEntityNameList.Count; i++)
        {
            String entityName = "";
            DeviceAssemblyEntity assemblyEntity = deviceEntityNameList[i];

            // Only empty names are filled, taken from deviceEntityObj in reverse: with 3 entries,
            // entry 0 gets deviceEntityObj[2] and entry 2 gets deviceEntityObj[0]; deviceEntityObj
            // needs at least as many items.
            if (tool.deviceEntityObj.Count != 0 && string.IsNullOrEmpty(assemblyEntity.deviceEntityName))
            {
                assemblyEntity.deviceEntityName = tool.deviceEntityObj[deviceEntityNameList.Count - i - 1].name;
            }

            entityName = assemblyEntity.deviceEntityName;
            GameObject device = GetEntity<EntityItem>(entityName).gameObject;
            // Tooltip and target names come from suffixes: device "X" uses "XToolTip" and
            // "X_Target".
            assemblyEntity.deviceToolTipEntityName = entityName + "ToolTip";
            assemblyEntity.highEntityNameList.Clear();
            // Collects every active MeshOutline under the device, itself included, as the parts to
            // highlight.
            foreach (MeshOutline meshOutline in device.GetComponentsInChildren<MeshOutline>())
            {
                assemblyEntity.highEntityNameList.Add(meshOutline.name);
            }

            assemblyEntity.targetEntity = entityName + "_Target";
            // The target position comes from the "_Target" object, but the rotation is the
            // device's current rotation, so the device should sit in its assembled pose when this
            // runs.
            assemblyEntity.targetPosition = GetEntity<EntityItem>(entityName + "_Target").transform.localPosition;
            assemblyEntity.targetRotation = device.transform.localEulerAngles;


            // Scatter positions are copied only when both lists are the same length; otherwise
            // each entry keeps its old scatterPosition.
            if (scatterPositionList.Count == deviceEntityNameList.Count)
            {
                assemblyEntity.scatterPosition = scatterPositionList[i];
            }
        }
    }

    /// <summary>
    /// 获取器械拆分中的信息
    /// </summary>
    /// <param name="deviceSplitSceneComponent"></param>
    public void GetDeviceSplitDeviceEntity(DeviceSplitSceneComponent deviceSplitSceneComponent)
    {
        // Builds the list in reverse split order: split [A, B, C] becomes [C, B, A], and C (i = 2)
        // gets scatterPositionList[0]. The scatter list needs at least as many entries as the
        // split list.
        deviceEntityNameList.Clear();

        for (int i = deviceSplitSceneComponent.deviceEntityNameList.Count - 1; i >= 0; i--)
        {
            DeviceSplitEntity entity = deviceSplitSceneComponent.deviceEntityNameList[i];
            deviceEntityNameList.Add(new DeviceAssemblyEntity()
            {
                deviceEntityName = entity.deviceEntityName,
                deviceToolTipEntityName = entity.deviceToolTipEntityName,
                highEntityNameList = entity.highEntityNameList,
                targetPosition = entity.defaultPosition,
                targetRotation = entity.defaultRotation,
                targetEntity = entity.deviceEntityName + "_Target",
                scatterPosition = scatterPositionList[deviceSplitSceneComponent.deviceEntityNameList.Count - 1 - i],
            });
        }
    }

    public override void StartComponent()
    {
    }

    /// <summary>
    /// 组装初始化，分散器械
    /// </summary>
    [AddListenerEvent]
    public async void DeviceAssemblyInit()
    {
        foreach (var assemblyEntity in deviceEntityNameList)
        {
            GameObject device = GetEntity<EntityItem>(assemblyEntity.deviceEntityName).gameObject;
            if (device == null)
            {
                Debug.LogError("未找到设备实体：" + assemblyEntity.deviceEntityName);
                continue;
            }

            // Manipulation, bounds and collider are all turned off so that no device can be
            // grabbed until SetDeviceAssembly unlocks one.
            GetEntity<ObjectManipulator>(assemblyEntity.deviceEntityName).enabled = false;
            GetEntity<BoundsControl>(assemblyEntity.deviceEntityName).enabled = false;
            GetEntity<BoxCollider>(assemblyEntity.deviceEntityName).enabled = false;
            GetEntity<EntityItem>(assemblyEntity.deviceEntityName).transform.localPosition =
                Vector3.one;
            DisplayEntity(false, assemblyEntity.targetEntity);
            // Outlines, target marker and tooltip are all hidden so the scene starts with no step
            // active.
            for (int i = 0; i < assemblyEntity.highEntityNameList.Count; i++)
            {
                GetEntity<MeshOutline>(assemblyEntity.highEntityNameList[i]).enabled = false;
            }

            DisplayEntity(false, assemblyEntity.deviceToolTipEntityName);

            device.transform.localPosition = assemblyEntity.scatterPosition;
        }

        Debug.Log("分散完毕");
    }

    /// <summary>
    /// 开始组装
    /// </summary>
    /// <param name="index"></param>
    [AddListenerEvent]
    public void SetDeviceAssembly(int index)
    {
        // This check also ends the run: with 3 devices, releasing index 2 calls
        // SetDeviceAssembly(3), which logs and returns, and the current entity stays the third
        // device.
        if (index < 0 || index >= deviceEntityNameList.Count)
        {
            Debug.LogError("组装设备序列越界");
            return;
        }

        currentDeviceAssemblyIndex = index;
        currentDeviceAssemblyEntity = deviceEntityNameList[currentDeviceAssemblyIndex];
        OnDeviceAssemblyInit();
    }

    /// <summary>
    /// 结束组装
    /// </summary>
    [AddListenerEvent]
    public void EndSetDeviceAssembly()
    {
        // A device that was placed already had its listeners removed on release; UnityEvent
        // ignores removal of a listener it doesn't hold.
        if (currentDeviceAssemblyEntity != null && !string.IsNullOrEmpty(currentDeviceAssemblyEntity.deviceEntityName))
        {
            GetEntity<Interactable>(currentDeviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
                .As<InteractableOnPressReceiver>().OnRelease.RemoveListener(DeviceAssemblyRelease);
            GetEntity<Interactable>(currentDeviceAssemblyEntity.deviceEntityName).InteractableEvents[1].Receiver
                .As<InteractableOnFocusReceiver>().OnFocusOn.RemoveListener(DeviceAssemblyEnter);
            GetEntity<Interactable>(currentDeviceAssemblyEntity.deviceEntityName).InteractableEvents[1].Receiver
                .As<InteractableOnFocusReceiver>().OnFocusOff.RemoveListener(DeviceAssemblyExit);
        }

        currentDeviceAssemblyEntity = null;

        // Hides every target marker, not only the current one.
        foreach (DeviceAssemblyEntity entity in deviceEntityNameList)
        {
            DisplayEntity(false, entity.targetEntity);
        }
    }

    /// <summary>
    /// 开始组装
    /// </summary>
    private void OnDeviceAssemblyInit()
    {
        // Unlocks only the current device; every other device stays locked from DeviceAssemblyInit
        // or an earlier release.
        GetEntity<ObjectManipulator>(currentDeviceAssemblyEntity.deviceEntityName).enabled = true;
        GetEntity<BoundsControl>(currentDeviceAssemblyEntity.deviceEntityName).enabled = true;
        GetEntity<BoxCollider>(currentDeviceAssemblyEntity.deviceEntityName).enabled = true;
        for (int i = 0; i < currentDeviceAssemblyEntity.highEntityNameList.Count; i++)
        {
            GetEntity<MeshOutline>(currentDeviceAssemblyEntity.highEntityNameList[i]).enabled = true;
        }

        DisplayEntity(true, currentDeviceAssemblyEntity.targetEntity);

        // Device Interactables use the opposite order from the window buttons: press receiver at
        // event index 0, focus receiver at index 1.
        GetEntity<Interactable>(currentDeviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
            .As<InteractableOnPressReceiver>().OnRelease.AddListener(DeviceAssemblyRelease);
        GetEntity<Interactable>(currentDeviceAssemblyEntity.deviceEntityName).InteractableEvents[1].Receiver
            .As<InteractableOnFocusReceiver>().OnFocusOn.AddListener(DeviceAssemblyEnter);
        GetEntity<Interactable>(currentDeviceAssemblyEntity.deviceEntityName).InteractableEvents[1].Receiver
            .As<InteractableOnFocusReceiver>().OnFocusOff.AddListener(DeviceAssemblyExit);
    }

    /// <summary>
    /// 器械组装释放
    /// </summary>
    private void DeviceAssemblyRelease()
    {
        // Compares local positions against deviceAssemblyDistance: with 0.1, a drop 0.05 from the
        // target snaps it, while a drop 0.15 away returns and leaves the device grabbable where it
        // lies.
        if (Vector3.Distance(GetEntity<EntityItem>(currentDeviceAssemblyEntity.deviceEntityName).transform.localPosition,
                currentDeviceAssemblyEntity.targetPosition) > deviceAssemblyDistance)
        {
            return;
        }
        // Locks the placed device and clears its highlight so it can't be moved again.
        GetEntity<ObjectManipulator>(currentDeviceAssemblyEntity.deviceEntityName).enabled = false;
        GetEntity<BoundsControl>(currentDeviceAssemblyEntity.deviceEntityName).enabled = false;
        GetEntity<BoxCollider>(currentDeviceAssemblyEntity.deviceEntityName).enabled = false;
        DisplayEntity(false, currentDeviceAssemblyEntity.targetEntity);
        for (int i = 0; i < currentDeviceAssemblyEntity.highEntityNameList.Count; i++)
        {
            GetEntity<MeshOutline>(currentDeviceAssemblyEntity.highEntityNameList[i]).enabled = false;
        }

        GetEntity<Interactable>(currentDeviceAssemblyEntity.deviceEntityName).InteractableEvents[0].Receiver
            .As<InteractableOnPressReceiver>().OnRelease.RemoveListener(DeviceAssemblyRelease);
        GetEntity<Interactable>(currentDeviceAssemblyEntity.deviceEntityName).InteractableEvents[1].Receiver
            .As<InteractableOnFocusReceiver>().OnFocusOn.RemoveListener(DeviceAssemblyEnter);
        GetEntity<Interactable>(currentDeviceAssemblyEntity.deviceEntityName).InteractableEvents[1].Receiver
            .As<InteractableOnFocusReceiver>().OnFocusOff.RemoveListener(DeviceAssemblyExit);
        // Snaps the device exactly onto the target pose and resets scale to one, undoing any
        // scaling made with BoundsControl.
        GetEntity<EntityItem>(currentDeviceAssemblyEntity.deviceEntityName).transform.localPosition =
            currentDeviceAssemblyEntity.targetPosition;
        GetEntity<EntityItem>(currentDeviceAssemblyEntity.deviceEntityName).transform.localEulerAngles =
            currentDeviceAssemblyEntity.targetRotation;
        GetEntity<EntityItem>(currentDeviceAssemblyEntity.deviceEntityName).transform.localScale = Vector3.one;

        // The focus-off listener was removed above and won't fire now, so the tooltip is hidden
        // here directly.
        DeviceAssemblyExit();
        // Moves to the next device; past the last index the guard in SetDeviceAssembly stops the
        // sequence.
        SetDeviceAssembly(currentDeviceAssemblyIndex + 1);
    }

    /// <summary>
    /// 器械组装离开
    /// </summary>
    private void DeviceAssemblyExit()
    {
        // Focus events can arrive after EndSetDeviceAssembly has cleared the current entity; this
        // return skips them.
        if (currentDeviceAssemblyEntity == null)
        {
            return;
        }

        DisplayEntity(false, currentDeviceAssemblyEntity.deviceToolTipEntityName);
    }

    /// <summary>
    /// 器械组装进入
    /// </summary>
    private void DeviceAssemblyEnter()
    {
        // Shows the current device's tooltip only while an assembly step is active.
        if (currentDeviceAssemblyEntity == null)
        {
            return;
        }

        DisplayEntity(true, currentDeviceAssemblyEntity.deviceToolTipEntityName);
    }
    #endregion

    public override void EndComponent()
    {
    }
}
