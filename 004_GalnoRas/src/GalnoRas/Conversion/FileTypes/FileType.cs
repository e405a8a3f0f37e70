/*
 * Represents file formats as enumeration instances keyed by lowercase extension, and resolves a
 * format from a file name, an extension or a stream. Lookup by extension uses a dictionary that
 * FindAllTypes builds once by reflection over the public static fields of the catalog's types in
 * this namespace, then caches in a static field. Subclasses declare their formats as static fields
 * and override the two factory methods to supply format-specific load and conversion options.
 * GetAll and the exclusion helpers enumerate those fields to build filtered format lists.
 */
using System.Collections.Generic;
using System.IO;
using System;

namespace GalnoRas.Conversion.FileTypes
{
    using GalnoRas.Conversion.Contracts;
    using GalnoRas.Conversion.Options.Convert;
    using GalnoRas.Conversion.Options.Load;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Base file type abstraction
    /// </summary>
    [ComVisible(false)]
    [Serializable]
    public class FileType : Enumeration
    {
        /// <summary>
        /// Filled on the first GetFileTypes call and reused afterwards; its keys are lowercased
        /// field names, not extensions.
        /// </summary>
        private static IDictionary<string, FileType> _allTypes;

        /// <summary>
        /// Returned for any input that cannot be resolved; its Extension is empty, so ToString and
        /// the string conversion yield an empty string.
        /// </summary>
        public static readonly FileType Unknown = new FileType(string.Empty, string.Empty, "Unknown file type");

        private readonly string myFamily;

        /// <summary>
        /// The extension becomes the Key and the format text the Name of the base Enumeration,
        /// which is what Extension and FileFormat read back.
        /// </summary>
        protected FileType(string extension, string family, string fileFormat) : base(extension, fileFormat)
        {
            myFamily = family;
        }

        /// <summary>
        /// Runs the reflection scan only while the cache is null, so it happens once and later
        /// lookups reuse the same dictionary.
        /// </summary>
        private static IDictionary<string, FileType> GetFileTypes()
        {
            if (_allTypes == null)
            {
                _allTypes = FindAllTypes();
            }

            return _allTypes;
        }

        /// <summary>
        /// Gets the file format.
        /// </summary>
        public string FileFormat => Name;

        public string Extension => Key;

        public string Family => myFamily;
        /// <summary>
        /// Gets the description.
        /// </summary>
        public string Description => $"{FileFormat} ({Extension})";

        /// <summary>
        /// Returns file type from file name
        /// </summary>
        public static FileType FromFilename(string fileName)
        {
            // Path.GetExtension keeps the leading dot, e.g. "report.PDF" gives ".PDF", which the
            // next lines turn into "pdf"; a name without an extension gives an empty string and so
            // Unknown.
            string extension = Path.GetExtension(fileName);
            if (string.IsNullOrEmpty(extension))
            {
                return Unknown;
            }

            extension = extension.Substring(1).ToLowerInvariant();
            return FromExtension(extension);
        }

        /// <summary>
        /// Returns file type from document extension
        /// </summary>
        public static FileType FromExtension(string fileExtension)
        {
            // Accepts the extension with or without a dot and in any case: ".Tif" becomes "tif".
            string extension = fileExtension.ToLowerInvariant();
          
            if (extension.StartsWith("."))
            {
                extension = extension.Substring(1);
            }

            // The key is the lowercased field name, so this hit only matches when a field is named
            // like its extension, as ImageFileType.Tif is for "tif".
            if (GetFileTypes().ContainsKey(extension))
            {
                return GetFileTypes()[extension];
            }

            // Falls back to comparing each registered type's Extension, covering fields whose name
            // differs from their extension; the first match in dictionary order wins.
            foreach (var fileType in GetFileTypes().Values)
            {
                if (fileType.Extension == extension)
                {
                    return fileType;
                }
            }

            return Unknown;
        }

        /// <summary>
        /// Returns file type from document stream.
        /// </summary>
        /// <param name="stream">The Stream</param>
        /// <returns>File type</returns>
        public static FileType FromStream(Stream stream)
        {
            try
            {
                // Non-seekable streams skip the length check and go straight to detection.
                if (stream == null || (stream.CanSeek && stream.Length == 0))
                {
                    return Unknown;
                }

                return FileTypeDetector12.DetectFileType(stream);
            }
            catch
            {
                // Any exception from reading or detection is reported as Unknown instead of
                // propagating.
                return Unknown;
            }
        }

