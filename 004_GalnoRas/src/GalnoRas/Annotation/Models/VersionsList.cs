using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Annotation.Models.AnnotationModels;
using GalnoRas.Annotation.Utility;

namespace GalnoRas.Annotation.Models
{
    /// <summary>
    /// Represents versions of the annotated document
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class VersionsList
    {
        /// <summary>
        /// Versions dictionary
        /// </summary>
        private SerializableDictionary<object, List<AnnotationBase>> versionsDictionary;

        /// <summary>
        /// Actual version object
        /// </summary>
        private object version;

        /// <summary>
        /// Gets or sets the dictionary of annotation versions by their keys
        /// </summary>
        public SerializableDictionary<object, List<AnnotationBase>> VersionsDictionary
        {
            // Setter stores the caller's dictionary as is, so it replaces every stored version and
            // is not copied.
            get { return versionsDictionary; }
            set { versionsDictionary = value; }
        }

        /// <summary>
        /// Initializes a new instance of the class
        /// </summary>
        public VersionsList()
        {
            // Starts empty, so GetVersion() returns an empty list and GetLastVersionKey returns
            // null until a version is added.
            VersionsDictionary = new SerializableDictionary<object, List<AnnotationBase>>();
        }


        /// <summary>
        /// Key of the version that ReplaceLastVersion writes to; nothing in this class keeps it in
        /// step with the keys added.
        /// </summary>
        public object Version
        {
            get { return version; }
            set { version = value; }
        }

        /// <summary>
        /// Adds a new version to the list. Use this method to add new versions
        /// </summary>
        /// <param name="annotations">List of annotations in new version</param>
        public void AddVersion(List<AnnotationBase> annotations)
        {
            // The key is a generated hex string, for example "1a2b3c" or "ffffffff", at most eight
            // digits.
            AddVersion(GenerateVersionKey(), annotations);
        }

        /// <summary>
        /// Adds a new version to the list. Use this method to add new versions
        /// </summary>
        /// <param name="newVersionKey">Key that identifies annotations version</param>
        /// <param name="annotations">List of annotations in new version</param>
        public void AddVersion(object newVersionKey, List<AnnotationBase> annotations)
        {
            try
            {
                // A null key, or one whose ToString is empty, is replaced by a generated key.
                if (newVersionKey == null)
                {
                    newVersionKey = GenerateVersionKey();
                }

                if (newVersionKey != null && newVersionKey.ToString() == "")
                {
                    newVersionKey = GenerateVersionKey();
                }
                // The list is stored by reference, not cloned.
                VersionsDictionary.Add(newVersionKey, annotations);
            }
            catch (Exception)
            {
                // Any exception from the add is reported with this duplicate-key message, and the
                // original exception is discarded.
                throw new Exception("Version with this key was already added");
            }
        }

        /// <summary>
        /// Returns version of annotations by its key
        /// </summary>
        /// <param name="versionKey">Key that identifies annotations version</param>
        /// <returns>Annotations version</returns>
        public List<AnnotationBase> GetVersion(object versionKey)
        {
            // A null key means the last version enumerated. An unknown key gives an empty list
            // rather than an exception.
            if (versionKey == null) return GetVersion();
            if (!VersionsDictionary.ContainsKey(versionKey)) return new List<AnnotationBase>();
            return PrepareClonedVersion(VersionsDictionary[versionKey]);
        }

        /// <summary>
		/// Replaces the annotations stored under the current Version
		/// </summary>
		/// <param name="annotations">List with annotations which will replaces last one</param>
        public void ReplaceLastVersion(List<AnnotationBase> annotations)
        {
            // Stores under Version, which need not be the last key. The list is kept by reference
            // without cloning.
            VersionsDictionary[Version] = annotations;
        }

        /// <summary>
        /// Returns the latest version of annotations
        /// </summary>
        /// <returns>Annotations version</returns>
        public List<AnnotationBase> GetVersion()
        {
            List<AnnotationBase> annotations = new List<AnnotationBase>();
            // Keeps the value enumerated last. When the dictionary is empty, the empty list from
            // the line above is returned.
            foreach (var kv in VersionsDictionary)
            {
                annotations = kv.Value;
            }
            return PrepareClonedVersion(annotations);
        }

        /// <summary>
        /// Returns the key of the version before the latest one
        /// </summary>
        /// <returns>Penultimate version key</returns>
        public object GetPenultimateVersionKey()
        {
            var key = new List<object>(VersionsDictionary.Keys);
            // Needs at least two versions. With fewer, the index is out of range and the list
            // throws.
            return key[key.Count - 2];
        }

        /// <summary>
        /// Returns version key by annotations
        /// </summary>
        /// <param name="annotations">Annotations</param>
        /// <returns>Annotations version</returns>
        public object GetVersionKeyByValue(List<AnnotationBase> annotations)
        {
            foreach (var kv in VersionsDictionary)
            {
                // List equality is by reference, so the clones returned by GetVersion never match
                // a stored list.
                if (!kv.Value.Equals(annotations))
                {
                    continue;
                }
                var k = kv.Key;
                return k;
            }
            return null;
        }

        /// <summary>
        /// Returns latest version key
        /// </summary>
        /// <returns>Latest version key</returns>
        public object GetLastVersionKey()
        {
            var keys = new List<object>(VersionsDictionary.Keys);
            return keys.Count > 0 ? keys[keys.Count - 1] : null;
        }

        /// <summary>
        /// Clones list of annotations
        /// </summary>
        /// <param name="annotations">List of annotations</param>
        /// <returns>List of cloned annotations</returns>
        private List<AnnotationBase> PrepareClonedVersion(List<AnnotationBase> annotations)
        {
            var clonedVersions = new List<AnnotationBase>();
            foreach (var annotation in annotations)
            {
                // The clones stop callers' edits from changing stored versions. `as` yields null
                // if Clone returns something that is not an AnnotationBase.
                clonedVersions.Add(annotation.Clone() as AnnotationBase);
            }
            return clonedVersions;
        }

        /// <summary>
        /// Generates uniq id
        /// </summary>
        /// <returns>Id</returns>
        private string GenerateVersionKey()
        {
            // A GUID string's hash formatted as hex. A hash of 255 gives "ff", and a negative hash
            // such as -1 gives "ffffffff".
            return Guid.NewGuid().ToString().GetHashCode().ToString("x");
        }
    }
}
