/*
 * Serializable record holding a name, four Vector33 points and a weight; only Name is readonly,
 * while the points and Weight can be changed after construction.
 */
using System;

[Serializable]
public sealed class NamedSlotRecord
{
    public readonly string Name = string.Empty;
    public Vector33 Start;
    public Vector33 End;
    public Vector33 Control;
    public Vector33 SecondControl;
    public float Weight = 0.0f;

    public NamedSlotRecord(string name, Vector33 start, Vector33 end, Vector33 control, Vector33 secondControl, float weight)
    {
        Name = name;
        Start = start;
        End = end;
        Control = control;
        SecondControl = secondControl;
        Weight = weight;
    }
}
