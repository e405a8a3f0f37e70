using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;
using System.Runtime.InteropServices;
using Aspose.Email.PersonalInfo.VCard;

namespace GalnoRas.Conversion.Contracts
{
    /// <summary>
    /// Contains a description of a vcf document
    /// </summary>
    [ComVisible(false)]
    public class VcfDocumentInfo : DocumentInfo
    {
        /// <summary>
        /// vcf document info constructor
        /// </summary>
        internal VcfDocumentInfo(List<VCardContact> contacts, FileType fileType, long size) : base(fileType, size)
        {
            // Only the count is kept, not the contacts; a null list throws here.
            ContactsCount = contacts.Count;
        }

        /// <summary>
        /// Gets the contacts count
        /// </summary>
        public int ContactsCount { get; }
    }
}
