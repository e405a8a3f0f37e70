// Stand-in for the M-Files vault API's file operations: file versions read from and written to the vault's folder.
using System;
using System.Collections.Generic;
using System.IO;

namespace MFilesAPI
{
    public class VaultObjectFileOperations
    {
        private readonly Vault _v;
        private readonly Dictionary<int, MemoryStream> _uploads = new Dictionary<int, MemoryStream>();
        private readonly Dictionary<int, byte[]> _downloads = new Dictionary<int, byte[]>();
        private int _lastSession;

        internal VaultObjectFileOperations(Vault vault)
        {
            _v = vault;
        }

        /// <summary>
        /// The files of an object version (a 1-based collection).
        /// </summary>
        public ObjectFiles GetFiles(ObjVer objVer)
        {
            ObjectFiles files = new ObjectFiles();
            foreach (ObjectFile file in _v.GetVersion(objVer).Files)
                files.Add(file.Clone());
            return files;
        }

        /// <summary>
        /// Adds a file (version 1) to the checked-out version of the object.
        /// </summary>
        public FileVer AddFile(ObjVer objVer, string title, string extension, string sourcePath)
        {
            StoredObject obj = _v.GetObject(objVer.Type, objVer.ID);
            StoredVersion version = _v.GetCheckedOutVersion(obj, objVer);
            ObjectFile file = new ObjectFile(++_v.LastFileID, 1, title, extension);
            _v.StoreContent(file, File.ReadAllBytes(sourcePath));
            _v.FileOwners[file.ID] = obj;
            version.Files.Add(file);
            return file.FileVer;
        }

        /// <summary>
        /// The file's version in the latest version of its object (the last checked-in one unless allowCheckedOut).
        /// </summary>
        public FileVer GetLatestFileVersion(int fileID, bool allowCheckedOut)
        {
            StoredObject obj;
            if (!_v.FileOwners.TryGetValue(fileID, out obj))
                throw Vault.Error(Vault.FileNotFound, string.Format("File {0} not found.", fileID));
            StoredVersion version = allowCheckedOut ? obj.Latest : obj.LatestCheckedIn;
            ObjectFile file = version == null ? null : version.Files.Find(f => f.ID == fileID);
            if (file == null)
                throw Vault.Error(Vault.FileNotFound, string.Format("File {0} not found.", fileID));
            return file.FileVer;
        }

        /// <summary>
        /// Gives a file of the checked-out object version a new title and extension; the extension changes only when
        /// allowExtensionChange is set.
        /// </summary>
        public void RenameFile(ObjVer objVer, FileVer fileVer, string title, string extension, bool allowExtensionChange)
        {
            ObjectFile file = CheckedOutFile(fileVer.ID, fileVer.Version);
            if (!allowExtensionChange && !string.Equals(file.Extension, extension, StringComparison.OrdinalIgnoreCase))
                throw Vault.Error(string.Format("The extension of file {0} may not change.", fileVer.ID));
            _v.GetCheckedOutVersion(_v.FileOwners[fileVer.ID], objVer);
            string stored = _v.GetFilePath(fileVer);
            file.Title = title;
            file.Extension = extension;
            _v.StoreContent(file, File.ReadAllBytes(stored));
            if (stored != _v.GetFilePath(fileVer))
                File.Delete(stored);
        }

        /// <summary>
        /// Replaces the content of a file of a checked-out object with a local file, as the file's next version;
        /// fileVersion must be the file's latest version.
        /// </summary>
        public void UploadFile(int fileID, int fileVersion, string sourcePath)
        {
            Commit(fileID, fileVersion, File.ReadAllBytes(sourcePath));
        }

        public int UploadFileBlockBegin()
        {
            int id = ++_lastSession;
            _uploads[id] = new MemoryStream();
            return id;
        }

        /// <summary>
        /// Writes one block of an upload at its offset.
        /// </summary>
        public void UploadFileBlock(int uploadID, long fileSize, long offset, byte[] block)
        {
            MemoryStream upload = Upload(uploadID);
            upload.Position = offset;
            upload.Write(block, 0, block.Length);
        }

        /// <summary>
        /// Ends an upload: its bytes (fileSize of them) become the next version of the file.
        /// </summary>
        public void UploadFileCommit(int uploadID, int fileID, int fileVersion, long fileSize)
        {
            MemoryStream upload = Upload(uploadID);
            _uploads.Remove(uploadID);
            if (upload.Length != fileSize)
                throw Vault.Error(string.Format("Upload {0} holds {1} bytes, not {2}.", uploadID, upload.Length, fileSize));
            Commit(fileID, fileVersion, upload.ToArray());
        }

        /// <summary>
        /// Starts reading a file version in blocks; error 181 when the file version or its content is missing.
        /// </summary>
        public FileDownloadSession DownloadFileInBlocks_Begin(int fileID, int fileVersion)
        {
            byte[] content = _v.ReadContent(fileID, fileVersion);
            int id = ++_lastSession;
            _downloads[id] = content;
            return new FileDownloadSession(id, content.Length);
        }

        /// <summary>
        /// Reads up to blockSize bytes at offset; the session ends with the block that reaches the end of the file.
        /// </summary>
        public byte[] DownloadFileInBlocks_ReadBlock(int downloadID, int blockSize, long offset)
        {
            byte[] content;
            if (!_downloads.TryGetValue(downloadID, out content))
                throw Vault.Error(string.Format("Download {0} not found.", downloadID));
            int count = (int)Math.Max(0, Math.Min(blockSize, content.Length - offset));
            byte[] block = new byte[count];
            Array.Copy(content, offset, block, 0, count);
            if (offset + count >= content.Length)
                _downloads.Remove(downloadID);
            return block;
        }

        private MemoryStream Upload(int uploadID)
        {
            MemoryStream upload;
            if (!_uploads.TryGetValue(uploadID, out upload))
                throw Vault.Error(string.Format("Upload {0} not found.", uploadID));
            return upload;
        }

        private ObjectFile CheckedOutFile(int fileID, int fileVersion)
        {
            StoredObject obj;
            if (!_v.FileOwners.TryGetValue(fileID, out obj))
                throw Vault.Error(Vault.FileNotFound, string.Format("File {0} not found.", fileID));
            ObjectFile file = _v.GetCheckedOutVersion(obj, null).Files.Find(f => f.ID == fileID);
            if (file == null)
                throw Vault.Error(Vault.FileNotFound, string.Format("File {0} not found.", fileID));
            if (file.Version != fileVersion)
                throw Vault.Error(string.Format("File ({0}-{1}) is not the latest version of the file ({2}).", fileID, fileVersion, file.Version));
            return file;
        }

        private void Commit(int fileID, int fileVersion, byte[] content)
        {
            ObjectFile file = CheckedOutFile(fileID, fileVersion);
            file.Version = fileVersion + 1;
            _v.StoreContent(file, content);
        }
    }

    /// <summary>
    /// A started block download: its ID and the file's size in bytes.
    /// </summary>
    public class FileDownloadSession
    {
        internal FileDownloadSession(int downloadID, long fileSize)
        {
            DownloadID = downloadID;
            FileSize = fileSize;
        }

        public int DownloadID { get; private set; }
        public long FileSize { get; private set; }
    }
}
