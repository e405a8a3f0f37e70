/*
 * Signs the archive's entries and stores the signature XML inside the archive. Entry names that
 * are not excluded, with leading slashes removed, become signed references. XmlSignatureWriter
 * produces a signature stream, and that signature element is appended under the root of the target
 * entry, which is created with a root element and an attribute if it is missing. The target entry
 * itself is excluded, so it does not sign its own content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

internal sealed class SignaturePackager
{
  private readonly FileArchive archive;
  private readonly UniqueSet<string> excludedEntries = new UniqueSet<string>();

  internal SignaturePackager(FileArchive archive)
  {
    this.archive = archive;
    this.InitExcludedEntries();
  }

  internal void WriteSignature(ZenbeMex.DigitalSignatures.DigitalSignature signature)
  {
    SignedReferenceList references = new SignedReferenceList(new ResourceStreamProvider(this.archive));
    foreach (string text in (IEnumerable<string>) this.GetEntryNames())
    {
      PartUri partUri = new PartUri(text);
      references.Add(partUri);
    }
    MemoryStream signatureStream = SignaturePackager.CreateSignature(references, signature);
    // AppendSignature loads the signature from the stream, so the stream must be rewound after it
    // is written.
    signatureStream.Position = 0L;
    this.AppendSignature((Stream) signatureStream);
  }

  private static MemoryStream CreateSignature(SignedReferenceList references, ZenbeMex.DigitalSignatures.DigitalSignature signature)
  {
    return new XmlSignatureWriter().Sign(references, signature);
  }

  private void AppendSignature(Stream signature)
  {
    EmbeddedPart part = this.archive.FindEntry(new string[] { StringTable.GetString(1247271143) });
    if (part == null)
    {
      part = this.archive.AddEntry((EmbeddedPart) null, StringTable.GetString(1247271143));
      XmlDocumentWriter writer = new XmlDocumentWriter(part.GetStream(), false);
      writer.WriteRootStart(StringTable.GetString(1247339163));
      writer.WriteAttribute(StringTable.GetString(1247149411), StringTable.GetString(1247316026));
      writer.FinishDocument();
      // The entry is rewound so that LoadDocument reads the root that was just written.
      part.GetStream().Position = 0L;
    }
    XmlDocument targetDocument = NodeCopier2.LoadDocument(part.GetStream(), false);
    XmlDocument signatureDocument = NodeCopier2.LoadDocument(signature, false);
    // The signature node belongs to a different XmlDocument, so it must be imported before
    // AppendChild accepts it.
    XmlNode newChild = targetDocument.ImportNode((XmlNode) signatureDocument.DocumentElement, true);
    targetDocument.DocumentElement.AppendChild(newChild);
    // The document is saved from the start of the existing stream, and the stream is rewound again
    // for later readers.
    part.GetStream().Position = 0L;
    NodeCopier2.SaveElement(targetDocument.DocumentElement, part.GetStream());
    part.GetStream().Position = 0L;
  }

  private bool IsExcluded(EmbeddedPart part)
  {
    // Names are matched as stored, before any slash is trimmed, against the same string id that
    // AppendSignature uses, or against a fixed suffix.
    if (this.excludedEntries.Contains(part.GetName()) || part.GetName().EndsWith(StringTable.GetString(1247108831), StringComparison.Ordinal))
      return true;
    return false;
  }

  private IList<string> GetEntryNames()
  {
    List<string> stringList = new List<string>();
    foreach (EmbeddedPart part in this.archive.Entries())
    {
      if (!this.IsExcluded(part))
      {
        string name = part.GetName().TrimStart(new char[1]{ '/' });
        stringList.Add(name);
      }
    }
    return (IList<string>) stringList;
  }

  private void InitExcludedEntries() => this.excludedEntries.Add(StringTable.GetString(1247271143));
}
