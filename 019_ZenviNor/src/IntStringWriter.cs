/// <summary>
/// Writes the integer as invariant-culture text, so the output never depends on the current
/// culture; writeAttribute is ignored.
/// </summary>
internal sealed class IntStringWriter : ValueBase2<int>
{
    #region Methods

    public override void Write(FbxAsciiWriter writer, bool writeAttribute)
    {
        writer.WriteText(this.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }
    #endregion
}
