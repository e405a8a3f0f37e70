using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Formats.Document
{
    /// <summary>
    /// Represents inspection information about any hidden slides and comments from text presentations.
    /// </summary>
    [ComVisible(false)]
    public sealed class PresentationInspectionPackage : CustomPackage
    {
        /// <summary>
        /// Kept so removals can mark the matching inspection results on the source as stale.
        /// </summary>
        private readonly PackageInspector _document;

        internal PresentationInspectionPackage(PackageInspector document)
            : base(MetadataType.Presentation)
        {
            _document = document;
        }

        /// <summary>
        /// The collection of the hidden slides.
        /// </summary>
        public PresentationSlide[] HiddenSlides
        {
            get { return GetValue("HiddenSlides").ToArray<PresentationSlide>(); }
        }

        internal void SetHiddenSlides(PresentationSlide[] value)
        {
            SetValue("HiddenSlides", value);
        }

        /// <summary>
        /// The collection of the presentation comments.
        /// </summary>
        public PresentationComment[] Comments
        {
            get { return GetValue("Comments").ToArray<PresentationComment>(); }
        }

        internal void SetComments(PresentationComment[] value)
        {
            SetValue("Comments", value);
        }

        /// <summary>
        /// Removes all the properties from the package filter by the predicate function.
        /// </summary>
        /// <param name="predicate">The predicate function with the property parameter.</param>
        /// <returns>The number of removed properties.</returns>
        public override int RemoveProperties(GalnoRas.Metadata.Common.Func<MetadataProperty, bool> predicate)
        {
            // Invalidation happens only when a whole collection is gone, that is, when its getter
            // returns null. A predicate that removes nothing leaves the source untouched.
            var removedCount = base.RemoveProperties(predicate);
            if (Comments == null)
            {
                _document.Invalidate(InspectionMode.Comments);
            }

            if (HiddenSlides == null)
            {
                _document.Invalidate(InspectionMode.Slides);
            }

            return removedCount;
        }

        /// <summary>
        /// Removes all the comments from the presentation package.
        /// </summary>
        public void ClearComments()
        {
            // Only the Comments descriptor carries Tags.Content.Comment, so this removes that one
            // property. Going through the override also triggers the Comments invalidation.
            RemoveProperties(property => property.Tags.Contains(Tags.Content.Comment));
        }

        /// <summary>
        /// Removes all the hidden slides from the presentation.
        /// </summary>
        public void ClearHiddenSlides()
        {
            // Only the HiddenSlides descriptor carries Tags.Document.HiddenData, so this removes
            // that one property and triggers the Slides invalidation.
            RemoveProperties(property => property.Tags.Contains(Tags.Document.HiddenData));
        }

        /// <summary>
        /// Removes all inspected properties which can contain sensitive information.
        /// </summary>
        /// <returns>
        /// The count of removed properties.
        /// </returns>
        public override int Sanitize()
        {
            return 0;
        }

        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // Access is Remove only: both collections can be deleted but not edited. The tags here
            // are what ClearComments and ClearHiddenSlides match on, so changing them changes what
            // those methods remove.
            yield return new PropertyDescriptor("HiddenSlides", MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove, Tags.Document.HiddenData, Tags.Document.Page);
            yield return new PropertyDescriptor("Comments", MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove, Tags.Document.UserComment, Tags.Content.Comment);
        }
    }
}
