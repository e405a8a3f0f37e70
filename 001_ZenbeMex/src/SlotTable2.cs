/*
 * Stores holders by nesting level 1 to 48; reads fall back to the nearest lower level that has
 * one.
 */
using System;

internal sealed class SlotTable2
{
    /// <summary>
    /// Size 49 so levels index directly; slot 0 is never used because level 0 is rejected.
    /// </summary>
    private readonly TargetHolder[] slots = new TargetHolder[49];

    internal TargetHolder this[int nestingLevel]
    {
        get
        {
            ValidateLevel(nestingLevel);
            TargetHolder result = null;
            // Example: with only level 3 set, reading level 5 returns that holder and reading
            // level 2 returns null.
            for (int level = nestingLevel; level >= 1; level--)
            {
                TargetHolder holder = slots[level];
                if (holder != null)
                {
                    return holder;
                }
            }

            return result;
        }

        set
        {
            ValidateLevel(nestingLevel);
            slots[nestingLevel] = value;
        }
    }

    private static void ValidateLevel(int nestingLevel)
    {
        if (nestingLevel < 1 || nestingLevel > 48)
        {
            throw new ArgumentException(StringTable.cgza(1247258687));
        }
    }
}
