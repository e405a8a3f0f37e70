/*
 * Image formats by code; values are sparse, jumping from 7 to 66, and Unknown is 0.
 */
namespace Aspose.Cells.GridDesktop.Data
{
    using System.ComponentModel;

    public enum GridImageType
    {
        Unknown = 0,
        Emf = 2,
        Wmf = 3,
        Pict = 4,
        Jpeg = 5,
        Png = 6,
        Bmp = 7,
        Gif = 66,
        Tiff = 67,
        Svg = 68,
        Svm = 69,
        /// <summary>
        /// Gltf is hidden from property grids and editor completion, yet still usable from code.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        Gltf = 70,
    }
}
