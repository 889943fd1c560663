using System;
using UnityEngine;

/// <summary>
/// 方法可以添加ButtonListener
/// 添加此特性的脚本会被收集 生成代码文件
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class AddListenerEventAttribute : Attribute
{
}

/// <summary>
/// A ScriptableObject, so isAuto is stored in an asset and kept between editor sessions.
/// </summary>
public class AutoGenerateListenerConfig : ScriptableObject
{
    /// <summary>
    /// 是否启用自动化脚本生成
    /// </summary>
    public bool isAuto;
}
