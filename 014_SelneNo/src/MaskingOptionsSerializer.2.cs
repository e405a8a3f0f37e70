/*
 * Writes MaskingOptions, GraphCutMaskingOptions and AutoMaskingGraphCutOptions to a binary stream
 * and reads them back. Serialize emits a null flag, then the base fields, then a flag for each
 * subclass level followed by that level's fields. Deserialize reads in the same order and stops at
 * the first false flag, building the deepest type reached. Any change to field order or field
 * types must be made on both sides together.
 */
using SelneNo;
using SelneNo.Masking.Options;
using System.Collections.Generic;
using System.IO;

internal sealed class MaskingOptionsSerializer : ISerializer
{
    public MaskingOptionsSerializer()
    {
    }

    public void Serialize(object value, BinaryWriter writer)
    {
        // This leading presence flag is false for null, and nothing else follows it.
        writer.Write(value != null);
        if (value == null)
        {
            return;
        }
        MaskingOptions options = (MaskingOptions)value;
        // Method is stored as its int value and cast back on read.
        writer.Write((int)options.Method);
        // The flag is false only for ManualMaskingArgs; anything else, null included, is written
        // with AutoMaskingArgs as its type.
        if (((object)options.Args) is ManualMaskingArgs)
        {
            writer.Write(false);
            TypedObjectSerializer.Serialize(options.Args, typeof(ManualMaskingArgs), writer);
        }
        else
        {
            writer.Write(true);
            TypedObjectSerializer.Serialize(options.Args, typeof(AutoMaskingArgs), writer);
        }
        TypedObjectSerializer.Serialize(options.MaskingArea, typeof(Rectangle), writer);
        writer.Write(options.Decompose);
        TypedObjectSerializer.Serialize(options.BackgroundReplacementColor, typeof(Color), writer);
        // A subclass of GraphCutMaskingOptions other than AutoMaskingGraphCutOptions is written
        // with a false second flag, so it reads back as plain GraphCutMaskingOptions.
        if (!((object)options is GraphCutMaskingOptions))
        {
            writer.Write(false);
            return;
        }
        writer.Write(true);
        writer.Write(((GraphCutMaskingOptions)options).FeatheringRadius);
        if (!((object)options is AutoMaskingGraphCutOptions))
        {
            writer.Write(false);
            return;
        }
        writer.Write(true);
        AutoMaskingGraphCutOptions autoOptions = (AutoMaskingGraphCutOptions)options;
        TypedObjectSerializer.Serialize(autoOptions.DefaultForegroundStrokes, typeof(Point[]), writer);
        TypedObjectSerializer.Serialize(autoOptions.DefaultBackgroundStrokes, typeof(Point[]), writer);
        TypedObjectSerializer.Serialize(autoOptions.DefaultObjectsRectangles, typeof(Rectangle[]), writer);
        // A separate flag lets a null list read back as null rather than as an empty list.
        if (autoOptions.AssumedObjects != null)
        {
            writer.Write(true);
            TypedObjectSerializer.Serialize(autoOptions.AssumedObjects.ToArray(), typeof(AssumedObjectData[]), writer);
        }
        else
        {
            writer.Write(false);
        }
        writer.Write(autoOptions.CalculateDefaultStrokes);
        // ObjectsArea and ContainsBackgroundObject are read through getter methods and restored
        // through matching setters.
        TypedObjectSerializer.Serialize(autoOptions.GetObjectsArea(), typeof(Rectangle), writer);
        writer.Write(autoOptions.GetContainsBackgroundObject());
    }

    public object Deserialize(BinaryReader reader)
    {
        // Reads must mirror Serialize exactly; a false presence flag returns null without
        // consuming anything more.
        if (!reader.ReadBoolean())
        {
            return null;
        }
        SegmentationMethod method = (SegmentationMethod)reader.ReadInt32();
        // True selects AutoMaskingArgs, matching the flag written by Serialize.
        IMaskingArgs args = (IMaskingArgs)TypedObjectSerializer.Deserialize(reader.ReadBoolean() ? typeof(AutoMaskingArgs) : typeof(ManualMaskingArgs), reader);
        Rectangle maskingArea = (Rectangle)TypedObjectSerializer.Deserialize(typeof(Rectangle), reader);
        bool decompose = reader.ReadBoolean();
        Color backgroundColor = (Color)TypedObjectSerializer.Deserialize(typeof(Color), reader);
        // False here means the writer stopped after the base fields, so a plain MaskingOptions is
        // returned.
        if (!reader.ReadBoolean())
        {
            return new MaskingOptions()
            {
                Method = method,
                Args = args,
                MaskingArea = maskingArea,
                Decompose = decompose,
                BackgroundReplacementColor = backgroundColor
            };
        }
        int featheringRadius = reader.ReadInt32();
        // False means no AutoMaskingGraphCutOptions fields follow.
        if (!reader.ReadBoolean())
        {
            return new GraphCutMaskingOptions()
            {
                Method = method,
                Args = args,
                MaskingArea = maskingArea,
                Decompose = decompose,
                BackgroundReplacementColor = backgroundColor,
                FeatheringRadius = featheringRadius
            };
        }
        Point[] foregroundStrokes = (Point[])TypedObjectSerializer.Deserialize(typeof(Point[]), reader);
        Point[] backgroundStrokes = (Point[])TypedObjectSerializer.Deserialize(typeof(Point[]), reader);
        Rectangle[] objectsRectangles = (Rectangle[])TypedObjectSerializer.Deserialize(typeof(Rectangle[]), reader);
        // Stays null unless its flag was written true; otherwise a fresh list is filled from the
        // decoded array.
        List<AssumedObjectData> assumedObjects = null;
        if (reader.ReadBoolean())
        {
            assumedObjects = new List<AssumedObjectData>();
            assumedObjects.AddRange((AssumedObjectData[])TypedObjectSerializer.Deserialize(typeof(AssumedObjectData[]), reader));
        }
        bool calculateDefaultStrokes = reader.ReadBoolean();
        Rectangle objectsArea = (Rectangle)TypedObjectSerializer.Deserialize(typeof(Rectangle), reader);
        bool containsBackgroundObject = reader.ReadBoolean();
        AutoMaskingGraphCutOptions result = new AutoMaskingGraphCutOptions()
        {
            Method = method,
            Args = args,
            MaskingArea = maskingArea,
            Decompose = decompose,
            BackgroundReplacementColor = backgroundColor,
            FeatheringRadius = featheringRadius
        };
        // The strokes, rectangles, objects area and background flag are applied through setter
        // methods after construction.
        result.SetDefaultForegroundStrokes(foregroundStrokes);
        result.SetDefaultBackgroundStrokes(backgroundStrokes);
        result.SetDefaultObjectsRectangles(objectsRectangles);
        result.AssumedObjects = assumedObjects;
        result.CalculateDefaultStrokes = calculateDefaultStrokes;
        result.SetObjectsArea(objectsArea);
        result.SetContainsBackgroundObject(containsBackgroundObject);
        return result;
    }
}
