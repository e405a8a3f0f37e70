namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    using SelneNo.FileFormats.Emf.EmfPlus.Consts;

    /// <summary>
    /// The graphics version of EMF+ data: the metafile signature (upper 20 bits) and the version (lower 12 bits).
    /// </summary>
    public class EmfPlusGraphicsVersion
    {
        private int metafileSignature;
        private EmfPlusGraphicsVersionEnum graphicsVersion;

        public int MetafileSignature
        {
            get { return this.metafileSignature; }
            set { this.metafileSignature = value; }
        }

        public EmfPlusGraphicsVersionEnum GraphicsVersion
        {
            get { return this.graphicsVersion; }
            set { this.graphicsVersion = value; }
        }
    }
}
