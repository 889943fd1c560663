/*
 * Serializable data record holding a name, default position and rotation, and a flag.
 */
using System;

[Serializable]
public class EnvIdleEntity
{
    public string deviceEntityName;
    public UnityEngine.Vector3 defaultPosition;
    /// <summary>
    /// Rotation is held as a Vector3, not a Quaternion.
    /// </summary>
    public UnityEngine.Vector3 defaultRotation;
    public bool entitySec;
}
