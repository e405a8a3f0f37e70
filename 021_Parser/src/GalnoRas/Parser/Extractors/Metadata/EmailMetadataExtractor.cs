using System.IO;
using GalnoRas.Parser.Common;
using GalnoRas.Parser.Licensing;
using GalnoRas.Parser.Properties;
using Aspose.Email.Mail;
using Aspose.Email.Conversion;

namespace GalnoRas.Parser.Extractors.Metadata
{
	/// <summary>
	/// Email message metadata extractor.
	/// </summary>
    public sealed class EmailMetadataExtractor : MetadataExtractor
    {
        /// <summary>
        /// Extracts the metadata from the document.
        /// </summary>
        /// <param name="stream">Document stream.</param>
        /// <param name="loadOptions">Load options passed to the document loader.</param>
        /// <returns>Extracted metadata.</returns>
        protected override MetadataCollection ExtractMetadataFromStream(Stream stream, LoadOptions loadOptions)
        {
            // The base result is filled first, then the fields below overwrite or add entries in
            // it.
            var metadata = base.ExtractMetadataFromStream(stream, loadOptions);
            // The email wrapper is disposed once the four fields are read, so the values must be
            // taken inside this block.
            using (var email = new AsposeEmail(stream, loadOptions))
            {
                // The sender is stored under Author, so email and document metadata share one key.
                metadata[MetadataPropertyIdentifier.Author] = email.GetFrom();
                metadata[MetadataPropertyIdentifier.Recipients] = email.GetRecipients();
                metadata[MetadataPropertyIdentifier.CC] = email.GetCC();
                metadata[MetadataPropertyIdentifier.Subject] = email.GetSubject();
            }
            return metadata;
        }
    }
}
