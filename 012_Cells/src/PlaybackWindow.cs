/*
 * Holds a start–end window that is either a pair of dates or a pair of numbers, chosen by Mode,
 * along with a scale, start and end indices and two flags. GetStartValue and GetEndValue return
 * the numeric fields when Mode is DatePart.None, and otherwise convert the stored times through
 * DateConverter3.bbyy, so callers always get doubles.
 */
using System;

internal sealed class PlaybackWindow
{
    internal bool IsPrimary;
    internal bool IsValid;
    internal DatePart Mode;
    internal System.DateTime StartTime;
    internal System.DateTime EndTime;
    internal double StartNumber;
    internal double EndNumber;
    internal double Scale;
    internal int StartIndex;
    internal int EndIndex;

    internal bool IsModeSet()
    {
        return CellLinker.njy(this.Mode);
    }

    /// <summary>
    /// Copies all ten fields; they are all value types, so the two windows share nothing
    /// afterwards.
    /// </summary>
    internal void CopyFrom(PlaybackWindow other)
    {
        this.IsPrimary = other.IsPrimary;
        this.IsValid = other.IsValid;
        this.Mode = other.Mode;
        this.StartTime = other.StartTime;
        this.EndTime = other.EndTime;
        this.StartNumber = other.StartNumber;
        this.EndNumber = other.EndNumber;
        this.Scale = other.Scale;
        this.StartIndex = other.StartIndex;
        this.EndIndex = other.EndIndex;
    }

    /// <summary>
    /// A new window is primary and valid, has a scale of 1 and has both indices at -1.
    /// </summary>
    internal PlaybackWindow()
    {
        this.StartIndex = -1;
        this.EndIndex = -1;
        this.Scale = 1.0;
        this.IsPrimary = true;
        this.IsValid = true;
    }

    public bool GetPrimary()
    {
        return this.IsPrimary;
    }

    public bool GetValid()
    {
        return this.IsValid;
    }

    public double GetStartValue()
    {
        if (this.Mode == DatePart.None)
        {
            return this.StartNumber;
        }
        return DateConverter3.bbyy(this.StartTime, false);
    }

    public double GetEndValue()
    {
        if (this.Mode == DatePart.None)
        {
            return this.EndNumber;
        }
        return DateConverter3.bbyy(this.EndTime, false);
    }

    public double GetScale()
    {
        return this.Scale;
    }

    public DatePart GetMode()
    {
        return this.Mode;
    }
}
