namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// The header a device-independent bitmap starts with; its size tells which layout follows.
    /// </summary>
    public abstract class WmfBitmapBaseHeader
    {
        private int headerSize;

        public int HeaderSize
        {
            get { return this.headerSize; }
            set { this.headerSize = value; }
        }
    }
}
