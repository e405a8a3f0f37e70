/*
 * Holds a kind tag with an optional object or string payload, plus a level that starts at 1. The
 * typed Set overloads store a payload and switch the kind. Set(ShapeCurve) changes only the tag
 * and leaves any stored payload in place.
 */
using System;

internal sealed class TypedValue
{
    public TypedValue() { }

    internal TypedValue Clone()
    {
        // MemberwiseClone leaves the object node shared with the source, so it is replaced with
        // its own clone; the string can stay shared because strings are immutable.
        var result = (TypedValue)MemberwiseClone();

        if (objectValue != null)
            result.objectValue = objectValue.Clone();

        return result;
    }

    public bool HasKind() { return kind != ShapeCurve.None; }
    public bool IsObject() { return kind == ShapeCurve.Object; }
    public bool IsString() { return kind == ShapeCurve.String; }
    public bool IsOther() { return HasKind() && !IsObject() && !IsString(); }

    public ShapeCurve GetKind() { return kind; }
    public void Set(ShapeCurve value) { kind = value; }
    public ObjectNode GetObject() { return objectValue; }

    public void Set(ObjectNode value)
    {
        // A null node is ignored, so both the payload and the kind stay unchanged.
        if (value == null)
            return;

        objectValue = value;
        kind = ShapeCurve.Object;
    }

    public string GetString() { return stringValue; }

    public void Set(string value)
    {
        if (!StringHelper.HasValue(value))
            return;

        stringValue = value;
        kind = ShapeCurve.String;
    }

    public int GetLevel() { return level; }
    public void Set(int value) { level = value; }

    private ShapeCurve kind;
    private ObjectNode objectValue;
    private string stringValue;
    private int level = 1;
}
