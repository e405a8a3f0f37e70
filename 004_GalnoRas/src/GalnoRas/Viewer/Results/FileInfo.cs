/*
 * Pairs a file type with a flag saying whether the file is encrypted. The type must be non-null at
 * construction, and Encrypted is false until it is set.
 */
namespace GalnoRas.Viewer.Results 
{
    using System;
    using System.Runtime.InteropServices;

    [Serializable]
    [ComVisible(false)]
    public class FileInfo
    {
        private FileType fileType;
        private bool encrypted;

        public FileInfo(FileType fileType)
        {
            if (fileType == null)
            {
                throw new ArgumentNullException(nameof(fileType));
            }
            this.FileType = fileType;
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

        public bool Encrypted
        {
            get
            {
                return this.encrypted;
            }
            set
            {
                this.encrypted = value;
            }
        }

        /// <summary>
        /// Example: an encrypted file prints as the type's own text followed by "; Encrypted: Yes",
        /// and an unencrypted one ends with "No".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}; Encrypted: {1}", this.FileType, this.Encrypted ? "Yes" : "No");
        }
    }
}
