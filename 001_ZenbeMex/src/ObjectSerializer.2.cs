/// <summary>
/// Reads values of any type. When the context's value kind is 0 it reads a primitive through
/// PrimitiveReader; otherwise it delegates to the shared JsonValueConverter instance. TryReadValue
/// makes the same split. When the context preserves references, it first asks ReferenceResolver to
/// map the value just read to an existing object, and otherwise keeps the value itself. It always
/// returns true. The constructor marks the converter readable, and its contract is a new
/// ConfigNode.
/// </summary>
internal sealed class ObjectSerializer : ValueConverterBase
{
    public ObjectSerializer()
    {
        SetCanRead(true);
    }

    public override object ReadValue(ref Reader2 reader, System.Type type, SerializationContext context)
    {
        if ((int)context.GetValueKind() == 0)
        {
            return PrimitiveReader.Read(ref reader);
        }

        return JsonValueConverter.GetInstance().ReadJson(ref reader, type, context);
    }

    internal override bool TryReadValue(ref Reader2 reader, System.Type type, SerializationContext context, [Argument] ref CursorState state, out object result)
    {
        PrimitiveReader primitive;
        object resolved;
        if ((int)context.GetValueKind() == 0)
        {
            primitive = PrimitiveReader.Read(ref reader);
            if (context.ReferenceMode == ReferenceFlag.Preserve && ReferenceResolver.TryResolve(ref reader, ref state, primitive, out resolved))
            {
                result = resolved;
            }
            else
            {
                result = (object)primitive;
            }

            return true;
        }

        DataValue value = JsonValueConverter.GetInstance().ReadJson(ref reader, type, context);
        if (context.ReferenceMode == ReferenceFlag.Preserve && ReferenceResolver.TryResolve(ref reader, ref state, value, out resolved))
        {
            result = resolved;
        }
        else
        {
            result = value;
        }

        return true;
    }

    internal override ConfigNode CreateContract(SchemaContext schema)
    {
        return ConfigNode.Create();
    }
}
