/*
 * Types for reading GLB accessor and buffer data. AttributeFormatTuple groups a dimension, an
 * encoding and a normalized flag in internal fields, typed by the enums below.
 */
namespace ZenviNor.FileFormats.GLB
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public struct AttributeFormatTuple
    {
        internal DimensionType Dimension;
        internal EncodingType Encoding;
        internal bool Normalized;
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public enum BufferMode
    {
        /// <summary>
        /// Both values are GL buffer target codes, and no member is 0, so a default BufferMode is
        /// unnamed.
        /// </summary>
        ARRAY_BUFFER = 34962,
        ELEMENT_ARRAY_BUFFER = 34963
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public enum CameraType
    {
        perspective = 0,
        orthographic = 1
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public enum DimensionType
    {
        SCALAR = 0,
        VEC2 = 1,
        VEC3 = 2,
        VEC4 = 3,
        MAT2 = 4,
        MAT3 = 5,
        MAT4 = 6,
        CUSTOM = 7
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public enum EncodingType
    {
        /// <summary>
        /// EncodingType has no zero member and skips 5124, so casting 0 or 5124 gives an unnamed
        /// value.
        /// </summary>
        BYTE = 5120,
        UNSIGNED_BYTE = 5121,
        SHORT = 5122,
        UNSIGNED_SHORT = 5123,
        UNSIGNED_INT = 5125,
        FLOAT = 5126
    }
}
