/*
 * Converts STEP trimmed curves by handing them to a converter chosen by the type of the trimmed
 * curve's base curve. EnumerateItemShapes yields rendered shapes, and the static GetTrimmedCurves
 * yields related converted entities. Both yield nothing when the item is not a StepTrimmedCurve,
 * has no base curve, or has a base curve type with no converter. Both are iterators, so these
 * checks run only when the result is enumerated.
 */
using ZenviNor.FileFormats.Stp.Items;

using System;
using System.Collections.Generic;

// Dispatches trimmed curves to the converter matching their base curve
internal sealed class TrimmedCurveHandler : BaseShapeRenderer
{
    /// <summary>
    /// The list is shared by all instances. Find returns the first converter whose supported types
    /// include the base curve's type, so list order decides any overlap.
    /// </summary>
    private static readonly System.Collections.Generic.List<StepItemConverter> converters = new System.Collections.Generic.List<StepItemConverter>{new StepLineConverter(), new StepCircleConverter()};

    [System.Runtime.CompilerServices.SpecialName]
    internal override int GetDimensionCount()
    {
        return 2;
    }

    // Supported item types: TrimmedCurve only
    [System.Runtime.CompilerServices.SpecialName]
    internal override System.Collections.Generic.List<ZenviNor.FileFormats.Stp.Items.StepItemType> GetSupportedItemTypes()
    {
        return new System.Collections.Generic.List<ZenviNor.FileFormats.Stp.Items.StepItemType>{ZenviNor.FileFormats.Stp.Items.StepItemType.TrimmedCurve};
    }

    internal override System.Collections.Generic.IEnumerable<NodeBase5> EnumerateItemShapes(ZenviNor.FileFormats.Stp.Items.StepRepresentationItem item, StpRenderer renderer, Matrix4 transform)
    {
        if (!(item is ZenviNor.FileFormats.Stp.Items.StepTrimmedCurve stepTrimmedCurve) || stepTrimmedCurve.Curve == null)
        {
            yield break;
        }
        ZenviNor.FileFormats.Stp.Items.StepCurve curve = stepTrimmedCurve.Curve;
        StepItemConverter converter = converters.Find(s => s.GetSupportedItemTypes().Contains(curve.ItemType));
        if (converter != null)
        {
            // The whole trimmed item, not its base curve, goes to the converter, so the converter
            // receives the trimmed curve as given.
            foreach (NodeBase5 shape in converter.ConvertItem(item, renderer, transform))
            {
                yield return shape;
            }

            yield break;
        }
    }

    internal static System.Collections.Generic.IEnumerable<ConvertedEntity> GetTrimmedCurves(ZenviNor.FileFormats.Stp.Items.StepRepresentationItem item, Matrix4 transform)
    {
        if (!(item is ZenviNor.FileFormats.Stp.Items.StepTrimmedCurve stepTrimmedCurve) || stepTrimmedCurve.Curve == null)
        {
            yield break;
        }
        ZenviNor.FileFormats.Stp.Items.StepCurve curve = stepTrimmedCurve.Curve;
        StepItemConverter converter = converters.Find(s => s.GetSupportedItemTypes().Contains(curve.ItemType));
        if (converter != null)
        {
            foreach (ConvertedEntity entity in converter.GetRelatedItems(item, transform))
            {
                yield return entity;
            }

            yield break;
        }
    }
}
