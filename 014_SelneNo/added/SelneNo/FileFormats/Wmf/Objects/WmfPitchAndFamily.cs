namespace SelneNo.FileFormats.Wmf.Objects
{
    using SelneNo.FileFormats.Wmf.Consts;

    /// <summary>
    /// The pitch-and-family byte of a WMF or EMF logical font: the pitch in the low four bits, the family in the high
    /// four.
    /// </summary>
    public class WmfPitchAndFamily
    {
        private readonly byte byteData;

        public WmfPitchAndFamily(byte byteData)
        {
            this.byteData = byteData;
        }

        public WmfPitchAndFamily(WmfPitchFont pitch, WmfFamilyFont family)
        {
            this.byteData = (byte)(((int)family << 4) | (int)pitch);
        }

        public byte ByteData
        {
            get { return this.byteData; }
        }

        public byte ToByte()
        {
            return this.byteData;
        }
    }
}
