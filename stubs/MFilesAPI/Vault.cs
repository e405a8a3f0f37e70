// Stand-in for the M-Files vault API (MFilesAPI): objects, versions and properties held in memory, each file version kept as a file in the vault's folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace MFilesAPI
{
    /// <summary>
    /// A vault in a folder: &lt;folder&gt;/&lt;file ID&gt;/&lt;file version&gt;/&lt;title&gt;.&lt;extension&gt; holds each file version.
    /// The host fills it with PropertyDefOperations.AddPropertyDef and ObjectOperations.CreateObject, and edits objects
    /// between ObjectOperations.CheckOut and CheckIn, as vault scripts do.
    /// </summary>
    public class Vault
    {
        internal const int FileNotFound = 181;

        internal readonly Dictionary<Tuple<int, int>, StoredObject> Objects = new Dictionary<Tuple<int, int>, StoredObject>();
        internal readonly Dictionary<int, StoredObject> FileOwners = new Dictionary<int, StoredObject>();
        internal readonly Dictionary<Tuple<int, int>, string> Contents = new Dictionary<Tuple<int, int>, string>();
        internal readonly Dictionary<int, PropertyDef> PropertyDefs = new Dictionary<int, PropertyDef>();
        internal int LastFileID;

        public Vault(string folder)
        {
            Folder = Path.GetFullPath(folder);
            Directory.CreateDirectory(Folder);
            ObjectFileOperations = new VaultObjectFileOperations(this);
            ObjectOperations = new VaultObjectOperations(this);
            ObjectPropertyOperations = new VaultObjectPropertyOperations(this);
            PropertyDefOperations = new VaultPropertyDefOperations(this);
        }

        public string Folder { get; private set; }
        public VaultObjectFileOperations ObjectFileOperations { get; private set; }
        public VaultObjectOperations ObjectOperations { get; private set; }
        public VaultObjectPropertyOperations ObjectPropertyOperations { get; private set; }
        public VaultPropertyDefOperations PropertyDefOperations { get; private set; }

        /// <summary>
        /// A vault error: a COM error of the interface facility whose low word is the error code.
        /// </summary>
        internal static COMException Error(int code, string message)
        {
            return new COMException(message, unchecked((int)0x80040000) | code);
        }

        internal static COMException Error(string message)
        {
            return new COMException(message, unchecked((int)0x80004005));
        }

        internal StoredObject GetObject(int type, int id)
        {
            StoredObject obj;
            if (!Objects.TryGetValue(Tuple.Create(type, id), out obj))
                throw Error(string.Format("Object ({0}-{1}) not found.", type, id));
            return obj;
        }

        internal StoredVersion GetVersion(ObjVer objVer)
        {
            StoredObject obj = GetObject(objVer.Type, objVer.ID);
            foreach (StoredVersion version in obj.Versions)
            {
                if (version.Version == objVer.Version)
                    return version;
            }
            throw Error(string.Format("Object version ({0}-{1}-{2}) not found.", objVer.Type, objVer.ID, objVer.Version));
        }

        /// <summary>
        /// The latest version of the object, which must be checked out: files change only there.
        /// </summary>
        internal StoredVersion GetCheckedOutVersion(StoredObject obj, ObjVer objVer)
        {
            StoredVersion latest = obj.Latest;
            if (!obj.CheckedOut)
                throw Error(string.Format("The object ({0}-{1}) is not checked out.", obj.Type, obj.ID));
            if (objVer != null && objVer.Version != latest.Version)
                throw Error(string.Format("The object version ({0}-{1}-{2}) is not the checked-out version.", obj.Type, obj.ID, objVer.Version));
            return latest;
        }

        /// <summary>
        /// Stores the content as a new file version: &lt;folder&gt;/&lt;file ID&gt;/&lt;version&gt;/&lt;title&gt;.&lt;extension&gt;.
        /// </summary>
        internal void StoreContent(ObjectFile file, byte[] content)
        {
            string dir = Path.Combine(Folder, file.ID.ToString(), file.Version.ToString());
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, file.GetNameForFileSystem());
            File.WriteAllBytes(path, content);
            Contents[Tuple.Create(file.ID, file.Version)] = path;
        }

        /// <summary>
        /// The content of a file version; error 181 when the version or its stored file is missing.
        /// </summary>
        internal byte[] ReadContent(int fileID, int fileVersion)
        {
            string path;
            if (!Contents.TryGetValue(Tuple.Create(fileID, fileVersion), out path) || !File.Exists(path))
                throw Error(FileNotFound, string.Format("File ({0}-{1}) not found.", fileID, fileVersion));
            return File.ReadAllBytes(path);
        }

        /// <summary>
        /// The stored path of a file version (the host reads results from it).
        /// </summary>
        public string GetFilePath(FileVer fileVer)
        {
            string path;
            if (!Contents.TryGetValue(Tuple.Create(fileVer.ID, fileVer.Version), out path))
                throw Error(FileNotFound, string.Format("File ({0}-{1}) not found.", fileVer.ID, fileVer.Version));
            return path;
        }
    }

    internal class StoredObject
    {
        public int Type;
        public int ID;
        public bool CheckedOut;
        public readonly List<StoredVersion> Versions = new List<StoredVersion>();

        public StoredVersion Latest
        {
            get { return Versions[Versions.Count - 1]; }
        }

        public StoredVersion LatestCheckedIn
        {
            get { return CheckedOut ? (Versions.Count > 1 ? Versions[Versions.Count - 2] : null) : Latest; }
        }

        public ObjVer ObjVer(StoredVersion version)
        {
            ObjVer objVer = new ObjVer();
            objVer.SetIDs(Type, ID, version.Version);
            return objVer;
        }
    }

    internal class StoredVersion
    {
        public int Version;
        public List<ObjectFile> Files = new List<ObjectFile>();
        public PropertyValues Properties = new PropertyValues();
    }
}
