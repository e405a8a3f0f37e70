namespace SelneNo.FileFormats.Emf.Emf.Objects
{
    using SelneNo.FileFormats.Emf.Emf.Consts;

    /// <summary>
    /// The text of an EMF text record: its reference point, character count, options, clipping rectangle, the string,
    /// the character spacings and the glyph indices.
    /// </summary>
    public class EmfText : MetaObject
    {
        private Point reference;
        private int chars;
        private EmfExtTextOutOptions options;
        private Rectangle rectangle;
        private string stringBuffer;
        private int[] dxBuffer;
        private int[] glyphIndexBuffer;

        public Point Reference
        {
            get { return this.reference; }
            set { this.reference = value; }
        }

        public int Chars
        {
            get { return this.chars; }
            set { this.chars = value; }
        }

        public EmfExtTextOutOptions Options
        {
            get { return this.options; }
            set { this.options = value; }
        }

        public Rectangle Rectangle
        {
            get { return this.rectangle; }
            set { this.rectangle = value; }
        }

        public string StringBuffer
        {
            get { return this.stringBuffer; }
            set { this.stringBuffer = value; }
        }

        public int[] DxBuffer
        {
            get { return this.dxBuffer; }
            set { this.dxBuffer = value; }
        }

        public int[] GlyphIndexBuffer
        {
            get { return this.glyphIndexBuffer; }
            set { this.glyphIndexBuffer = value; }
        }
    }
}
