/*
 * Sets up a converter that reports the Memory warm-up mode. On each call it builds new filter
 * options at level 3, with the primary and secondary masks set to the same eight LayoutFlags
 * values.
 */
using System;

[LabelAttribute12("Used in C# with debug class for logging.")]
[LabelAttribute2("Used in C# with debug class for logging.")]
internal sealed class MemoryConverter : ConverterBase5
{
	[System.Runtime.CompilerServices.SpecialName]
	protected override WarmUpMode GetStorageKind() => WarmUpMode.Memory;

	protected override FilterState CreateOptions()
    {
        FilterState set = new FilterState();
        set.SetLevel(3);
        // Both masks must list the same flags; any change to one needs the matching change to the
        // other to keep them equal.
        set.SetPrimaryMask(LayoutFlags.ModelConversion | LayoutFlags.LayoutBuild | LayoutFlags.LayoutConversion | LayoutFlags.LayoutReflow | LayoutFlags.DocumentSave | LayoutFlags.DocumentToFormat | LayoutFlags.EndDocument | LayoutFlags.Total);
        set.SetSecondaryMask(LayoutFlags.ModelConversion | LayoutFlags.LayoutBuild | LayoutFlags.LayoutConversion | LayoutFlags.LayoutReflow | LayoutFlags.DocumentSave | LayoutFlags.DocumentToFormat | LayoutFlags.EndDocument | LayoutFlags.Total);
        return set;
    }
}
