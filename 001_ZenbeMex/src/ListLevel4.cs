/// <summary>
/// Holds the settings of one level. The constructor sets kind, start, level, hidden and visible;
/// start and hidden have private setters, so they cannot change after construction. Fields that are
/// not set keep their defaults: step is 1 and limit is -1. The minimum and maximum are NaN, so an
/// unset bound must be tested with double.IsNaN, because NaN never compares equal, even to itself.
/// Other integers and flags start at 0 or false, and the label, description and parent start at
/// null. SetParent links another ListLevel4 to form an upward chain.
/// </summary>
internal sealed class ListLevel4
{
    internal ListLevel4(int kind, int start, int level, bool isHidden, bool isVisible)
    {
        this.SetKind(kind);
        this.SetStart(start);
        this.SetLevel(level);
        this.SetIsHidden(isHidden);
        this.SetIsVisible(isVisible);
    }

    internal int GetKind()
    {
        return this.mKind;
    }

    internal void SetKind(int value)
    {
        this.mKind = value;
    }


    internal int GetStart()
    {
        return this.mStart;
    }

    private void SetStart(int value)
    {
        this.mStart = value;
    }


    internal int GetLevel()
    {
        return this.mLevel;
    }

    internal void SetLevel(int value)
    {
        this.mLevel = value;
    }


    internal bool GetIsHidden()
    {
        return this.mIsHidden;
    }

    private void SetIsHidden(bool value)
    {
        this.mIsHidden = value;
    }


    internal int GetLimit()
    {
        return this.mLimit;
    }

    internal void SetLimit(int value)
    {
        this.mLimit = value;
    }


    internal int GetStep()
    {
        return this.mStep;
    }

    internal void SetStep(int value)
    {
        this.mStep = value;
    }


    internal int GetSize()
    {
        return this.mSize;
    }

    internal void SetSize(int value)
    {
        this.mSize = value;
    }


    internal string GetLabel()
    {
        return this.mLabel;
    }

    internal void SetLabel(string value)
    {
        this.mLabel = value;
    }


    internal string GetDescription()
    {
        return mDescription;
    }

    internal void SetDescription(string value)
    {
        this.mDescription = value;
    }


    internal bool GetIsLocked()
    {
        return this.mIsLocked;
    }

    internal void SetIsLocked(bool value)
    {
        this.mIsLocked = value;
    }


    internal double GetMinValue()
    {
        return this.mMinValue;
    }

    internal void SetMinValue(double value)
    {
        this.mMinValue = value;
    }


    internal double GetMaxValue()
    {
        return this.mMaxValue;
    }

    internal void SetMaxValue(double value)
    {
        this.mMaxValue = value;
    }


    internal bool GetIsVisible()
    {
        return this.mIsVisible;
    }

    internal void SetIsVisible(bool value)
    {
        this.mIsVisible = value;
    }


    internal bool GetIsEnabled()
    {
        return this.mIsEnabled;
    }

    internal void SetIsEnabled(bool value)
    {
        this.mIsEnabled = value;
    }


    internal bool GetIsSelected()
    {
        return this.mIsSelected;
    }

    internal void SetIsSelected(bool value)
    {
        this.mIsSelected = value;
    }


    internal ListLevel4 GetParent()
    {
        return this.mParent;
    }

    internal void SetParent(ListLevel4 value)
    {
        this.mParent = value;
    }


    private int mKind;
    private int mStart;
    private int mLevel;
    private bool mIsHidden;
    private int mSize;
    private string mLabel;
    private string mDescription;
    private bool mIsLocked;
    private bool mIsVisible;
    private bool mIsEnabled;
    private bool mIsSelected;
    private ListLevel4 mParent;
    private int mStep = 1;
    private int mLimit = -1;
    private double mMinValue = double.NaN;
    private double mMaxValue = double.NaN;
}
