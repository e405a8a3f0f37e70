/*
 * Describes the time-zone metadata properties, and each enumeration yields five new descriptors
 * that can all be updated.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw;
using GalnoRas.Metadata.Tagging;

internal sealed class TimeZoneProperties : TagCollectionBase
{
    public override IEnumerator<PropertyDescriptor> GetEnumerator()
    {
        // Raw tags 2 and 3 are read as Short, and each is given its own interpreter.
        yield return CreateInterpretedTag(2u, RawTagType.Short, PropertyAccessLevels.Update, new TimeZoneCities(), new PropertyTag[] { Tags.Time.ZoneCity });
        yield return CreateInterpretedTag(3u, RawTagType.Short, PropertyAccessLevels.Update, new iwx(), Array.Empty<PropertyTag>());
        yield return new PropertyDescriptor("TimeZone", MetadataPropertyType.Integer, PropertyAccessLevels.Update, Array.Empty<PropertyTag>());
        // This uses the same interpreter type and the same ZoneCity tag as raw tag 2, so both
        // expose the city in one way.
        yield return new PropertyDescriptor("TimeZoneCity", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new TimeZoneCities(), new PropertyTag[] { Tags.Time.ZoneCity });
        // This shares the iwx interpreter with raw tag 3.
        yield return new PropertyDescriptor("DaylightSavings", MetadataPropertyType.Integer, PropertyAccessLevels.Update, new iwx());
    }
}
