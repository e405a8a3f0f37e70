/// <summary>
/// Adjustment node whose ApplyTo adds itself as an entry, writes the operation name given at
/// construction, then calls Finish on the writer.
/// </summary>
internal sealed class NamedNode : AdjustmentLayerBase
{
    private string operationName;

    internal NamedNode(RenderContext3 instruction, string operation) : base(instruction)
    {
        operationName = operation;
    }

    public override void ApplyTo(ImageResourceWriter op)
    {
        op.AddEntry(this);
        op.WriteText(operationName);
        op.Finish();
    }
}
