/*
 * Base for document root packages: it lazily builds a format-specific properties package through
 * CreateProperties and, on Save, writes it back through ApplyProperties only when that package has
 * pending changes. Subclasses supply both the reading and the writing.
 */
using System;
using System.IO;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Document
{
    /// <summary>
    /// Represents a root package class in Document document formats.
    /// </summary>
    public abstract class DocumentRootPackage<TPackage> : RootMetadataPackage where TPackage : DocumentPackage
    {
        internal DocumentRootPackage(Stream stream)
            : base(stream)
        {
            // The key must match the one used by the DocumentProperties getter and by Save.
            AddPropertyFactory("DocumentProperties", CreateProperties, true);
        }

        /// <summary>
        /// Gets the built-in document properties package.
        /// </summary>
        public virtual TPackage DocumentProperties
        {
            get
            {
                return this.GetValue("DocumentProperties").ToClass<TPackage>();
            }
        }

        #region Overrides of MetadataPackage
        internal override bool SupportsSanitize => false;

        internal override void Save(Stream stream)
        {
            // With no DocumentProperties entry in the property map, nothing is applied. Committing
            // after the apply means a second Save with no further edits does not apply the package
            // again.
            if (this.GetPropertyMap().Contains("DocumentProperties"))
            {
                if (this.DocumentProperties.HasPendingChanges())
                {
                    this.ApplyProperties(this.DocumentProperties);
                    this.DocumentProperties.CommitStore();
                }
            }
        }

        #endregion

        internal abstract TPackage CreateProperties();

        internal abstract void ApplyProperties(TPackage package);
    }
}
