/*
 * Builds display strings from format templates fetched through YFP.O; FormatPosition shows the
 * index one-based, then group, then total.
 */
using System;

internal static class PositionMessages
{
    internal static string FormatPosition(int index,int total,int group)
    {
        return String.Format(YFP.O(-746383193),index+1,group,total);
    }

    internal static string FormatValue(int value)
    {
        return String.Format(YFP.O(-746383231),value);
    }
}
