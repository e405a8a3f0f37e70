/*
 * Groups three kinds of spreadsheet inspection data (comments, hidden sheets and digital
 * signatures), each held as an array under its own key and filled through the internal setters.
 * The public Clear methods remove entries by matching descriptor tags. After any removal, each
 * category that now reads as null makes the parent registry reset its matching padding package.
 * Sanitize leaves every property in place.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Standards.Signing;
using GalnoRas.Metadata.Tagging;
using MetadataType = GalnoRas.Metadata.Common.MetadataType;

#pragma warning disable CS1591

namespace GalnoRas.Metadata.Formats.Document
{
    /// <summary>
    /// Represents a container for spreadsheet inspection properties.
    /// </summary>
    [ComVisible(false)]
    public sealed class SpreadsheetInspectionPackage : CustomPackage
    {
        /// <summary>
        /// Registry whose packages are reset when a category is emptied; set once in the
        /// constructor.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly PackageRegistry _parent;

        internal SpreadsheetInspectionPackage(PackageRegistry parent)
            : base(MetadataType.Spreadsheet)
        {
            _parent = parent;
        }

        /// <summary>
        /// RemoveProperties treats a null result here as a sign that the comments entry is gone.
        /// </summary>
        public SpreadsheetComment[] Comments => GetValue("InspectionComments").ToArray<SpreadsheetComment>();

        internal void SetComments(SpreadsheetComment[] comments)
        {
            SetValue("InspectionComments", (object)comments);
        }

        public SpreadsheetSheet[] HiddenSheets => GetValue("InspectionHiddenSheets").ToArray<SpreadsheetSheet>();

        internal void SetHiddenSheets(SpreadsheetSheet[] sheets)
        {
            SetValue("InspectionHiddenSheets", (object)sheets);
        }

        public DigitalSignature[] DigitalSignatures => GetValue("InspectionDigitalSignatures").ToArray<DigitalSignature>();

        internal void SetDigitalSignatures(DigitalSignature[] signatures)
        {
            SetValue("InspectionDigitalSignatures", (object)signatures);
        }

        /// <summary>
        /// The base call removes the entries first, so the null checks below see the state after
        /// removal. Each of the three categories is checked on its own, so one call may trigger
        /// zero to three resets. The returned count comes only from the base removal; the resets do
        /// not add to it.
        /// </summary>
        public override int RemoveProperties(Func<MetadataProperty, bool> predicate)
        {
            var result = base.RemoveProperties(predicate);

            if (Comments == null)
                _parent.ResetPackages(DocumentFormat4.InspectionCommentPadding);
            if (HiddenSheets == null)
                _parent.ResetPackages(DocumentFormat4.InspectionHiddenSheetPadding);
            if (DigitalSignatures == null)
                _parent.ResetPackages(DocumentFormat4.InspectionDigitalSignaturePadding);

            return result;
        }

        /// <summary>
        /// Removes all comments in the document.
        /// </summary>
        public void ClearComments()
        {
            // InspectionComments carries both of these tags, so this removes that entry, along
            // with any other property tagged this way.
            RemoveProperties(p => p.Descriptor.Tags.Contains(Tags.Document.UserComment) ||
                                  p.Descriptor.Tags.Contains(Tags.Content.Comment));
        }

        /// <summary>
        /// Removes all hidden sheets in the document.
        /// </summary>
        public void ClearHiddenSheets()
        {
            // Matches the HiddenData and Page tags given to InspectionHiddenSheets.
            RemoveProperties(p => p.Descriptor.Tags.Contains(Tags.Document.HiddenData) ||
                                  p.Descriptor.Tags.Contains(Tags.Document.Page));
        }

        /// <summary>
        /// Removes all digital signatures from the document.
        /// </summary>
        public void ClearDigitalSignatures()
        {
            // Matches the single DigitalSignature tag given to InspectionDigitalSignatures.
            RemoveProperties(p => p.Descriptor.Tags.Contains(Tags.PropertyType.DigitalSignature));
        }

        /// <summary>
        /// Reports 0 removed and changes nothing.
        /// </summary>
        public override int Sanitize()
        {
            return 0;
        }

        /// <summary>
        /// All three descriptors are MetadataArray with only Remove access. Their tag sets decide
        /// which entry each Clear method's predicate matches.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return new PropertyDescriptor("InspectionComments", MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove, new[]
            {
                Tags.Document.UserComment, Tags.Content.Comment
            });
            yield return new PropertyDescriptor("InspectionHiddenSheets", MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove, new[]
            {
                Tags.Document.HiddenData, Tags.Document.Page
            });
            yield return new PropertyDescriptor("InspectionDigitalSignatures", MetadataPropertyType.MetadataArray, PropertyAccessLevels.Remove, new[]
            {
                Tags.PropertyType.DigitalSignature
            });
        }
    }
}
