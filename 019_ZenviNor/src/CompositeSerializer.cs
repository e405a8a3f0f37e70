/*
 * Serializes a HatchEntityAdapter as a presence flag, then its pattern and two colours. Each part
 * is handled by the converter that SerializerRegistry3 returns for its type, and Read mirrors
 * Write's order exactly.
 */
using System.IO;

internal sealed class CompositeSerializer : IBinarySerializer
{
    #region Public Methods

    public void Write(object val, BinaryWriter writer)
    {
        // A null value writes only false, so Read returns null after reading one boolean.
        writer.Write((val != null));
        if(val == null) return;
        var colorSerializer = SerializerRegistry3.GetConverter(typeof(ArgbColor3));
        var styleSerializer = SerializerRegistry3.GetConverter(typeof(HatchStyle2));
        var value = (HatchEntityAdapter)val;
        styleSerializer.Write(value.GetPattern(), writer); colorSerializer.Write(value.GetSecondaryBoundary(), writer); colorSerializer.Write(value.GetPrimaryBoundary(), writer); }

    public object Read(BinaryReader reader)
    {
        if(!reader.ReadBoolean()) return null;
        var colorSerializer = SerializerRegistry3.GetConverter(typeof(ArgbColor3));
        var styleSerializer = SerializerRegistry3.GetConverter(typeof(HatchStyle2));
        var value0 = (HatchStyle2)styleSerializer.Read(reader);
        // The first colour read is the one written from GetSecondaryBoundary, and it becomes the
        // constructor's second argument.
        var value1 = (ArgbColor3)colorSerializer.Read(reader);
        var value2 = (ArgbColor3)colorSerializer.Read(reader);
        var result = new HatchEntityAdapter(value0, value1, value2);
        return result;
    }
    #endregion Public Methods
}
