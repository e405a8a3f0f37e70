using System.Drawing.Imaging;

namespace ZenbeMex
{
    /// <summary>
    /// Specifies direction of text searching from Find and Replace methods.
    /// </summary>
    public enum FindReplaceDirection
    {
        /// <summary>
        /// Forward search direction (from document beginning to the end).
        /// </summary>
        Forward = 0,
        /// <summary>
        /// Backward search direction (from document end to beginning).
        /// </summary>
        Backward
    }
}
