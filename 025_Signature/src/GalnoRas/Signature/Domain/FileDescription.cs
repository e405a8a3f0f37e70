using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Globalization;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Represents primary file properties
    /// </summary>
    public class FileDescription
    {
        #region Private Fields

        /// <summary>
        /// Exists has no public setter, and only Initialize changes it. Setting GUID later does not
        /// refresh Name, Size, the dates or Exists.
        /// </summary>
        private string guid;
        private string name;
        private long size;
        private DateTime lastModified;
        private DateTime created;
        private PathType type;
        private bool exists;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FileDescription" /> class.
        /// </summary>
        /// <param name="guid">The guid path for document.</param>
        public FileDescription(string guid)
        {
            this.Initialize(guid);
        }
        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets the GUID.
        /// </summary>
        /// <value>The GUID.</value>
        public string GUID
        {
            get { return this.guid; }
            set { this.guid = value; }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// Gets or sets the size.
        /// </summary>
        /// <value>The size.</value>
        public long Size
        {
            get { return this.size; }
            set { this.size = value; }
        }

        /// <summary>
        /// Gets or sets the last modified.
        /// </summary>
        /// <value>The last modified.</value>
        public DateTime LastModified
        {
            get { return this.lastModified; }
            set { this.lastModified = value; }
        }

        /// <summary>
        /// Gets or sets the created.
        /// </summary>
        /// <value>The created.</value>
        public DateTime Created
        {
            get { return this.created; }
            set { this.created = value; }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public PathType FileType
        {
            get { return this.type; }
            set { this.type = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="FileDescription"/> exists.
        /// </summary>
        /// <value><c>true</c> if exists; otherwise, <c>false</c>.</value>
        public bool Exists
        {
            get { return this.exists; }
        }

        /// <summary>
        /// Sets the exists flag
        /// </summary>
        /// <param name="value">Flag value</param>
        private void SetExistsFlag(bool value)
        {
            this.exists = value;
        }
        #endregion

        #region Extended Properties

        /// <summary>
        /// File name without the extension.
        /// </summary>
        /// <value>File name without directory and extension.</value>
        public string BaseName
        {
            // Example: a Name of "Report.PDF" gives "Report", and an empty Name gives an empty
            // string.
            get { return Path.GetFileNameWithoutExtension(this.Name); }
        }

        /// <summary>
        /// File format extension without the "." character.
        /// </summary>
        /// <value>File extension without the "." character.</value>
        public string Extension
        {
            get
            {
                // Example: "Report.PDF" gives "pdf", "data.tar.gz" gives "gz", and a name without
                // an extension gives "". Lower-casing uses the invariant culture, so the result
                // does not depend on the current locale. A null Name makes this throw, because
                // Path.GetExtension then returns null.
                return Path.GetExtension(this.Name).
                    ToLower(CultureInfo.InvariantCulture).
                    TrimStart(new char[] { '.' });
            }
        }
        #endregion

        #region Implicit Operators

        /// <summary>
        /// Performs an implicit conversion from <see cref="System.String"/> to <see cref="GalnoRas.Signature.Domain.FileDescription"/>.
        /// </summary>
        /// <param name="guid">The GUID.</param>
        /// <returns>The result of the conversion.</returns>
        public static implicit operator FileDescription(string guid)
        {
            // The conversion runs Initialize, so assigning a string path queries the file system.
            return new FileDescription(guid);
        }
        #endregion

        #region Internal Methods

        internal void Initialize(string guid)
        {
            this.GUID = guid;
            // These defaults hold unless the path is local and the file exists: Name empty, Size 0
            // and Exists false. For paths that are not local, both dates stay DateTime.MinValue.
            this.Name = string.Empty;
            this.SetExistsFlag(false);
            this.Size = 0;
            this.FileType = PathUtility.GetPathType(this.GUID);
            if (this.FileType == PathType.LocalPath)
            {
                // File.Exists returns false for a missing file and for one it cannot check. In
                // both cases the dates fall back to the current local time.
                this.SetExistsFlag(File.Exists(guid));
                this.LastModified = DateTime.Now;
                this.Created = DateTime.Now;
                if (this.Exists)
                {
                    FileInfo file = new FileInfo(guid);
                    // FileInfo supplies these times in local time. Name keeps the file name with
                    // its extension but without the directory.
                    this.LastModified = file.LastWriteTime;
                    this.Created = file.CreationTime;
                    this.Size = file.Length;
                    this.Name = Path.GetFileName(guid);
                }
            }
        }
        #endregion
    }
}
