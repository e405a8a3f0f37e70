using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Records
{
    /// <summary>
    /// Represents a record that rotates the world-to-page transformation matrix
    /// of the playback device by going through a series of operations.
    /// </summary>
    public sealed class EmfPlusRotateWorldTransform : EmfPlusTerminalServerRecordType
    {
        /// <summary>
        /// Degrees, not radians. Any float is accepted, including negative angles and angles beyond
        /// 360.
        /// </summary>
        private float angle;

        /// <summary>
        /// The angle stays 0 until it is set, which means no rotation.
        /// </summary>
        public EmfPlusRotateWorldTransform(EmfPlusRecord source)
            : base(source)
        {
        }

        /// <summary>
        /// Gets a value indicating whether the specified matrix postmultiply the
        /// existing world-to-page transformation matrix.
        /// </summary>
        public bool PostMultipliedMatrix
        {
            get
            {
                // Uses the same flag position, 13, as the other world-transform records.
                return this.dmna(13);
            }
        }

        /// <summary>
        /// Gets or sets value of the angle in degrees, to rotate the world
        /// space of the playback device.
        /// </summary>
        /// <value>Value specifying the angle, in degrees, to rotate the 
        /// world space of the playback device.</value>
        public float Angle
        {
            get
            {
                return this.angle;
            }
            set
            {
                this.angle = value;
            }
        }
    }
}
