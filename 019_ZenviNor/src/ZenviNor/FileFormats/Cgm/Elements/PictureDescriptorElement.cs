/*
 * Picture descriptor element ids 1 to 20 are held as explicit values, with 0 unused, so a read id
 * casts directly; 8 gives DEVICE_VIEWPORT.
 */
namespace ZenviNor.FileFormats.Cgm.Elements
{
    /// <summary>
    /// Picture descriptor elements
    /// </summary>
    public enum PictureDescriptorElement
    {
        /// <summary>
        /// An id above 20 casts without error but matches no named member; Enum.IsDefined tells
        /// such values apart.
        /// </summary>
        UNUSED_0 = 0,
        SCALING_MODE = 1,
        COLOUR_SELECTION_MODE = 2,
        LINE_WIDTH_SPECIFICATION_MODE = 3,
        MARKER_SIZE_SPECIFICATION_MODE = 4,
        EDGE_WIDTH_SPECIFICATION_MODE = 5,
        VDC_EXTENT = 6,
        BACKGROUND_COLOUR = 7,
        DEVICE_VIEWPORT = 8,
        DEVICE_VIEWPORT_SPECIFICATION_MODE = 9,
        DEVICE_VIEWPORT_MAPPING = 10,
        LINE_REPRESENTATION = 11,
        MARKER_REPRESENTATION = 12,
        TEXT_REPRESENTATION = 13,
        FILL_REPRESENTATION = 14,
        EDGE_REPRESENTATION = 15,
        INTERIOR_STYLE_SPECIFICATION_MODE = 16,
        LINE_AND_EDGE_TYPE_DEFINITION = 17,
        HATCH_STYLE_DEFINITION = 18,
        GEOMETRIC_PATTERN_DEFINITION = 19,
        APPLICATION_STRUCTURE_DIRECTORY = 20,
    }
}
