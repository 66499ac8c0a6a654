/*
 * Serializable record of a panel's type and path. panelType is not serialized; after
 * deserialization it is rebuilt from panelTypeString.
 */
using System;
using UnityEngine;

/// <summary>
/// UIPanel的信息类
/// </summary>
[Serializable]
public class UIPanelInfo : ISerializationCallbackReceiver
{
    [NonSerialized]
    public UIPanelType panelType;
    public string panelTypeString;

    public string path;

    public UIPanelInfo()
    {

    }

    /// <summary>
    /// 反序列化
    /// </summary>
    public void OnAfterDeserialize()
    {
        // Enum.Parse is case-sensitive here and throws if the string names no UIPanelType member.
        panelType = (UIPanelType)Enum.Parse(typeof(UIPanelType), panelTypeString);
    }

    /// <summary>
    /// 序列化
    /// </summary>
    public void OnBeforeSerialize()
    {
        
    }

}
