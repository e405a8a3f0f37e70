/*
 * Configures a column layout with one level per LoadingStageType value and two widths weighted 70
 * and 30.
 */
using System;
using ZenbeMex.Loading;

internal sealed class ProgressWeights : ColumnLayout
{
    internal ProgressWeights()
    {
        LevelIds = (int[])Enum.GetValues(typeof(LoadingStageType));

        Widths.Add(1024, 70d);
        Widths.Add(262144, 30d);
    }
}
