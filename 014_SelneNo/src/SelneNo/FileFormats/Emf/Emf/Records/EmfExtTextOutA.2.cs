/*
 * Holds the fields of an EMF ANSI extended text-out record: a bounds rectangle, a graphics mode,
 * two float scale factors and the text object. It matches EmfExtTextOutW member for member, apart
 * from the record type passed to the base and the name of the text property.
 */
namespace SelneNo.FileFormats.Emf.Emf.Records
{
    using SelneNo.FileFormats.Emf.Emf.Consts;
    using SelneNo.FileFormats.Emf.Emf.Objects;

    public sealed class EmfExtTextOutA : EmfDrawingRecordType
    {
        private Rectangle bounds;

        private EmfGraphicsMode iGraphicsMode;

        /// <summary>
        /// Horizontal and vertical scale are separate floats, ExScale and EyScale. Their setters
        /// store whatever is given, with no range check.
        /// </summary>
        private float exScale;

        private float eyScale;

        private EmfText aEmrText;

        public EmfExtTextOutA(EmfRecord source) : base(source)
        {
        }

        public EmfExtTextOutA() : base(EmfRecordType.EMR_EXTTEXTOUTA)
        {
        }

        public Rectangle Bounds
        {
            get { return this.bounds; }
            set { this.bounds = value; }
        }

        public EmfGraphicsMode IGraphicsMode
        {
            get { return this.iGraphicsMode; }
            set { this.iGraphicsMode = value; }
        }

        public float ExScale
        {
            get { return this.exScale; }
            set { this.exScale = value; }
        }

        public float EyScale
        {
            get { return this.eyScale; }
            set { this.eyScale = value; }
        }

        public EmfText AEmrText
        {
            get { return this.aEmrText; }
            set { this.aEmrText = value; }
        }
    }
}
