/*
 * Stores the fields of an extended text-output call on top of the inherited point: the text, its
 * declared length, an option word, a rectangle, a short array and one extra byte. No field is
 * derived from another, so this class does not keep StringLength or the length of Dx in step with
 * Text.
 */
namespace SelneNo.FileFormats.Wmf.Objects
{
    /// <summary>
    /// Defines extended text out.
    /// </summary>
    public class WmfExtTextOut : WmfPointObject
    {
        private int fStringLength;

        public int StringLength
        {
            get { return this.fStringLength; }
            set { this.fStringLength = value; }
        }

        private int fFwOpts;

        public int FwOpts
        {
            get { return this.fFwOpts; }
            set { this.fFwOpts = value; }
        }

        private Rectangle fRectangle;

        public Rectangle Rectangle
        {
            get { return this.fRectangle; }
            set { this.fRectangle = value; }
        }

        private string fString;

        public string Text
        {
            get { return this.fString;  }
            set { this.fString = value; }
        }

        private short[] fDx;

        public short[] Dx
        {
            get { return this.fDx; }
            set { this.fDx = value; }
        }

        private byte fExtendedByte;

        public byte ExtendedByte
        {
            get { return this.fExtendedByte; }
            set { this.fExtendedByte = value; }
        }
    }
}
