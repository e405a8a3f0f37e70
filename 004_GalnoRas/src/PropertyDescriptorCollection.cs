/*
 * Yields a fixed list of thirteen property descriptors. Each is built by CreateInterpretedTag from
 * a numeric tag id, a raw type, full access, a value interpreter and the Location tag group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw;
using GalnoRas.Metadata.Tagging;

internal sealed class PropertyDescriptorCollection : TagCollectionBase
{
    /// <summary>
    /// This is an iterator, so descriptors are built lazily. Each enumeration creates new
    /// descriptor and interpreter instances, and the ids always come in ascending order: 1, 3, 5,
    /// 9, 10, 12, 14, 16, 19, 21, 23, 25 and 30.
    /// </summary>
    public override IEnumerator<PropertyDescriptor> GetEnumerator()
    {
        yield return CreateInterpretedTag(1u, RawTagType.Ascii, PropertyAccessLevels.Full, new DirectionInterpreter2(), new PropertyTag[] { Tags.PropertyType.Location });
        yield return CreateInterpretedTag(3u, RawTagType.Ascii, PropertyAccessLevels.Full, new DirectionInterpreter(), new PropertyTag[] { Tags.PropertyType.Location });
        // Tag 5 is the only entry read as Byte; all the others are Ascii except tag 30.
        yield return CreateInterpretedTag(5u, RawTagType.Byte, PropertyAccessLevels.Full, new SeaLevelLabels(), new PropertyTag[] { Tags.PropertyType.Location });
        yield return CreateInterpretedTag(9u, RawTagType.Ascii, PropertyAccessLevels.Full, new MeasurementValueInterpreter(), new PropertyTag[] { Tags.PropertyType.Location });
        yield return CreateInterpretedTag(10u, RawTagType.Ascii, PropertyAccessLevels.Full, new DimensionInterpreter(), new PropertyTag[] { Tags.PropertyType.Location });
        yield return CreateInterpretedTag(12u, RawTagType.Ascii, PropertyAccessLevels.Full, new SpeedUnitInterpreter(), new PropertyTag[] { Tags.PropertyType.Location });
        yield return CreateInterpretedTag(14u, RawTagType.Ascii, PropertyAccessLevels.Full, new CompassDirectionInterpreter2(), new PropertyTag[] { Tags.PropertyType.Location });
        yield return CreateInterpretedTag(16u, RawTagType.Ascii, PropertyAccessLevels.Full, new CompassDirectionInterpreter(), new PropertyTag[] { Tags.PropertyType.Location });
        yield return CreateInterpretedTag(19u, RawTagType.Ascii, PropertyAccessLevels.Full, new DirectionValueInterpreter2(), new PropertyTag[] { Tags.PropertyType.Location });
        yield return CreateInterpretedTag(21u, RawTagType.Ascii, PropertyAccessLevels.Full, new aqg(), new PropertyTag[] { Tags.PropertyType.Location });
        yield return CreateInterpretedTag(23u, RawTagType.Ascii, PropertyAccessLevels.Full, new DirectionValueInterpreter(), new PropertyTag[] { Tags.PropertyType.Location });
        yield return CreateInterpretedTag(25u, RawTagType.Ascii, PropertyAccessLevels.Full, new DistanceUnitInterpreter(), new PropertyTag[] { Tags.PropertyType.Location });
        // Tag 30 is the only entry read as Short.
        yield return CreateInterpretedTag(30u, RawTagType.Short, PropertyAccessLevels.Full, new CorrectionTypeNames(), new PropertyTag[] { Tags.PropertyType.Location });
    }
}
