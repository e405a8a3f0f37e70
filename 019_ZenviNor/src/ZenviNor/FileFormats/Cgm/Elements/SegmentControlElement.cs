namespace ZenviNor.FileFormats.Cgm.Elements
{
    /// <summary>
    /// Segment control elements.
    /// </summary>
    public enum SegmentControlElement
    {
        /// <summary>
        /// Copy segment attribute.
        /// </summary>
        COPY_SEGMENT = 1,

        /// <summary>
        /// Inheritance filter attribute.
        /// </summary>
        INHERITANCE_FILTER = 2,

        /// <summary>
        /// Clipping inheritance attribute.
        /// </summary>
        CLIP_INHERITANCE = 3,

        /// <summary>
        /// Segment transformation attribute.
        /// </summary>
        SEGMENT_TRANSFORMATION = 4,

        /// <summary>
        /// Segment highlighting attribute.
        /// </summary>
        SEGMENT_HIGHLIGHTING = 5,

        /// <summary>
        /// Segment display priority attribute.
        /// </summary>
        SEGMENT_DISPLAY_PRIORITY = 6,

        /// <summary>
        /// Segment pick priority attribute.
        /// </summary>
        SEGMENT_PICK_PRIORITY = 7,
    }
}
