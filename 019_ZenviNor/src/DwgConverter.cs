/*
 * Converts TextureData objects to and from a binary stream, and adds a settable point location to
 * an image wrapper. Write first puts a presence flag, then six fields in a fixed order, handing
 * most of them to converters looked up by type in SerializerRegistry3. Read consumes the same
 * sequence in the same order and rebuilds the object through its constructor and setters. Any
 * change to the field order must be made on both sides, or every later field is read from the
 * wrong bytes.
 */
using System;
using System.IO;

#region Serializable Converter

internal sealed class ComplexObjectSerializer : IBinarySerializer
{
    public void Write(object value, System.IO.BinaryWriter writer)
    {
        // A null value produces only a single false byte, which Read turns back into null.
        writer.Write(value != null);
        if (value == null)
        {
            return;
        }

        // The converters are looked up again on every call rather than cached.
        IBinarySerializer gTreatment = SerializerRegistry3.GetConverter(typeof(Transform2));
        IBinarySerializer eTreatment = SerializerRegistry3.GetConverter(typeof(WrapMode2));
        IBinarySerializer bTreatment = SerializerRegistry3.GetConverter(typeof(byte[]));
        IBinarySerializer sTreatment = SerializerRegistry3.GetConverter(typeof(FloatRect));
        IBinarySerializer stTreatment = SerializerRegistry3.GetConverter(typeof(ArgbColor3[]));

        // A value that is not a TextureData fails this cast with an InvalidCastException after the
        // presence byte has already been written.
        TextureData xdataParsed = (TextureData)value;
        gTreatment.Write(xdataParsed.GetTransform(), writer);
        eTreatment.Write(xdataParsed.GetOwner(), writer);
        bTreatment.Write(xdataParsed.GetPixelData(), writer);
        // Read takes this value back with ReadSingle, so both sides must agree on a four-byte
        // single-precision value.
        writer.Write(xdataParsed.GetMinimumValue());
        // Mip levels come before the sample format here, and Read follows the same order.
        stTreatment.Write(xdataParsed.GetMipLevels(), writer);
        sTreatment.Write(xdataParsed.GetSampleFormat(), writer);
    }

    public object Read(System.IO.BinaryReader reader)
    {
        bool exists = reader.ReadBoolean();
        if (!exists)
        {
            return null;
        }

        IBinarySerializer b = SerializerRegistry3.GetConverter(typeof(Transform2));
        IBinarySerializer e = SerializerRegistry3.GetConverter(typeof(WrapMode2));

        IBinarySerializer bTreatment = SerializerRegistry3.GetConverter(typeof(byte[]));
        IBinarySerializer sTreatment = SerializerRegistry3.GetConverter(typeof(FloatRect));

        IBinarySerializer stTreatment = SerializerRegistry3.GetConverter(typeof(ArgbColor3[]));
        // These reads mirror the order in Write: transform, owner, pixel bytes, minimum value, mip
        // levels, sample format.
        Transform2 _btPoint = (Transform2)b.Read(reader);
        WrapMode2 _extPoint = (WrapMode2)e.Read(reader);
        byte[] _apps = (byte[])bTreatment.Read(reader);
        float _height = reader.ReadSingle();
        ArgbColor3[] _stack = (ArgbColor3[])stTreatment.Read(reader);
        FloatRect _chainLength = (FloatRect)sTreatment.Read(reader);

        // The pixel bytes go to the constructor, and the other five fields are applied through
        // setters afterwards.
        TextureData dataValue = new TextureData(_apps);

        dataValue.SetMinimumValue(_height);
        dataValue.SetMipLevels(_stack);
        dataValue.SetSampleFormat(_chainLength);
        dataValue.SetTransform(_btPoint);
        dataValue.SetOwner(_extPoint);

        return dataValue;
    }
}

#endregion

#region Point

internal sealed class LocatedItem : ImageWrapper2
{
    private ZenviNor.Point location;

    #region Properties
    public ZenviNor.Point GetLocation() => this.location;
    public void SetLocation(ZenviNor.Point value) { this.location = value; }
    #endregion
}

#endregion
