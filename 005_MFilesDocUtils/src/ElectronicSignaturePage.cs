using System;
using System.Runtime.InteropServices;
using MFilesAPI;
using ZenbeMex;

namespace MFiles.DocUtils
{
    /// <summary>
    /// A signature page made from a template document of the vault. Its MFiles_ fields name the
    /// signatures by path, e.g. MFiles_P1050n1_P0 for the first signature of property 1050, and are
    /// filled by WordDocument.UpdateProperties after the page is rendered.
    /// </summary>
    [Guid("0E6D2B8C-1F4A-4C7E-8A55-3B9D6F2E7C14")]
    [ComVisible(true)]
    public class ElectronicSignaturePage
    {
        public ElectronicSignaturePage()
        {
        }

        /// <summary>
        /// ID of the document object whose single file is the page template.
        /// </summary>
        public int TemplateDocID { get; set; }

        /// <summary>
        /// Lookup property that lists the signatures of the document.
        /// </summary>
        public int SignaturesPropertyDef { get; set; }

        /// <summary>
        /// Property of a signature that refers to its signature image.
        /// </summary>
        public int SignatureImagePropertyDef { get; set; }

        /// <summary>
        /// Appends the template (the latest version of document TemplateDocID) to the document, on
        /// pages of its own, when the properties hold at least one signature.
        /// </summary>
        [ComVisible(false)]
        public void Render(Vault vault, PropertyValues properties, Document doc)
        {
            int sigPos = properties.IndexOf(this.SignaturesPropertyDef);
            if (sigPos == -1 || properties[sigPos].Value.Value == null ||
                properties[sigPos].Value.GetValueAsLookups().Count == 0)
                return;

            ObjID templateID = new ObjID();
            templateID.SetIDs(0, this.TemplateDocID);
            ObjVer templateVer = vault.ObjectOperations.GetLatestObjVer(templateID, false, true);

            ObjectFiles files = vault.ObjectFileOperations.GetFiles(templateVer);
            if (files.Count != 1)
                throw new ArgumentException("File Count Mismatch. The signature page template must have one, and only one ObjectFile.");

            using (MFBufferedDownloadStream stream = new MFBufferedDownloadStream(vault, files[1].FileVer))
            {
                Document template = new Document(stream);
                doc.AppendDocument(template, ImportFormatMode.KeepSourceFormatting);
            }
        }
    }
}
