/*
 * Registers binary serializers for drawing types with SerializerRegistry3. Two types get delegate
 * pairs: a transform written as a presence flag, an identity flag and six values, and a color
 * written as a presence flag and an ARGB integer. The rest map to serializer instances, with one
 * ObjectSerializer6 instance shared by sixteen node and shape types. Each writer's byte layout
 * must match its reader's, since the reader consumes the same flags in the same order.
 */
using System.IO;

internal static class SerializerRegistry
{
    /// <summary>
    /// Registers the binary serializers.
    /// </summary>
    public static void RegisterSerializers()
    {
        // Transform2 is paired with the Handlers methods below, which share the presence and
        // identity flag layout.
        SerializerRegistry3.RegisterHandlers<Transform2>(
            new SerializerRegistry3.ValueWriter(Handlers.WriteBoundingBox),
            new SerializerRegistry3.ValueReader(Handlers.ReadBoundingBox));

        // ArgbColor3 writes through WriteIdRef and reads back with this inline reader.
        SerializerRegistry3.RegisterHandlers<ArgbColor3>(
            new SerializerRegistry3.ValueWriter(Handlers.WriteIdRef),
            new SerializerRegistry3.ValueReader(reader =>
            {
                // Mirrors WriteIdRef: a false flag means null and no integer follows.
                if (!reader.ReadBoolean())
                {
                    return null;
                }

                return new ArgbColor3(reader.ReadInt32());
            }));

        SerializerRegistry3.Register<UnitScaleInfo>
            (new GradientStopSerializer());

        SerializerRegistry3.Register<PenSettings>
            (new PenSerializer());

        SerializerRegistry3.Register<SolidFill>
            (new WrapperSerializer2());

        SerializerRegistry3.Register<HatchEntityAdapter>
            (new CompositeSerializer());
        
        SerializerRegistry3.Register<LinearGradientFill>
            (new UgfBinarySerializer());

        SerializerRegistry3.Register<PathGradientFill>
            (new DrawingStateSerializer());

        SerializerRegistry3.Register<TextureData>
            (new ComplexObjectSerializer());
        
        SerializerRegistry3.Register<TextFont2>
            (new TlaSerializer());

        // One instance serves every type registered from ToleranceValue to TextBlock, so it must
        // handle all of them and any state it keeps is shared between them.
        ObjectSerializer6 objectSerializer = new ObjectSerializer6();

        SerializerRegistry3.Register<ToleranceValue>
            (objectSerializer);
        
        SerializerRegistry3.Register<VisitableNode2>
            (objectSerializer);
        
        SerializerRegistry3.Register<VisitableNode3>
            (objectSerializer);
        
        SerializerRegistry3.Register<ShapeGroup>
            (objectSerializer);
        
        SerializerRegistry3.Register<PathGeometry3>
            (objectSerializer);
        
        SerializerRegistry3.Register<BezierSegment>
            (objectSerializer);
        
        SerializerRegistry3.Register<LayerReference>
            (objectSerializer);
        
        SerializerRegistry3.Register<TextShape>
            (objectSerializer);
        
        SerializerRegistry3.Register<BitmapTexture>
            (objectSerializer);
        
        SerializerRegistry3.Register<ModedLabel>
            (objectSerializer);
        
        SerializerRegistry3.Register<PointSequence3>
            (objectSerializer);
        
        SerializerRegistry3.Register<FontLabel>
            (objectSerializer);
        
        SerializerRegistry3.Register<ScaledItem2>
            (objectSerializer);
        
        SerializerRegistry3.Register<AxisLabelBlock>
            (objectSerializer);
        
        SerializerRegistry3.Register<VisitableObject>
            (objectSerializer);
        
        SerializerRegistry3.Register<TextBlock>
            (objectSerializer);

        SerializerRegistry3.Register<KeyValueList>
            (new StringMapSerializer());

        SerializerRegistry3.Register<LinkTarget>
            (new ItemSerializer5());
    }

    private static class Handlers
    {
        internal static void WriteBoundingBox(object value, BinaryWriter writer)
        {
            // The presence flag comes first; a null value writes only this one false byte.
            writer.Write(value != null);
            if (value == null)
            {
                return;
            }
            var transform = (Transform2)value;
            // Identity transforms cost two bytes, both true; any other adds six values, which
            // ReadBoundingBox reads back as 4-byte singles, so they must be written as floats for
            // the layout to line up.
            bool isDefault = transform.IsIdentity();
            writer.Write(isDefault);
            if (!isDefault)
            {
                writer.Write(transform.GetM11());
                writer.Write(transform.GetM12());
                writer.Write(transform.GetM21());
                writer.Write(transform.GetM22());
                writer.Write(transform.GetDx());
                writer.Write(transform.GetDy());
            }
        }
        
        internal static object ReadBoundingBox(BinaryReader reader)
        {
            if (!reader.ReadBoolean())
            {
                return null;
            }

            // A true identity flag returns a Transform2 from the parameterless constructor without
            // reading any matrix values.
            if (reader.ReadBoolean())
            {
                return new Transform2();
            }

            // Read order m11, m12, m21, m22, dx, dy matches the write order in WriteBoundingBox.
            var m11 = reader.ReadSingle();
            var m12 = reader.ReadSingle();
            var m21 = reader.ReadSingle();
            var m22 = reader.ReadSingle();
            var dx = reader.ReadSingle();
            var dy = reader.ReadSingle();

            return new Transform2(m11, m12, m21, m22, dx, dy);
        }
        
        internal static void WriteIdRef(object value, BinaryWriter writer)
        {
            // Same presence flag scheme as the transform; a non-null color adds the value from
            // ToArgb, read back with ReadInt32.
            writer.Write(value != null);
            if (value == null)
            {
                return;
            }
            var color = (ArgbColor3)value;
            writer.Write(color.ToArgb());
        }
    }
}
