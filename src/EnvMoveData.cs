/*
 * Holds a model's placement as serializable floats. The scale fields start at 10000, which is
 * scale one in the stated unit, and the step factor starts at 100.
 */
using System;

/// <summary>
/// 模型摆放数据：位置、角度、缩放，单位为 1/10000；factor 为每次按下的步长
/// </summary>
[Serializable]
public class EnvMoveData
{
    public float posx;
    public float posy;
    public float posz;
    public float rotx;
    public float roty;
    public float rotz;
    public float scalex = 10000;
    public float scaley = 10000;
    public float scalez = 10000;
    public float factor = 100;
}
