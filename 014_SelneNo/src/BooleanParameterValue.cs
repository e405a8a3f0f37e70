/// <summary>
/// Holds an option value of the <see cref="bool"/> type.
/// </summary>
[Marker]
internal sealed class BooleanParameterValue : OptionBase<bool>
{
    public BooleanParameterValue(OptionSource objectModelCondition)
    {
        this.arqk = objectModelCondition;
    }

    public override void LoadValue(IValueReader evaluator)
    {
        // This reads a bool from the reader.
        this.Value = evaluator.__n806e98f229343b480bf40907();
    }

    internal override object GetBoxedValue() { return this.Value; }
}
