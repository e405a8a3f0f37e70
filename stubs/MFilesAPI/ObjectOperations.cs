// Stand-in for the M-Files vault API's object, property and property definition operations, on the in-memory objects of the vault.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace MFilesAPI
{
    public class VaultObjectOperations
    {
        private readonly Vault _v;
        private readonly Dictionary<int, int> _lastIDs = new Dictionary<int, int>();

        internal VaultObjectOperations(Vault vault)
        {
            _v = vault;
        }

        /// <summary>
        /// Creates a checked-in object (version 1) of the given type, holding copies of the local files; each file's
        /// title is its name without the extension.
        /// </summary>
        public ObjectVersion CreateObject(int objectType, PropertyValues properties, params string[] files)
        {
            int id;
            _lastIDs.TryGetValue(objectType, out id);
            _lastIDs[objectType] = ++id;
            StoredObject obj = new StoredObject { Type = objectType, ID = id };
            StoredVersion version = new StoredVersion { Version = 1, Properties = properties.Clone() };
            foreach (string path in files)
            {
                ObjectFile file = new ObjectFile(++_v.LastFileID, 1, Path.GetFileNameWithoutExtension(path), Path.GetExtension(path).TrimStart('.'));
                _v.StoreContent(file, File.ReadAllBytes(path));
                _v.FileOwners[file.ID] = obj;
                version.Files.Add(file);
            }
            obj.Versions.Add(version);
            _v.Objects[Tuple.Create(objectType, id)] = obj;
            return Info(obj, version);
        }

        /// <summary>
        /// Checks the object out: a new version, with the files and properties of the one before, which the file
        /// operations may change until CheckIn.
        /// </summary>
        public ObjectVersion CheckOut(ObjID objID)
        {
            StoredObject obj = _v.GetObject(objID.Type, objID.ID);
            if (obj.CheckedOut)
                throw Vault.Error(string.Format("The object ({0}-{1}) is already checked out.", objID.Type, objID.ID));
            StoredVersion version = new StoredVersion { Version = obj.Latest.Version + 1, Properties = obj.Latest.Properties.Clone() };
            foreach (ObjectFile file in obj.Latest.Files)
                version.Files.Add(file.Clone());
            obj.Versions.Add(version);
            obj.CheckedOut = true;
            return Info(obj, version);
        }

        public ObjectVersion CheckIn(ObjVer objVer)
        {
            StoredObject obj = _v.GetObject(objVer.Type, objVer.ID);
            StoredVersion version = _v.GetCheckedOutVersion(obj, objVer);
            obj.CheckedOut = false;
            return Info(obj, version);
        }

        /// <summary>
        /// The object's latest version; while it is checked out, the version before unless allowCheckedOut.
        /// </summary>
        public ObjVer GetLatestObjVer(ObjID objID, bool allowCheckedOut, bool updateFromServer)
        {
            StoredObject obj = _v.GetObject(objID.Type, objID.ID);
            StoredVersion version = allowCheckedOut ? obj.Latest : obj.LatestCheckedIn;
            if (version == null)
                throw Vault.Error(string.Format("The object ({0}-{1}) has no checked-in version.", objID.Type, objID.ID));
            return obj.ObjVer(version);
        }

        /// <summary>
        /// The object version; with latestVersion, the object's latest version instead.
        /// </summary>
        public ObjectVersion GetObjectInfo(ObjVer objVer, bool latestVersion, bool updateFromServer)
        {
            StoredObject obj = _v.GetObject(objVer.Type, objVer.ID);
            return Info(obj, latestVersion ? obj.Latest : _v.GetVersion(objVer));
        }

        private static ObjectVersion Info(StoredObject obj, StoredVersion version)
        {
            return new ObjectVersion(obj.ObjVer(version), obj.CheckedOut);
        }
    }

    /// <summary>
    /// An object version and whether its object is checked out.
    /// </summary>
    public class ObjectVersion
    {
        internal ObjectVersion(ObjVer objVer, bool checkedOut)
        {
            ObjVer = objVer;
            ObjectCheckedOut = checkedOut;
        }

        public ObjVer ObjVer { get; private set; }
        public bool ObjectCheckedOut { get; private set; }
    }

    public class VaultObjectPropertyOperations
    {
        private readonly Vault _v;

        internal VaultObjectPropertyOperations(Vault vault)
        {
            _v = vault;
        }

        public PropertyValues GetProperties(ObjVer objVer, bool updateFromServer)
        {
            return _v.GetVersion(objVer).Properties.Clone();
        }
    }

    public class VaultPropertyDefOperations
    {
        private readonly Vault _v;

        internal VaultPropertyDefOperations(Vault vault)
        {
            _v = vault;
        }

        /// <summary>
        /// Defines a property with a new GUID; a lookup's valueList is the object type it refers to, 0 for others.
        /// </summary>
        public PropertyDef AddPropertyDef(int id, int valueList)
        {
            PropertyDef def = new PropertyDef(id, valueList, Guid.NewGuid().ToString("B").ToUpperInvariant());
            _v.PropertyDefs.Add(id, def);
            return def;
        }

        public PropertyDef GetPropertyDef(int propertyDef)
        {
            PropertyDef def;
            if (!_v.PropertyDefs.TryGetValue(propertyDef, out def))
                throw Vault.Error(string.Format("Property definition {0} not found.", propertyDef));
            return def;
        }

        public PropertyDefs GetPropertyDefs()
        {
            return new PropertyDefs(_v.PropertyDefs.Values);
        }
    }

    public class PropertyDef
    {
        internal PropertyDef(int id, int valueList, string guid)
        {
            ID = id;
            ValueList = valueList;
            GUID = guid;
        }

        public int ID { get; private set; }
        public int ValueList { get; private set; }

        /// <summary>
        /// In braces, e.g. "{8A6E2F63-...}".
        /// </summary>
        public string GUID { get; private set; }
    }

    public class PropertyDefs : IEnumerable<PropertyDef>
    {
        private readonly List<PropertyDef> _items;

        internal PropertyDefs(IEnumerable<PropertyDef> defs)
        {
            _items = new List<PropertyDef>(defs);
        }

        public IEnumerator<PropertyDef> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
