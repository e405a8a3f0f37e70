using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;
using GalnoRas.Metadata.Standards.Signing;

namespace GalnoRas.Metadata.Formats.Document
{
    /// <summary>
    /// Represents the metadata inspection package of a PDF document.
    /// </summary>
    [ComVisible(false)]
    public sealed class PdfInspectionPackage : CustomPackage
    {
        /// <summary>
        /// Builder whose scopes are dropped when the matching property group is removed from this
        /// package.
        /// </summary>
        private readonly PdfInspectionBuilder document;

        internal PdfInspectionPackage(PdfInspectionBuilder document) : base(MetadataType.Pdf)
        {
            this.document = document;
        }

        /// <summary>
        /// Gets the document annotations.
        /// </summary>
        public PdfAnnotation[] Annotations => GetValue("InspectionAnnotations").ToArray<PdfAnnotation>();

        internal void SetAnnotations(PdfAnnotation[] value)
        {
            SetValue("InspectionAnnotations", value);
        }

        /// <summary>
        /// Gets the document attachments.
        /// </summary>
        public PdfAttachment[] Attachments => GetValue("InspectionAttachments").ToArray<PdfAttachment>();

        internal void SetAttachments(PdfAttachment[] value)
        {
            SetValue("InspectionAttachments", value);
        }

        /// <summary>
        /// Gets the document bookmarks.
        /// </summary>
        public PdfBookmark[] Bookmarks => GetValue("InspectionBookmarks").ToArray<PdfBookmark>();

        internal void SetBookmarks(PdfBookmark[] value)
        {
            SetValue("InspectionBookmarks", value);
        }

        /// <summary>
        /// Gets the document form fields.
        /// </summary>
        public PdfFormField[] Fields => GetValue("InspectionFields").ToArray<PdfFormField>();

        internal void SetFields(PdfFormField[] value)
        {
            SetValue("InspectionFields", value);
        }

        /// <summary>
        /// Gets the document digital signatures.
        /// </summary>
        public DigitalSignature[] DigitalSignatures => GetValue("InspectionDigitalSignatures").ToArray<DigitalSignature>();

        internal void SetDigitalSignatures(DigitalSignature[] value)
        {
            SetValue("InspectionDigitalSignatures", value);
        }

        /// <summary>
        /// Removes all the properties of this metadata package which satisfy the predicate.
        /// </summary>
        /// <param name="predicate">The function applied to every property to determine its matching.</param>
        /// <returns>The number of removed properties.</returns>
        public override int RemoveProperties(Func<MetadataProperty, bool> predicate)
        {
            // The base removal must run first, so that the getters below already return null for
            // the groups just removed.
            int removed = base.RemoveProperties(predicate);

            // All five groups are checked on every call, not only those the predicate matched. Any
            // group whose getter yields null has its scope removed from the builder.
            if (Annotations == null) this.document.RemoveScope(InspectionScope.Annotations);
            if (Attachments == null) this.document.RemoveScope(InspectionScope.Attachments);
            if (Bookmarks == null) this.document.RemoveScope(InspectionScope.Bookmarks);
            if (Fields == null) this.document.RemoveScope(InspectionScope.Fields);
            if (DigitalSignatures == null) this.document.RemoveScope(InspectionScope.DigitalSignatures);

            // Counts only the properties removed by the base call. Scope removals on the builder
            // are not counted.
            return removed;
        }

        /// <summary>
        /// Removes all the properties of this metadata package which can be sanitized.
        /// </summary>
        /// <returns>The number of removed property groups.</returns>
        public override int Sanitize()
        {
            return 0;
        }

        /// <summary>
        /// Removes document annotations.
        /// </summary>
        public void ClearAnnotations()
        {
            // The name must equal the key used by SetAnnotations and GetPropertyDescriptors, or
            // nothing is removed.
            RemoveProperties(p => p.Name == "InspectionAnnotations");
        }

        /// <summary>
        /// Remove document attachments.
        /// </summary>
        public void ClearAttachments()
        {
            RemoveProperties(p => p.Name == "InspectionAttachments");
        }

        /// <summary>
        /// Removes document bookmarks.
        /// </summary>
        public void ClearBookmarks()
        {
            RemoveProperties(p => p.Name == "InspectionBookmarks");
        }

        /// <summary>
        /// Removes document fields.
        /// </summary>
        public void ClearFields()
        {
            RemoveProperties(p => p.Name == "InspectionFields");
        }

        /// <summary>
        /// Removes document digital signatures.
        /// </summary>
        public void ClearDigitalSignatures()
        {
            RemoveProperties(p => p.Name == "InspectionDigitalSignatures");
        }
        #region Internal members

        /// <summary>
        /// Every group is declared with Remove access only, which is what the Clear methods depend
        /// on. The keys must match those used by the setters.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return new PropertyDescriptor("InspectionAnnotations", MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove);
            yield return new PropertyDescriptor("InspectionAttachments", MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove);
            // The tags let tag-based predicates select the bookmark, field and signature groups
            // without naming their keys.
            yield return new PropertyDescriptor("InspectionBookmarks", MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove, Tags.Content.TableOfContents);
            yield return new PropertyDescriptor("InspectionFields", MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove, Tags.Document.Field);
            yield return new PropertyDescriptor("InspectionDigitalSignatures", MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove, Tags.PropertyType.DigitalSignature);
        }

        #endregion
    }
}
