/*
 * Builds value entries that carry a DataType2, an optional header reference and a label. The
 * constructor sets stage, header, layer and label together. Each static Create method picks one
 * data type and sets only the fields that kind uses, so entries built by them keep layer 0.
 */
using ZenviNor.FileFormats.Cad.CadConstants;
using ZenviNor.FileFormats.Cad.CadParameters;

internal sealed partial class TextEntity : EntryEventArgs
{
    private int layer;

    private string label;

    public int GetLayer()
    {
        return layer;
    }

    /// <summary>
    /// When isInt is true the type is Int16Array, otherwise Int32Array. int16 always becomes the
    /// stage and int32 the layer, whichever type is chosen.
    /// </summary>
    internal TextEntity(string value, bool isInt, int int16, int int32, DataValue oDAPtr, string name) : base(value, isInt ? DataType2.Int16Array : DataType2.Int32Array)
    {
        base.SetStage(int16);
        base.SetHeader(oDAPtr);
        layer = int32;
        label = name;
    }

    internal static TextEntity CreateTagged(string value, DataValue oDAPtr, string name)
    {
        TextEntity entity = new TextEntity(value, DataType2.Int16Array);
        entity.SetHeader(oDAPtr);
        entity.label = name;
        return entity;
    }

    internal static TextEntity CreateNamed(string value, DataValue oDAPtr, string name)
    {
        TextEntity entity = new TextEntity(value, DataType2.ByteArray);
        entity.SetHeader(oDAPtr);
        entity.label = name;
        return entity;
    }

    internal static TextEntity CreateLabeled(string value, DataValue oDAPtr, string name)
    {
        TextEntity entity = new TextEntity(value, DataType2.Int32Array);
        entity.SetHeader(oDAPtr);
        entity.label = name;
        return entity;
    }

    /// <summary>
    /// CreateSimple and CreateShort set no header.
    /// </summary>
    internal static TextEntity CreateSimple(string value, string name)
    {
        TextEntity entity = new TextEntity(value, DataType2.Binary);
        entity.label = name;
        return entity;
    }

    internal static TextEntity CreateShort(string value, string name)
    {
        TextEntity entity = new TextEntity(value, DataType2.Variant);
        entity.label = name;
        return entity;
    }

    /// <summary>
    /// This is the only factory that sets the name, data offset and data length. It leaves label
    /// null, so GetLabel returns null for these entries.
    /// </summary>
    internal static TextEntity CreateSized(string value, DataValue oDAPtr, long int64LowBytes, long int64HighBytes)
    {
        TextEntity entity = new TextEntity(value, DataType2.Int64);
        entity.SetName(value);
        entity.SetHeader(oDAPtr);
        entity.SetDataOffset(int64LowBytes);
        entity.SetDataLength(int64HighBytes);
        return entity;
    }

    public string GetLabel()
    {
        return label;
    }
}
