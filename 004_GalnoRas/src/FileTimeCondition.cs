/*
 * A file-selection condition that compares one of a file's timestamps (last access, last write or
 * creation) with referenceTime. The three fields must be set before use. Each Matches overload
 * picks the timestamp named by timeKind, either from disk by path or from a ChangeScope entry.
 * Both pass it to Evaluate, which applies comparisonOperator.
 */
using System;
using System.IO;
using System.Text;

internal sealed class FileTimeCondition : SelectorBase
{
    internal FileSelector2.ComparisonOperator comparisonOperator;
    internal FileSelector2.WhichTime timeKind;
    internal DateTime referenceTime;

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        // Renders the condition as the time kind, the operator's description and the reference
        // time in the "yyyy-MM-dd-HH:mm:ss" pattern. Sub-second precision is dropped from the
        // text.
        builder.Append(timeKind.ToString()).Append(' ')
            .Append(EnumHelper.GetDescription(comparisonOperator)).Append(' ')
            .Append(referenceTime.ToString("yyyy-MM-dd-HH:mm:ss"));
        return builder.ToString();
    }

    internal override bool Matches(string path)
    {
        DateTime time;
        switch (timeKind)
        {
            case FileSelector2.WhichTime.atime:
                // The File time getters return local time, so each result is converted to UTC. For
                // path matches, referenceTime is therefore expected to be a UTC value.
                time = File.GetLastAccessTime(path).ToUniversalTime();
                break;
            case FileSelector2.WhichTime.mtime:
                time = File.GetLastWriteTime(path).ToUniversalTime();
                break;
            case FileSelector2.WhichTime.ctime:
                time = File.GetCreationTime(path).ToUniversalTime();
                break;
            default:
                // Any WhichTime value other than the three handled ones throws, so an unset or
                // out-of-range timeKind fails here.
                throw new ArgumentException("Operator");
        }
        return Evaluate(time);
    }

    /// <summary>
    /// DateTime comparison operators compare ticks only and ignore Kind, so the two values must
    /// already be in the same time basis.
    /// </summary>
    private bool Evaluate(DateTime time)
    {
        switch (comparisonOperator)
        {
            case FileSelector2.ComparisonOperator.GreaterThanOrEqualTo:
                return time >= referenceTime;
            case FileSelector2.ComparisonOperator.GreaterThan:
                return time > referenceTime;
            case FileSelector2.ComparisonOperator.LesserThanOrEqualTo:
                return time <= referenceTime;
            case FileSelector2.ComparisonOperator.LesserThan:
                return time < referenceTime;
            case FileSelector2.ComparisonOperator.EqualTo:
                // Equality needs an exact tick match. A reference time with whole seconds only
                // equals a file time whose sub-second ticks are zero.
                return time == referenceTime;
            case FileSelector2.ComparisonOperator.NotEqualTo:
                return time != referenceTime;
            default:
                throw new ArgumentException("Operator");
        }
    }

    internal override bool Matches(ChangeScope entry)
    {
        DateTime time;
        switch (timeKind)
        {
            case FileSelector2.WhichTime.atime:
                // Entry times are used as the entry returns them, with no UTC conversion as in the
                // path overload.
                time = entry.GetLastAccessTime();
                break;
            case FileSelector2.WhichTime.mtime:
                time = entry.GetLastWriteTime();
                break;
            case FileSelector2.WhichTime.ctime:
                time = entry.GetCreationTime();
                break;
            default:
                throw new ArgumentException("??time");
        }
        return Evaluate(time);
    }
}
