/*
 * Holds the facts every document info shares and exposes the public properties of the concrete
 * subclass by name through reflection. PropertyNames and the string indexer both read one cached
 * array of public instance properties. Both skip indexers and PropertyNames itself through
 * IsDefaultMember. The indexer returns an empty string for an unknown name and for a null value
 * alike.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using FileType = GalnoRas.Conversion.FileTypes.FileType;

namespace GalnoRas.Conversion.Contracts
{
    /// <summary>
    /// Represents general information about a document.
    /// </summary>
    [DebuggerNonUserCode]
    [ComVisible(false)]
    public abstract class DocumentInfo : IDocumentInfo
    {
        /// <summary>
        /// Both arrays are filled on first use and kept for the object's lifetime. A type's
        /// property set does not change, so they never go stale.
        /// </summary>
        private string[] propertyNamesStore;
        private PropertyInfo[] propertyInfoStore;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentInfo"/> class.
        /// </summary>
        /// <param name="format">Instance of <see cref="FileType"/>.</param>
        /// <param name="size">The file size.</param>
        protected DocumentInfo(FileType format, long size)
        {
            // Only the extension of the FileType is kept.
            this.Format = format.Extension;
            this.Size = size;
            // This is the time the info object was built, in UTC, not a date taken from the file.
            this.CreationDate = DateTime.UtcNow;
            // This default of 1 holds unless a subclass sets its own count.
            this.PagesCount = 1;
        }

        #endregion

        /// <summary>
        /// Gets the 'PagesCount' property.
        /// </summary>
        public int PagesCount { get; protected set; }

        /// <summary>
        /// Gets the 'Format' property.
        /// </summary>
        public string Format { get; private set; }

        /// <summary>
        /// Gets the 'Size' property.
        /// </summary>
        public long Size { get; private set; }

        /// <summary>
        /// Gets the 'CreationDate' property.
        /// </summary>
        public DateTime CreationDate { get; protected set; }

        /// <summary>
        /// Gets the 'PropertyNames' property.
        /// </summary>
        public string[] PropertyNames
        {
            get
            {
                if (this.propertyNamesStore != null)
                {
                    return this.propertyNamesStore;
                }

                var propertyInfos = this.GetPropertyInfos();
                var properties = new List<string>();
                foreach (var propertyInfo in propertyInfos)
                {
                    if (!IsDefaultMember(propertyInfo))
                    {
                        properties.Add(propertyInfo.Name);
                    }
                }

                this.propertyNamesStore = properties.ToArray();

                return this.propertyNamesStore;
            }
        }

        /// <summary>
        /// Gets the specified property value.
        /// </summary>
        public object this[string propertyName]
        {
            get
            {
                var propertyInfos = this.GetPropertyInfos();
                foreach (var propertyInfo in propertyInfos)
                {
                    if (IsDefaultMember(propertyInfo))
                        continue;
                    // The comparison is ordinal and case-sensitive, so "pagescount" finds nothing
                    // and yields an empty string.
                    if (propertyName.Equals(propertyInfo.Name))
                        return propertyInfo.GetValue(this, null) ?? string.Empty;
                }
                return string.Empty;
            }
        }

        private PropertyInfo[] GetPropertyInfos()
        {
            if (this.propertyInfoStore != null)
            {
                return this.propertyInfoStore;
            }

            var type = this.GetType();
            // GetType returns the runtime subclass. For example, a DjVuDocumentInfo also lists
            // Opacity and both resolutions alongside PagesCount.
            this.propertyInfoStore = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);

            return this.propertyInfoStore;
        }

        private static bool IsDefaultMember(PropertyInfo propertyInfo)
        {
            // The string indexer has an index parameter. Reading it through GetValue with no
            // arguments would throw, so it is excluded.
            if (propertyInfo.GetIndexParameters().Length > 0)
            {
                return true;
            }

            // This is excluded so the list of names does not contain itself.
            if (propertyInfo.Name.Equals("PropertyNames"))
            {
                return true;
            }

            return false;
        }
    }
}
