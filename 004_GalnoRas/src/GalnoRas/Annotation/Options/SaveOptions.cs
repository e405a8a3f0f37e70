using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Annotation.Options
{
    /// <summary>
    /// Defines document saving options.
    /// </summary>
    [ComVisible(false)]
    public class SaveOptions
    {
        /// <summary>
        /// All annotation types are exported unless this is narrowed.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private AnnotationType annotationType = AnnotationType.All;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool onlyAnnotatedPages;
        /// <summary>
        /// Page numbers start at 1.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int firstPage = 1;
        /// <summary>
        /// Defaults to -1. No setter here checks it against FirstPage.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int lastPage = -1;
        /// <summary>
        /// Null by default, like LoadOptions.Version.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object version;

        /// <summary>
        /// Gets or sets types of annotations which will be exported
        /// </summary>
        public AnnotationType AnnotationTypes
        {
            get { return annotationType; }
            set { annotationType = value; }
        }

        /// <summary>
        /// Gets or sets pages will be exported.
        /// If values is true - only pages with annotations will be exported
        /// </summary>
        public bool OnlyAnnotatedPages
        {
            get { return onlyAnnotatedPages; }
            // False by default, so every page in the range is exported.
            set { onlyAnnotatedPages = value ; }
        }

        /// <summary>
        /// Gets or sets start page number for exporting
        /// </summary>
        public int FirstPage
        {
            get { return firstPage; }
            set { firstPage = value; }
        }

        /// <summary>
        /// Gets or sets finish page number for exporting
        /// </summary>
        public int LastPage
        {
            get { return lastPage; }
            set { lastPage = value; }
        }

        /// <summary>
        /// Gets or sets version of the annotations
        /// </summary>
        public object Version
        {
            get { return version; }
            set { version = value; }
        }
    }
}
