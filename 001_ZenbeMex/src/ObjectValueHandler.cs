/// <summary>
/// Reads a value as a node: through DataNode.dvak when context.awsj() is 0, otherwise by delegating
/// to the shared JsonConverterFactory instance. The contract it reports is JsonSchema.ebiq().
/// </summary>
internal sealed class ObjectValueHandler : ObjectSerializer
{
    public ObjectValueHandler()
    {
        this.SetSealedMode(true);
    }

    public override object ReadValue2(ref ValueReader reader, System.Type type, SerializationContext context)
    {
        if (context.awsj() == 0) {
            return DataNode.dvak(ref reader);
        }
        return JsonConverterFactory.Instance().ReadValue2(ref reader, type, context);
    }

    /// <summary>
    /// Always returns true. Under WriteAction.Preserve, ByteChecker.bsje may supply result from the
    /// node just read and state; when it declines, the node itself becomes the result.
    /// </summary>
    internal override bool ReadWithContext(ref ValueReader reader, System.Type type, SerializationContext context, [CollectionBuilder] ref WriterState state, out object result)
    {
        if (context.awsj() == 0) {
            DataNode utf8script = DataNode.dvak(ref reader);
            if (context.awrc == WriteAction.Preserve && ByteChecker.bsje(ref reader, ref state, utf8script, out result)) {
                return true;
            }
            result = utf8script;
            return true;
        }
        JsonNode script = JsonConverterFactory.Instance().ReadValue2(ref reader, type, context);
        if (context.awrc == WriteAction.Preserve && ByteChecker.bsje(ref reader, ref state, script, out result)) {
            return true;
        }
        result = script;
        return true;
    }

    internal override JsonSchema GetContract(SchemaContext context)
    {
        return JsonSchema.ebiq();
    }
}
