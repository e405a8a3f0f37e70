namespace ZenviNor.FileFormats.Cad.Dwg.VbaProject
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Defines the <see cref="VbaProjectData" />
    /// </summary>
    [ComVisible(false)]
    public class VbaProjectData
    {
        /// <summary>
        /// Defines the vbaData
        /// </summary>
        private byte[] vbaData;

        /// <summary>
        /// Gets or sets the VbaData
        /// </summary>
        public byte[] VbaData
        {
            // The array reference is kept as given; it is not copied and may be null.
            get { return vbaData; }
            set { vbaData = value; }
        }
    }
}
