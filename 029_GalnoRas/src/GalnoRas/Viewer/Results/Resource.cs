using System;

namespace GalnoRas.Viewer.Results
{
    /// <summary>
    /// Resource.
    /// </summary>
    public class Resource
    {
        private string _fileName;
        private bool _nested;

        /// <summary>
        /// Initializes a new instance of the <see cref="Resource"/> class.
        /// </summary>
        public Resource() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Resource"/> class.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="nested">if set to <c>true</c> resource nested in container.</param>
        public Resource(string fileName, bool nested)
        {
            // A null or empty file name is rejected here, but the FileName setter accepts
            // anything.
            if (string.IsNullOrEmpty(fileName)) { 
                throw new ArgumentException(ErrorMessages.GetLabel(), "fileName");
            }

            FileName = fileName;
            Nested = nested;
        }

        /// <summary>
        /// Gets or sets the filename.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether resource is nested in container.
        /// </summary>
        public bool Nested
        {
            get { return _nested; }
            set { _nested = value; }
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // A nested resource gets the Strings.NestedSlash suffix appended. A non-nested
            // resource with a null name returns an empty string rather than null.
            return Nested ? $"{FileName}{Strings.NestedSlash}" : FileName ?? string.Empty;
        }
    }
}
