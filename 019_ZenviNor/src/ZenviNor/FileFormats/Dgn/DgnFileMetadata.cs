namespace ZenviNor.FileFormats.Dgn
{
    using ZenviNor.ImageOptions;

    /// <summary>
    /// Represents the file metadata
    /// </summary>
    public class DgnFileMetadata
    {
        /// <summary>
        /// A plain holder filled by the reader; no field is set by default, so ColorTable and
        /// OriginPoint stay null and Scale stays 0 until assigned.
        /// </summary>
        private DgnFileVersion version;
        private bool is3D;
        private DgnPoint originPoint;
        private double scale;
        /// <summary>
        /// The array is kept as given, not copied, so changes made through it after assignment show
        /// up here.
        /// </summary>
        private Color[] colorTable;
        private UnitType unitType;

        /// <summary>
        /// Gets or sets the version
        /// </summary>
        public DgnFileVersion Version { get => version; set => version = value; }
        /// <summary>
        /// Gets or sets a value indicating whether this file is 3D
        /// </summary>
        public bool Is3D { get => is3D; set => is3D = value; }
        /// <summary>
        /// Gets or sets the origin point
        /// </summary>
        public DgnPoint OriginPoint { get => originPoint; set => originPoint = value; }
        /// <summary>
        /// Gets or sets the scale
        /// </summary>
        public double Scale { get => scale; set => scale = value; }
        /// <summary>
        /// Gets or sets the color table
        /// </summary>
        public Color[] ColorTable { get => colorTable; set => colorTable = value; }
        /// <summary>
        /// Gets or sets the type of the unit
        /// </summary>
        public UnitType UnitType { get => unitType; set => unitType = value; }
    }
}
