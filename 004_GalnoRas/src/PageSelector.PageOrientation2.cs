internal sealed partial class PageSelector
{
    internal partial struct PageSizeValue
    {
        /// <summary>
        /// Absent is 0, so a zero orientation means none was given. Names are lowercased before
        /// being written.
        /// </summary>
        internal enum PageOrientation2
        {
            Absent = 0,
            Portrait = 1,
            Landscape = 2,
        }
    }
}
