using System;
using System.IO;

namespace GalnoRas.Viewer.Results
{
    /// <summary>
    /// Document attachment result.
    /// </summary>
    [Serializable]
    public class Attachment
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="Attachment"/> class.
        /// </summary>
        public Attachment() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Attachment"/> class.
        /// </summary>
        /// <param name="fileName">Attachment file name without full path.</param>
        /// <param name="filePath">Attachment file content path.</param>
        public Attachment(string fileName, string filePath)
        {
            // A null or empty name is rejected because this overload also uses it as Id and reads
            // the file type from its extension.
            if (string.IsNullOrEmpty(fileName)) { 
                throw new ArgumentException(ErrorMessages.GetLabel(), "fileName"); }
            if (string.IsNullOrEmpty(filePath)) { 
                throw new ArgumentException(ErrorMessages.GetLabel(), "filePath");
            }

            // This overload has no separate id, so Id is the file name.
            Id = fileName;
            FileName = fileName;
            FilePath = filePath;
            // This overload takes no size, so Size is recorded as 0.
            Size = 0;

            // Path.GetExtension keeps the leading dot, e.g. "report.docx" gives ".docx". A name
            // with no extension gives an empty string, which maps to Unknown without calling
            // FromExtension.
            var ext = Path.GetExtension(fileName);
            FileType = string.IsNullOrEmpty(ext) ? FileType.Unknown : FileType.FromExtension(ext);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Attachment"/> class.
        /// </summary>
        /// <param name="id">Attachment Id.</param>
        /// <param name="fileName">Attachment file name without full path.</param>
        /// <param name="filePath">Attachment file content path.</param>
        /// <param name="size">Attachment file size in bytes</param>
        public Attachment(string id, string fileName, string filePath, long size)
        {
            // Arguments are checked in order id, fileName, filePath, so the exception names the
            // first invalid one.
            if (string.IsNullOrEmpty(id)) { 
                throw new ArgumentException(ErrorMessages.GetLabel(), "id");
            }
            if (string.IsNullOrEmpty(fileName)) { 
                throw new ArgumentException(ErrorMessages.GetLabel(), "fileName");
            }
            if (string.IsNullOrEmpty(filePath)) { 
                throw new ArgumentException(ErrorMessages.GetLabel(), "filePath");
            }

            Id = id;
            FileName = fileName;
            FilePath = filePath;
            // Size is stored as given, and zero or negative values are accepted.
            Size = size;

            var ext = Path.GetExtension(fileName);
            FileType = string.IsNullOrEmpty(ext) ? FileType.Unknown : FileType.FromExtension(ext);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Attachment"/> class.
        /// </summary>
        /// <param name="id">Attachment Id.</param>
        /// <param name="fileName">Attachment file name without full path.</param>
        /// <param name="filePath">Attachment file content path.</param>
        /// <param name="fileType">Attachment file type</param>
        /// <param name="size">Attachment file size in bytes.</param>
        public Attachment(string id, string fileName, string filePath, FileType fileType, long size)
        {
            if (string.IsNullOrEmpty(id)) { 
                throw new ArgumentException(ErrorMessages.GetLabel(), "id");
            }
            if (string.IsNullOrEmpty(fileName)) { 
                throw new ArgumentException(ErrorMessages.GetLabel(), "fileName");
            }
            if (string.IsNullOrEmpty(filePath)) { 
                throw new ArgumentException(ErrorMessages.GetLabel(), "filePath");
            }
            // This overload takes the file type as given instead of reading it from the extension,
            // so it must not be null.
            if (fileType == null) { 
                throw new ArgumentNullException("fileType");
            }

            Id = id;
            FileName = fileName;
            FilePath = filePath;
            FileType = fileType;
            Size = size;
        }

        /// <summary>
        /// Gets or sets the attachment identifier.
        /// </summary>
        /// <value>
        /// The attachment identifier.
        /// </value>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the attachment name.
        /// </summary>
        /// <value>
        /// The attachment name.
        /// </value>
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets the attachment content path.
        /// </summary>
        /// <value>
        /// The attachment content path.
        /// </value>
        public string FilePath { get; set; }

        /// <summary>
        /// Gets or sets the type of the file.
        /// </summary>
        /// <value>The type of the file.</value>
        public FileType FileType { get; set; }

        /// <summary>
        /// Gets or sets the size.
        /// </summary>
        /// <value>
        /// The size.
        /// </value>
        public long Size { get; set; }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // FileType can be null after the parameterless constructor or a setter, and then it is
            // left out of the text.
            return FileType != null 
                ? $"Id: '{Id}', FileName: '{FileName}', FileType: '{FileType}', Path: '{FilePath}', Size: '{Size}'" 
                : $"Id: '{Id}', FileName: '{FileName}', Path: '{FilePath}', Size: '{Size}'";
        }
    }
}
