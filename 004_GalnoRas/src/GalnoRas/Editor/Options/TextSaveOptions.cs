using System.Runtime.InteropServices;
using System.Text;

namespace GalnoRas.Editor.Options
{
    /// <summary>
    /// Contains information about how saving of text works.
    /// </summary>
    [ComVisibleAttribute(false)]
    public sealed class TextSaveOptions: ISaveOptions
    {
        /// <summary>
        /// Gets or sets encoding, which will be used for data output.
        /// </summary>
        public Encoding Encoding { get; set; }

        /// <summary>
        /// Gets or sets value, which indicates whether to add a Unicode bidi mark in
        /// the resulting output
        /// </summary>
        public bool AddBidiMarks { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to preserve table layouts during
        /// conversion to plain text
        /// </summary>
        public bool PreserveTableLayout { get; set; }
    }
}
