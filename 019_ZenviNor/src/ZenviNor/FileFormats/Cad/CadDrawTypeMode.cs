using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad
{
    /// <summary>
    /// Draw type mode for AutoCad drawings entities
    /// </summary>
    [ComVisible(false)]
    public enum CadDrawTypeMode
    {
        /// <summary>
        /// All AutoCad document objects have layer color. They use fixed colors.
        /// </summary>
        UseDrawColor = 0,
        /// <summary>
        /// AutoCad document object colors are considered in the drawing.
        /// </summary>
        UseObjectColor = 1,
    }
}
