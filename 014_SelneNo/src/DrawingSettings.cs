/*
 * Holds seven optional drawing values. Each one is exposed through the inherited entries list as
 * an ActionBinding that pairs a getter and a setter with the value's type and two names, so
 * generic code can read and write them by name. The typed getters and setters only store and
 * return fields, with no validation. Null means the value is not set.
 */
using System;
using System.Collections.Generic;

internal sealed class DrawingSettings : PropertyContainer
{
    private System.Nullable<int> firstCount;
    private System.Nullable<int> secondCount;
    private System.Collections.Generic.List<double> dashArray;
    private System.Nullable<double> startOffset;
    private System.Nullable<double> endOffset;
    private PropertyRegistry strokeOptions;
    private ParameterSet clipTarget;

    public DrawingSettings()
    {
        // Bindings are appended in this order: first count, second count, dash array, start
        // offset, end offset, stroke options, clip target.
        entries.Add(new ActionBinding(delegate()
        {
            return GetFirstCount();
        }, delegate(object value)
        {
            // The setter unboxes the object. Null gives an unset value, and a boxed value of
            // another type makes the cast throw InvalidCastException.
            SetFirstCount((int?)value);
        }, typeof(int?), new string[]{
            StringTable.GetString(1522727392),
            StringTable.GetString(1522932355)
        }));
        entries.Add(new ActionBinding(delegate()
        {
            return GetSecondCount();
        }, delegate(object value)
        {
            SetSecondCount((int?)value);
        }, typeof(int?), new string[]{
            StringTable.GetString(1522738886),
            string.Empty
        }));
        entries.Add(new ActionBinding(delegate()
        {
            return GetDashArray();
        }, delegate(object value)
        {
            // The list is cast, not copied, so the binding stores the caller's list reference.
            SetDashArray((List<double>)value);
        }, typeof(List<double>), new string[]{
            StringTable.GetString(1522738876),
            StringTable.GetString(1522738390)
        }));
        entries.Add(new ActionBinding(delegate()
        {
            return GetStartOffset();
        }, delegate(object value)
        {
            SetStartOffset((double?)value);
        }, typeof(double?), new string[]{
            StringTable.GetString(1522738837),
            string.Empty
        }));
        entries.Add(new ActionBinding(delegate()
        {
            return GetEndOffset();
        }, delegate(object value)
        {
            SetEndOffset((double?)value);
        }, typeof(double?), new string[]{
            StringTable.GetString(1522738821),
            string.Empty
        }));
        entries.Add(new ActionBinding(delegate()
        {
            return GetStrokeOptions();
        }, delegate(object value)
        {
            // A value that is not a PropertyRegistry makes the cast throw; null is stored as null.
            SetStrokeOptions((PropertyRegistry)value);
        }, typeof(PropertyRegistry), new string[]{
            StringTable.GetString(1522737526),
            string.Empty
        }));
        entries.Add(new ActionBinding(delegate()
        {
            return GetClipTarget();
        }, delegate(object value)
        {
            SetClipTarget((ParameterSet)value);
        }, typeof(ParameterSet), new string[]{
            StringTable.GetString(1522737493),
            StringTable.GetString(1522737498)
        }));
    }

    public int? GetFirstCount()
    {
        return firstCount;
    }

    public void SetFirstCount(int? value)
    {
        firstCount = value;
    }

    public int? GetSecondCount()
    {
        return secondCount;
    }

    public void SetSecondCount(int? value)
    {
        secondCount = value;
    }

    public List<double> GetDashArray()
    {
        return dashArray;
    }

    public void SetDashArray(List<double> value)
    {
        // Stores the reference itself, so later changes to the list by its owner show through
        // GetDashArray.
        dashArray = value;
    }

    public double? GetStartOffset()
    {
        return startOffset;
    }

    public void SetStartOffset(double? value)
    {
        startOffset = value;
    }

    public double? GetEndOffset()
    {
        return endOffset;
    }

    public void SetEndOffset(double? value)
    {
        endOffset = value;
    }

    public PropertyRegistry GetStrokeOptions()
    {
        return strokeOptions;
    }

    public void SetStrokeOptions(PropertyRegistry value)
    {
        strokeOptions = value;
    }

    public ParameterSet GetClipTarget()
    {
        return clipTarget;
    }

    public void SetClipTarget(ParameterSet value)
    {
        clipTarget = value;
    }
}
