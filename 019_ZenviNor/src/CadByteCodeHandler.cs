/// <seealso cref="CadByteCodeHandler" />
/// <seealso cref="XRecordWriter" />
internal sealed class CadByteCodeHandler : XRecordWriter
{
    #region Methods

    #region Protected Methods

    /// <summary>
    /// Codes 280 through 289 take a single byte: only the first byte of the value's binary data is
    /// appended, so code 285 writes one byte. Every other code goes to the base writer unchanged.
    /// </summary>
    protected override void WriteCodeValue(ZenviNor.FileFormats.Cad.CadCodeValue codeValue)
    {
        if (codeValue.Code >= 280 && codeValue.Code <= 289)
        {
            // single byte value
            var vBinVal = codeValue.GetBinaryData();
            byte[] vBuf;
            vBuf = new byte[] { vBinVal[0] };
            AppendBytes(vBuf);
        }
        else
            base.WriteCodeValue(codeValue);
    }

    #endregion Protected Methods

    #endregion Methods
}
