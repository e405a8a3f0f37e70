/// <summary>
/// Float-kind layout node that stores each applied value in its owner's state.
/// </summary>
internal sealed class FloatOptionNode : ParameterizedAction
{
    public FloatOptionNode(BlockSource source) : base(LayoutKind.Float, source)
    {
    }

    /// <inheritdoc />
    internal override void ApplyValue(float value)
    {
        GetOwner().GetState().SetValue(value);
    }
}
