/*
 * Converts a Pen to and from a binary stream: a presence flag, then the pen's fields in one fixed
 * order. Caps, matrix and float arrays go to serializers looked up in FormatterRegistry, and the
 * brush goes to ObjectSerializer under its Brush base type. ReadObject consumes exactly the
 * sequence WriteObject produces, so any field added, removed or moved must change both methods at
 * the same position.
 */
using System.IO;
using Aspose.PSD;

internal sealed class PenSerializer : IBinarySerializer
    {
        public PenSerializer()
            : base()
        {
        }

        public void WriteObject(object a, BinaryWriter b)
        {
            var c = (Pen)a;
            // The flag lets a null pen round-trip; false is written alone and nothing follows it.
            b.Write(c != null);
            if (c == null)
                return;
            b.Write(c.Width);
            // Enums are stored as their int values, read back with ReadInt32 and cast.
            b.Write((int)c.StartCap);
            b.Write((int)c.EndCap);
            b.Write((int)c.DashCap);
            b.Write((int)c.LineJoin);
            IBinarySerializer d = FormatterRegistry.Resolve(typeof(CustomLineCap));
            d.WriteObject(c.CustomStartCap, b);
            d.WriteObject(c.CustomEndCap, b);
            b.Write(c.MiterLimit);
            b.Write((int)c.Alignment);
            FormatterRegistry.Resolve(typeof(Matrix)).WriteObject(c.Transform, b);
            b.Write((int)c.PenType);
            // Serialized against typeof(Brush) so the concrete brush kind can be restored on read.
            ObjectSerializer.Serialize(c.Brush, typeof(Brush), b);
            b.Write((int)c.DashStyle);
            b.Write(c.DashOffset);
            IBinarySerializer e = FormatterRegistry.Resolve(typeof(float[]));
            e.WriteObject(c.DashPattern, b);
            e.WriteObject(c.CompoundArray, b);
        }

        public object ReadObject(BinaryReader reader)
        {
            // A false flag means WriteObject received null, so no further bytes belong to this
            // pen.
            bool notnull = reader.ReadBoolean();
            if (notnull == false)
                return null;
            float tempWidth = reader.ReadSingle();
            var tempCustomStartCap = (LineCap)reader.ReadInt32();
            var tempCustomEndCap = (LineCap)reader.ReadInt32();
            var tempDashCap = (DashCap)reader.ReadInt32();
            var tempLineJoin = (LineJoin)reader.ReadInt32();
            var customLineCapSerializer = FormatterRegistry.Resolve(typeof(CustomLineCap));
            var tempCustomStartCap2 = (CustomLineCap)customLineCapSerializer.ReadObject(reader);
            var tempCustomEndCap2 = (CustomLineCap)customLineCapSerializer.ReadObject(reader);
            float tempMiterLimit = reader.ReadSingle();
            var tempAlignment = (PenAlignment)reader.ReadInt32();
            var tempMatrix = (Matrix)FormatterRegistry.Resolve(typeof(Matrix)).ReadObject(reader);
            // The stored PenType is read only to keep the stream position aligned; it is not
            // applied to the result.
            reader.ReadInt32();
            var tempBrush = (Brush)ObjectSerializer.Deserialize(typeof(Brush), reader);
            var tempStyle = (DashStyle)reader.ReadInt32();
            float tempOffset = reader.ReadSingle();
            var floatArraySerializer = FormatterRegistry.Resolve(typeof(float[]));
            var tempPattern = (float[])floatArraySerializer.ReadObject(reader);
            var tempArray = (float[])floatArraySerializer.ReadObject(reader);
            // The pen is built from the brush and width, then the other fields read above are set
            // on it.
            var result = new Pen(tempBrush, tempWidth)
            {
                StartCap = tempCustomStartCap,
                EndCap = tempCustomEndCap,
                DashCap = tempDashCap,
                LineJoin = tempLineJoin,
                CustomStartCap = tempCustomStartCap2,
                CustomEndCap = tempCustomEndCap2,
                MiterLimit = tempMiterLimit,
                Alignment = tempAlignment,
                DashStyle = tempStyle,
                DashOffset = tempOffset,
                CompoundArray = tempArray
            };
            // Transform and DashPattern are assigned only when non-null, otherwise keeping the
            // constructor's values; CompoundArray is set even when null.
            if (tempMatrix != null)
                result.Transform = tempMatrix;
            if (tempPattern != null)
                result.DashPattern = tempPattern;
            return result;
        }
    }