        public static IEnumerable<FileType> GetAll<T>() where T : FileType
        {
            // DeclaredOnly limits the scan to fields declared on T itself, so GetAll<FileType>()
            // yields only Unknown and subclasses do not return the inherited Unknown.
            var fields = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);

            foreach (var info in fields)
            {
                // The type test drops public static fields of other types; the internal Excluded
                // arrays are not public, so they are never reached.
                if (info.GetValue(null) is T instance)
                {
                    yield return instance;
                }
            }
        }

        internal static IEnumerable<FileType> CreateExcludingEnumerable<T>(FileType[] exclude) where T : FileType
        {
            foreach (var item in GetAll<T>())
            {
                // Evaluated lazily: each exclusion check runs as the caller enumerates.
                if (Array.IndexOf(exclude, item) == -1)
                    yield return item;
            }
        }

        internal static IEnumerable<FileType> CreateFilteredEnumerable<T>(FileType[][] exclude) where T : FileType
        {
            return CreateExcludingEnumerable<T>(GetUnion(exclude));
        }

        private static FileType[] GetUnion(FileType[][] exclude)
        {
            // Sums the lengths first so the union is allocated once, then copies each array at its
            // running offset; GisFileType's lists of 2 and 4 give 6 entries with Shp and Gdb
            // twice, which does not change the membership test.
            int length = 0;
            foreach (var item in exclude)
            {
                length += item.Length;
            }
            FileType[] union = new FileType[length];
            int ctr = 0;
            foreach (var item in exclude)
            {
                item.CopyTo(union, ctr);
                ctr += item.Length;
            }
            return union;
        }

        /// <see cref="object.ToString" />
        public override string ToString()
        {
            return Extension ?? "";
        }

        /// <summary>
        /// Defines an implicit conversion of a file type to a string.
        /// </summary>
        /// <param name="type">File type to convert</param>
        /// <returns>Converted type as string</returns>
        public static implicit operator string(FileType type)
        {
            return type.Extension;
        }

        internal virtual LoadOptions CreateLoadOptions()
        {
            return new EmptyLoadOptions();
        }

        internal virtual QuavaLioptions GetQuavaLioptions()
        {
            return new NoQuavaLioptions();
        }

        private static IDictionary<string, FileType> FindAllTypes()
        {
            var fileTypes = new Dictionary<string, FileType>();
            var fileType = typeof(FileType);
            foreach (var type in ConverterTypeCatalog.GetAssemblyConverterTypes())
            {
                // Only types in FileType's namespace are scanned.
                if (type.Namespace != fileType.Namespace)
                    continue;

                foreach (var fieldInfo in type.GetFields(BindingFlags.Static | BindingFlags.Public))
                {
                    // Accepts fields typed as FileType or a direct subclass such as ImageFileType;
                    // a type deriving through an intermediate class is skipped, as are fields
                    // marked Obsolete.
                    if ((fieldInfo.FieldType.BaseType == typeof(FileType) ||
                             fieldInfo.FieldType == typeof(FileType)) &&
                        !IsLegacyFileType(fieldInfo))
                    {
                        // Dictionary.Add throws if two scanned fields share a name ignoring case,
                        // so field names must be unique across all file type classes.
                        fileTypes.Add(fieldInfo.Name.ToLower(), (FileType)fieldInfo.GetValue(null));
                    }
                }
            }

            return fileTypes;
        }

        private static bool IsLegacyFileType(FieldInfo fieldInfo)
        {
            return Attribute.IsDefined(fieldInfo, typeof(ObsoleteAttribute));
        }

        public override bool Equals(Enumeration other)
        {
            if(other == null || !(other is FileType))
                return false;

            // Types are compared by simple name only, without namespace.
            var typeMatch = GetType().Name;
            var otherTypeMatch = other.GetType().Name;

            // Both the Key and the runtime type must match: ImageFileType.Tif and Tiff differ by
            // key, and formats sharing an extension in different subclasses differ by type.
            return Key.Equals(((FileType)other).Key) && typeMatch.Equals(otherTypeMatch);
        }
    }
}
