using System.Runtime.InteropServices;
using GalnoRas.Annotation.Cache;
using GalnoRas.Annotation.Logging;

namespace GalnoRas.Annotation
{
    /// <summary>
    /// Annotator settings
    /// </summary>
    [ComVisible(false)]
    public class AnnotatorSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotatorSettings"/> class.
        /// Create default Annotator settings
        /// </summary>
        public AnnotatorSettings()
        {
        }

        #region Properties

        /// <summary>
        /// Gets or sets Logger instance
        /// </summary>
        public ILogger Logger { get; set; } = NullLogger3.Instance;

        /// <summary>
        /// Gets or sets Cache instance
        /// </summary>
        public ICache Cache { get; set; } = NullCache2.Instance;

        #endregion
    }
}
