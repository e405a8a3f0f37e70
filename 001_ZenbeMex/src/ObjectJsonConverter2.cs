/*
 * Reads and writes DataMap values as JSON objects. ReadJson accepts an object start or null, and
 * WriteJson writes null or lets the map write itself. AssignProperty stores each parsed member
 * value in the map under its name.
 */
using System;

internal sealed partial class ObjectJsonConverter2 : ElementReader2<DataMap>
{
    public ObjectJsonConverter2()
    {
    }

    internal override void BindContextFactory(CallState c, SerializationContext o)
    {
        // Each call builds a new ConverterContext, so the delegate stored in fkhd carries these
        // options.
        ConverterContext context = new ConverterContext();
        context.Options = o;
        c.fkhd = new Func<object>(context.dlgf);
    }

    internal override void AssignProperty(object target, string type, ref Reader2 c, SerializationContext o, [ArgumentAttribute] ref CursorState error)
    {
        DataValue value;
        bool cast;
        // Reads the member value as a DataValue and stores it under the member name passed in
        // type.
        JsonValueConverter.GetInstance().deea(ref c, typeof(DataValue), o, ref error, out value, out cast);
        DataMap mathObject = (DataMap)target;
        DataValue key = value;
        mathObject[type] = key;
    }

    public override void WriteJson(ValueWriter l, DataMap v, SerializationContext o)
    {
        if (v == null)
        {
            l.enjz();
            return;
        }

        v.anrv(l, o);
    }

    public override DataMap ReadJson(ref Reader2 c, Type type, SerializationContext o)
    {
        switch (c.duyf())
        {
            case ValueKind2.StartObject:
                return ReadObject(ref c, new DebugFlag?(o.catg()));
            case ValueKind2.Null:
                return null;
        }
        // Any token other than an object start or null is rejected with the exception built by
        // Diagnostics2.awnr.
        throw Diagnostics2.awnr(c.duyf());
    }

    public static DataMap ReadObject(ref Reader2 c, DebugFlag? d)
    {
        return new DataMap(PrimitiveReader.daqb(ref c), d);
    }

    internal override ConfigNode CreateSchema(SchemaContext s)
    {
        ConfigNode node = new ConfigNode();
        node.SetFlags(SchemaType.aaou);
        return node;
    }

    private sealed partial class ConverterContext
    {
        public SerializationContext Options;

        public ConverterContext()
        {
        }
    }
}
