// Stand-in for the M-Files vault API's object and file identifiers and file lists.
using System.Collections;
using System.Collections.Generic;

namespace MFilesAPI
{
    public class ObjID
    {
        public int Type { get; set; }
        public int ID { get; set; }

        public void SetIDs(int objType, int id)
        {
            Type = objType;
            ID = id;
        }
    }

    public class ObjVer
    {
        private ObjID _objID = new ObjID();

        public ObjID ObjID
        {
            get { return _objID; }
        }

        public int Type
        {
            get { return _objID.Type; }
        }

        public int ID
        {
            get { return _objID.ID; }
        }

        public int Version { get; set; }

        public void SetIDs(int objType, int id, int version)
        {
            _objID.SetIDs(objType, id);
            Version = version;
        }
    }

    public class FileVer
    {
        public int ID { get; set; }
        public int Version { get; set; }

        public FileVer Clone()
        {
            return new FileVer { ID = ID, Version = Version };
        }

        public override string ToString()
        {
            return ID + "-" + Version;
        }
    }

    /// <summary>
    /// A file of an object version; Extension carries no leading dot.
    /// </summary>
    public class ObjectFile
    {
        internal ObjectFile(int id, int version, string title, string extension)
        {
            ID = id;
            Version = version;
            Title = title;
            Extension = extension;
        }

        public int ID { get; private set; }
        public int Version { get; internal set; }
        public string Title { get; internal set; }
        public string Extension { get; internal set; }

        public FileVer FileVer
        {
            get { return new FileVer { ID = ID, Version = Version }; }
        }

        public string GetNameForFileSystem()
        {
            return string.IsNullOrEmpty(Extension) ? Title : Title + "." + Extension;
        }

        internal ObjectFile Clone()
        {
            return new ObjectFile(ID, Version, Title, Extension);
        }
    }

    /// <summary>
    /// The files of an object version, indexed from 1.
    /// </summary>
    public class ObjectFiles : IEnumerable<ObjectFile>
    {
        private readonly List<ObjectFile> _items = new List<ObjectFile>();

        public int Count
        {
            get { return _items.Count; }
        }

        public ObjectFile this[int index]
        {
            get { return _items[index - 1]; }
        }

        internal void Add(ObjectFile file)
        {
            _items.Add(file);
        }

        public IEnumerator<ObjectFile> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
