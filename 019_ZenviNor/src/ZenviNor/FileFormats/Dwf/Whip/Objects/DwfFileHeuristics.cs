using ZenviNor.FileFormats.Dwf.Whip.Objects.Transform;

namespace ZenviNor.FileFormats.Dwf.Whip.Objects
{
    /// <summary>
    /// Represents a heuristics container for DWF file processing.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DwfFileHeuristics
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DwfFileHeuristics"/> class with default values.
        /// </summary>
        public DwfFileHeuristics()
        {
            // Both switches start off, so a default instance asks for neither W2D handling nor a
            // transform.
            W2dChannel = false;
            ShouldApplyTransform = false;
            // A new instance always starts with a transform object, though the setter accepts any
            // value, including null.
            Transform = new DwfWhipTransform();
        }

        private bool m_W2dChannel;

        /// <summary>
        /// Gets or sets a value indicating whether heuristics specialized for W2D channels should be applied.
        /// This may happen, for example, in the case when buffer is legal, but contains speculative top-level classByte.
        /// </summary>
        public bool W2dChannel { get => m_W2dChannel;  set => m_W2dChannel = value; }

        private bool m_ShouldApplyTransform;

        /// <summary>
        /// Gets or sets a value indicating whether the whip transform should be applied.
        /// </summary>
        public bool ShouldApplyTransform { get => m_ShouldApplyTransform; set => m_ShouldApplyTransform = value; }

        private DwfWhipTransform m_Transform;

        /// <summary>
        /// Gets or sets the whip transform to apply.
        /// </summary>
        public DwfWhipTransform Transform { get => m_Transform; set => m_Transform = value; }

        /// <summary>
        /// Creates a copy of the current <see cref="DwfFileHeuristics"/> instance.
        /// </summary>
        /// <returns>A new <see cref="DwfFileHeuristics"/> instance with the same property values; the transform is shared.</returns>
        public DwfFileHeuristics Clone()
        {
            DwfFileHeuristics newObject = new DwfFileHeuristics();
            newObject.W2dChannel = this.W2dChannel;
            newObject.ShouldApplyTransform = this.ShouldApplyTransform;
            // Assigns whatever Transform holds rather than building a new one, so the default
            // transform made by the constructor is replaced.
            newObject.Transform = this.Transform;

            return newObject;
        }
    }
}
