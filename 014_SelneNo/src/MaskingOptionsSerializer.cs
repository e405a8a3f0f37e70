/*
 * Serializes masking options to a binary stream and reads them back, so the field order in
 * WriteObject and ReadObject must match exactly. A leading flag marks null. The method, args,
 * area, decompose flag and background color follow. Then come two nested flags: one for graph-cut
 * options with a feathering radius, and one for auto graph-cut options with strokes, rectangles,
 * assumed objects and the default area. ReadObject rebuilds only these three classes, so any other
 * subclass comes back as the nearest of them.
 */
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.Masking.Options;

internal sealed class MaskingOptionsSerializer : IBinarySerializer
{
    public void WriteObject(object item, BinaryWriter writer)
    {
        // A null item writes only this false flag and nothing else.
        writer.Write(item != null);
        if (item == null)
        {
            return;
        }
        MaskingOptions maskingOptions = (MaskingOptions)item;
        writer.Write((int)maskingOptions.Method);
        // The args flag is false for ManualMaskingArgs and true otherwise; any non-manual args,
        // including null, are written through the AutoMaskingArgs type.
        if (maskingOptions.Args is ManualMaskingArgs)
        {
            writer.Write(false);
            ObjectSerializer.WriteObject(maskingOptions.Args, typeof(ManualMaskingArgs), writer);
        }
        else
        {
            writer.Write(true);
            ObjectSerializer.WriteObject(maskingOptions.Args, typeof(AutoMaskingArgs), writer);
        }
        ObjectSerializer.WriteObject(maskingOptions.MaskingArea, typeof(Rectangle), writer);
        writer.Write(maskingOptions.Decompose);
        ObjectSerializer.WriteObject(maskingOptions.BackgroundReplacementColor, typeof(Color), writer);
        // Example flag chains: AutoMaskingGraphCutOptions writes true, radius, true and its extra
        // fields; GraphCutMaskingOptions writes true, radius, false; the base class writes only
        // false.
        if (!(maskingOptions is GraphCutMaskingOptions))
        {
            writer.Write(false);
        }
        else
        {
            writer.Write(true);
            writer.Write(((GraphCutMaskingOptions)maskingOptions).FeatheringRadius);
            if (!(maskingOptions is AutoMaskingGraphCutOptions))
            {
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                AutoMaskingGraphCutOptions maskingGraphCutOptions = (AutoMaskingGraphCutOptions)maskingOptions;
                ObjectSerializer.WriteObject(maskingGraphCutOptions.DefaultForegroundStrokes, typeof(Point[]), writer);
                ObjectSerializer.WriteObject(maskingGraphCutOptions.DefaultBackgroundStrokes, typeof(Point[]), writer);
                ObjectSerializer.WriteObject(maskingGraphCutOptions.DefaultObjectsRectangles, typeof(Rectangle[]), writer);
                // A null list writes false and reads back as null, while an empty list writes true
                // and an empty array, so the null/empty distinction survives.
                if (maskingGraphCutOptions.AssumedObjects != null)
                {
                    writer.Write(true);
                    ObjectSerializer.WriteObject(maskingGraphCutOptions.AssumedObjects.ToArray(), typeof(AssumedObjectData[]), writer);
                }
                else
                {
                    writer.Write(false);
                }
                writer.Write(maskingGraphCutOptions.CalculateDefaultStrokes);
                // The default area and background-object flag are written through methods;
                // ReadObject restores them through the matching setters.
                ObjectSerializer.WriteObject(maskingGraphCutOptions.GetDefaultMaskingArea(), typeof(Rectangle), writer);
                writer.Write(maskingGraphCutOptions.HasBackgroundObject());
            }
        }
    }

    public object ReadObject(BinaryReader reader)
    {
        if (!reader.ReadBoolean())
        {
            return null;
        }
        SegmentationMethod method = (SegmentationMethod)reader.ReadInt32();
        // True selects AutoMaskingArgs, mirroring the writer's args flag.
        IMaskingArgs args = (IMaskingArgs)ObjectSerializer.ReadObject(reader.ReadBoolean() ? typeof(AutoMaskingArgs) : typeof(ManualMaskingArgs), reader);
        Rectangle maskingArea = (Rectangle)ObjectSerializer.ReadObject(typeof(Rectangle), reader);
        bool decompose = reader.ReadBoolean();
        Color backgroundReplacementColor = (Color)ObjectSerializer.ReadObject(typeof(Color), reader);
        // The graph-cut flag is false, so the plain base options are returned.
        if (!reader.ReadBoolean())
        {
            return new MaskingOptions
            {
                Method = method,
                Args = args,
                MaskingArea = maskingArea,
                Decompose = decompose,
                BackgroundReplacementColor = backgroundReplacementColor
            };
        }
        int featheringRadius = reader.ReadInt32();
        // The auto graph-cut flag is false, so a GraphCutMaskingOptions with the radius is
        // returned.
        if (!reader.ReadBoolean())
        {
            return new GraphCutMaskingOptions
            {
                Method = method,
                Args = args,
                MaskingArea = maskingArea,
                Decompose = decompose,
                BackgroundReplacementColor = backgroundReplacementColor,
                FeatheringRadius = featheringRadius
            };
        }
        Point[] foregroundStrokes = (Point[])ObjectSerializer.ReadObject(typeof(Point[]), reader);
        Point[] backgroundStrokes = (Point[])ObjectSerializer.ReadObject(typeof(Point[]), reader);
        Rectangle[] objectsRectangles = (Rectangle[])ObjectSerializer.ReadObject(typeof(Rectangle[]), reader);
        List<AssumedObjectData> assumedObjects = null;
        if (reader.ReadBoolean())
        {
            assumedObjects = new List<AssumedObjectData>();
            // The array is copied into a new list so AssumedObjects is a List as on the writing
            // side.
            assumedObjects.AddRange((AssumedObjectData[])ObjectSerializer.ReadObject(typeof(AssumedObjectData[]), reader));
        }
        bool calculateDefaultStrokes = reader.ReadBoolean();
        Rectangle backgroundArea = (Rectangle)ObjectSerializer.ReadObject(typeof(Rectangle), reader);
        bool allowToDetectHole = reader.ReadBoolean();
        AutoMaskingGraphCutOptions maskingGraphCutOptions = new AutoMaskingGraphCutOptions
        {
            Method = method,
            Args = args,
            MaskingArea = maskingArea,
            Decompose = decompose,
            BackgroundReplacementColor = backgroundReplacementColor,
            FeatheringRadius = featheringRadius
        };
        // These values have no settable properties in the initializer, so they are applied after
        // construction in the same order they were read.
        maskingGraphCutOptions.SetDefaultForegroundStrokes(foregroundStrokes);
        maskingGraphCutOptions.SetDefaultBackgroundStrokes(backgroundStrokes);
        maskingGraphCutOptions.SetDefaultObjectsRectangles(objectsRectangles);
        maskingGraphCutOptions.AssumedObjects = assumedObjects;
        maskingGraphCutOptions.CalculateDefaultStrokes = calculateDefaultStrokes;
        maskingGraphCutOptions.SetDefaultMaskingArea(backgroundArea);
        maskingGraphCutOptions.SetHasBackgroundObject(allowToDetectHole);
        return maskingGraphCutOptions;
    }
}
