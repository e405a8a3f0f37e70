/*
 * Holds one set of math formatting values behind getter and setter pairs. Every field is a value
 * type or a string, so Clone's memberwise copy gives an independent object. HasNonDefaultSettings
 * compares every field with its initial value, so a new field or a changed initializer must be
 * added there as well; otherwise the options would be reported as default.
 */
using System;
using ZenbeMex.Math;

internal sealed class MathFormatOptions
{
    private HyphenationKind _scriptType;

    private MathAlignment _fractionType;

    private ScriptLayoutKind _limitLocation;

    private int _leftMargin;

    private int _rowSpacing;

    private int _columnSpacing;

    private int _columnGap;

    private int _leftSpacing;

    private int _rightSpacing;

    private bool _isHidden;

    private bool _isStretched;

    /// <summary>
    /// These initial values (CenterGroup, true, empty, UnderOver, 1440) are repeated literally in
    /// HasNonDefaultSettings, so change both places together.
    /// </summary>
    private OfficeMathJustification _officeMathJustification = OfficeMathJustification.CenterGroup;

    private bool _showPlaceholder = true;

    private string _argumentSeparator = string.Empty;

    private ScriptLayoutKind _limitType = ScriptLayoutKind.UnderOver;

    private int _maxWidth = 1440;

    public MathFormatOptions()
    {
    }

    internal MathFormatOptions Clone()
    {
        // MemberwiseClone copies all fields and no field refers to a mutable object, so later
        // setter calls on either copy do not affect the other.
        return (MathFormatOptions)MemberwiseClone();
    }

    internal bool HasNonDefaultSettings()
    {
        // Returns true as soon as any field differs from its value after construction. For
        // example, a fresh instance after SetMaxWidth(1000) returns true, and setting the width
        // back to 1440 makes it return false again.
        return _scriptType != default(HyphenationKind) || _fractionType != default(MathAlignment) || _officeMathJustification != OfficeMathJustification.CenterGroup || !_showPlaceholder || _limitLocation != default(ScriptLayoutKind) || _leftMargin != 0 || _rowSpacing != 0 || _columnSpacing != 0 || _columnGap != 0 || _argumentSeparator != string.Empty || _limitType != ScriptLayoutKind.UnderOver || _leftSpacing != 0 || _rightSpacing != 0 || _isHidden || _maxWidth != 1440 || _isStretched;
    }

    internal HyphenationKind GetScriptType()
    {
        return _scriptType;
    }

    internal void SetScriptType(HyphenationKind value)
    {
        _scriptType = value;
    }

    internal MathAlignment GetFractionType()
    {
        return _fractionType;
    }

    internal void SetFractionType(MathAlignment value)
    {
        _fractionType = value;
    }

    internal OfficeMathJustification GetJustification()
    {
        return _officeMathJustification;
    }

    internal void SetJustification(OfficeMathJustification value)
    {
        _officeMathJustification = value;
    }

    internal bool GetShowPlaceholder()
    {
        return _showPlaceholder;
    }

    internal void SetShowPlaceholder(bool value)
    {
        _showPlaceholder = value;
    }

    internal int GetLeftMargin()
    {
        return _leftMargin;
    }

    internal void SetLeftMargin(int value)
    {
        _leftMargin = value;
    }

    internal int GetRowSpacing()
    {
        return _rowSpacing;
    }

    internal void SetRowSpacing(int value)
    {
        _rowSpacing = value;
    }

    internal ScriptLayoutKind GetLimitLocation()
    {
        return _limitLocation;
    }

    internal void SetLimitLocation(ScriptLayoutKind value)
    {
        // Undefined is rejected with ArgumentException, and the stored value is left unchanged.
        if (value == ScriptLayoutKind.Undefined)
            throw new ArgumentException(StringTable2.Lookup(-2076676863));

        _limitLocation = value;
    }

    internal int GetColumnSpacing()
    {
        return _columnSpacing;
    }

    internal void SetColumnSpacing(int value)
    {
        _columnSpacing = value;
    }

    internal int GetColumnGap()
    {
        return _columnGap;
    }

    internal void SetColumnGap(int value)
    {
        _columnGap = value;
    }

    internal string GetArgumentSeparator()
    {
        return _argumentSeparator;
    }

    internal void SetArgumentSeparator(string value)
    {
        // Values that StringHelper.IsValid rejects are ignored without error, keeping the previous
        // separator.
        if (StringHelper.IsValid(value))
            _argumentSeparator = value;
    }

    internal ScriptLayoutKind GetLimitType()
    {
        return _limitType;
    }

    internal void SetLimitType(ScriptLayoutKind value)
    {
        // Same rule and message as SetLimitLocation: Undefined throws before the field changes.
        if (value == ScriptLayoutKind.Undefined)
            throw new ArgumentException(StringTable2.Lookup(-2076676863));

        _limitType = value;
    }

    internal int GetLeftSpacing()
    {
        return _leftSpacing;
    }

    internal void SetLeftSpacing(int value)
    {
        _leftSpacing = value;
    }

    internal int GetRightSpacing()
    {
        return _rightSpacing;
    }

    internal void SetRightSpacing(int value)
    {
        _rightSpacing = value;
    }

    internal bool GetIsHidden()
    {
        return _isHidden;
    }

    internal void SetIsHidden(bool value)
    {
        _isHidden = value;
    }

    internal int GetMaxWidth()
    {
        return _maxWidth;
    }

    internal void SetMaxWidth(int value)
    {
        // Stored without a range check; any int, negatives included, is kept and compared with
        // 1440 by HasNonDefaultSettings.
        _maxWidth = value;
    }

    internal bool GetIsStretched()
    {
        return _isStretched;
    }

    internal void SetIsStretched(bool value)
    {
        _isStretched = value;
    }
}
