/// <summary>
/// Defines the <see cref="PayloadReader9" />
/// </summary>
internal sealed class PayloadReader9 : RecordParserBase
{
        #region Methods

    /// <summary>
    /// The ReadPayload
    /// </summary>
    /// <param name="a">The <see cref="System.IO.BinaryReader"/></param>
    /// <returns>The <see cref="KindedBase"/></returns>
    internal override KindedBase ReadPayload(System.IO.BinaryReader a)
    {
        RecordSet2 b = new RecordSet2();
        b.axkg(a.ReadUInt32());

        // Both lengths come from axkf() after axkg takes the leading UInt32; singles precede
        // nested records in the stream, so keep this order.
        uint c = b.axkf();
        b.axke(BinaryReadHelpers.ReadSingleArray(c, a));

        uint d = b.axkf();
        b.SetItems(RecordArrayReaders.ReadRecordArray(d, a));

        return b;
    }

        #endregion
}
