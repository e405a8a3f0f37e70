/*
 * Opens a ZenbeMex Document from a stream, given either a password or prepared load options. Both
 * paths end in LoadFromStream, which rewinds the stream and records the license state on the
 * options before building the document.
 */
using System.IO;
using ZenbeMex;
using ZenbeMex.Loading;

/// <summary> WordConverter class for DOC and DOCX documents.</summary>
internal static class DocumentLoader6
{
    
    internal static Document LoadDocument(Stream streamDocument, string password) {
      LoadOptions loadOptions = new LoadOptions(password);
      return LoadFromStream(streamDocument, loadOptions);
    }

    
    internal static Document LoadFromAnnotation(GalnoRas.Annotation.Document document) {
      return LoadDocument(document.Stream, document.Password);
    }

    
    internal static Document LoadFromStream(Stream streamDocument, LoadOptions options) {
      // Loading always starts from the beginning, so the stream must be seekable.
      streamDocument.Seek(0, SeekOrigin.Begin);
      // This is the same object as options, so the license state set here reaches the Document
      // constructor.
      LoadOptions background = options;
      bool licensed = GalnoRas.Annotation.License.IsLicensed || GalnoRas.Annotation.License.IsMeteredLicensed;
      LoadOptionsHelper.ApplyLicenseState(background, licensed);
      return new Document(streamDocument, options);
    }
}
