/*
 * Describes one attached file by id, name, path, file type and size in bytes. The three
 * constructors differ in how much the caller supplies: the two shorter ones derive the file type
 * from the name's extension, and the longest takes the type as given and rejects null. The id,
 * name and path must be non-empty at construction, but the public setters accept any value
 * afterwards, so later code cannot assume these checks still hold.
 */
namespace GalnoRas.Viewer.Results 
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;

    [Serializable]
    [ComVisible(false)]
    public class Attachment
    {
        private string id;
        private string fileName;
        private string filePath;
        private FileType fileType;
        private long size;

        public Attachment(string fileName, string filePath)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException(ErrorMessages.NullOrEmptyStringExpected(), "fileName");
            }
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentException(ErrorMessages.NullOrEmptyStringExpected(), "filePath");
            }
            // With only a name and a path, the file name doubles as the id and the size is
            // recorded as 0, so a zero size here does not mean an empty file.
            this.Id = fileName;
            this.FileName = fileName;
            this.FilePath = filePath;
            this.Size = (long) 0;
            // Path.GetExtension keeps the leading dot, so "report.pdf" gives ".pdf". "README"
            // gives an empty string, which maps straight to FileType.Unknown without calling
            // FromExtension.
            string extension = Path.GetExtension(fileName);
            this.FileType = string.IsNullOrEmpty(extension) ? FileType.Unknown : FileType.FromExtension(extension);
        }

        public Attachment(string id, string fileName, string filePath, long size)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentException(ErrorMessages.NullOrEmptyStringExpected(), "id");
            }
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException(ErrorMessages.NullOrEmptyStringExpected(), "fileName");
            }
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentException(ErrorMessages.NullOrEmptyStringExpected(), "filePath");
            }
            this.Id = id;
            this.FileName = fileName;
            this.FilePath = filePath;
            // Size is stored as given; a negative value is not rejected.
            this.Size = size;
            string extension = Path.GetExtension(fileName);
            this.FileType = string.IsNullOrEmpty(extension) ? FileType.Unknown : FileType.FromExtension(extension);
        }

        public Attachment(string id, string fileName, string filePath, FileType fileType, long size)
        {
            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentException(ErrorMessages.NullOrEmptyStringExpected(), "id");
            }
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException(ErrorMessages.NullOrEmptyStringExpected(), "fileName");
            }
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentException(ErrorMessages.NullOrEmptyStringExpected(), "filePath");
            }
            // The type is taken as given rather than derived, so a file name whose extension
            // disagrees with it still keeps the supplied type.
            if (fileType == null)
            {
                throw new ArgumentNullException(nameof(fileType));
            }
            this.Id = id;
            this.FileName = fileName;
            this.FilePath = filePath;
            this.FileType = fileType;
            this.Size = size;
        }

        public string Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        public string FileName
        {
            get
            {
                return this.fileName;
            }
            set
            {
                this.fileName = value;
            }
        }

        public string FilePath
        {
            get
            {
                return this.filePath;
            }
            set
            {
                this.filePath = value;
            }
        }

        public FileType FileType
        {
            get
            {
                return this.fileType;
            }
            set
            {
                this.fileType = value;
            }
        }

        public long Size
        {
            get
            {
                return this.size;
            }
            set
            {
                this.size = value;
            }
        }

        /// <summary>
        /// Builds a one-line summary, and drops the type part when FileType is null, which the
        /// setter allows. Example: name "a.txt", id "7", path "/tmp/a.txt", size 12 gives "a.txt -
        /// {type}; ID: 7; Path: /tmp/a.txt; Size: 12B", with the type shown through its own
        /// ToString.
        /// </summary>
        public override string ToString()
        {
            if (this.FileType != null)
            {
                return string.Format("{0} - {1}; ID: {2}; Path: {3}; Size: {4}B", new object[] { this.FileName, this.FileType, this.Id, this.FilePath, this.Size });
            }
            return string.Format("{0}; ID: {1}; Path: {2}; Size: {3}B", new object[] { this.FileName, this.Id, this.FilePath, this.Size });
        }
    }
}
