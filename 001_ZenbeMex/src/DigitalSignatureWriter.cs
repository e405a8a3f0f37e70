/*
 * Signs a package by listing every part except the signature origin part and parts ending in
 * ".psdsxs", handing those names to a PackageWriter3, and computing an XML signature stream from
 * it. The signature's root element is then imported into the origin part's document and saved
 * back, creating the origin part first if the package lacks it.
 */
using System;
using System.Collections.Generic;
using ZenbeMex.DigitalSignatures;

internal sealed class DigitalSignatureWriter
{
    private readonly Package package;
    private readonly UniqueSet<string> excludedParts = new UniqueSet<string>();

    internal DigitalSignatureWriter(Package package)
    {
        this.package = package;

        // The exclusion set must be filled here, before AddSignature lists the parts.
        InitExcludedParts();
    }

    internal void AddSignature(DigitalSignature d)
    {
        PackageWriter3 writer = new PackageWriter3(new ResourceStreamProvider(package));
        // Names go in without their leading slash, e.g. "/word/document.xml" becomes
        // "word/document.xml".
        foreach (string partname in GetPartNames())
        {
            EntryKey partname2 = new EntryKey(partname);
            writer.AddPart(partname2);
        }
       
        using (System.IO.MemoryStream memoryStream = CreateSignatureStream(writer, d))
        {
            // The stream is rewound so the XML loader reads it from the start.
            memoryStream.Position = 0L;
            AppendSignature(memoryStream);
        }
    }

    private static System.IO.MemoryStream CreateSignatureStream(PackageWriter3 signatureModel, DigitalSignature d)
    {
        return new XmlSignatureWriter().ComputeSignature(signatureModel, d);
    }

    private void AppendSignature(System.IO.Stream stream)
    {
        DocumentSource xmlPart = package.FindPart(new string[] { "/_xmlsignatures/origin.sigs" });
        if (xmlPart == null)
        {
            // A new origin part gets a start document with an attribute and is rewound, so the
            // LoadXml below can parse it like an existing part.
            xmlPart = package.CreatePart(null, "/_xmlsignatures/origin.sigs");
            IndentedXmlWriter xasmlStreamWriter = new IndentedXmlWriter(xmlPart.GetBuffer(), false);
            xasmlStreamWriter.WriteStartDocument(StringTable2.Lookup(-2076587019));
            xasmlStreamWriter.WriteAttribute("http://schemas.openxmlformats.org/package/2006/digital-signature/sigsource", "mdssi:Signature");
            xasmlStreamWriter.EndDocument();
            xmlPart.GetBuffer().Position = 0L;
        }

        System.Xml.XmlDocument xDocBase = StringUnescaper.LoadXml(xmlPart.GetBuffer(), false);

        System.Xml.XmlDocument xDoc = StringUnescaper.LoadXml(stream, false);

        // ImportNode deep-copies the signature root into the base document, since a node from
        // another XmlDocument cannot be appended directly.
        System.Xml.XmlNode importNode = xDocBase.ImportNode(xDoc.DocumentElement, true);
        xDocBase.DocumentElement.AppendChild(importNode);

        // The buffer is rewound before saving so the document is written from its start, and again
        // afterwards so later readers start at the beginning.
        xmlPart.GetBuffer().Position = 0L;
        StringUnescaper.SaveXml(xDocBase.DocumentElement, xmlPart.GetBuffer());
        xmlPart.GetBuffer().Position = 0L;
    }

    private bool IsExcluded(DocumentSource part)
    {
        if (excludedParts.Contains(part.GetPath()))
        {
            return true;
        }

        // The comparison is ordinal and case-sensitive, so ".PSDSXS" is not excluded.
        if (part.GetPath().EndsWith(".psdsxs", StringComparison.Ordinal))
        {
            return true;
        }

        return false;
    }

    private IList<string> GetPartNames()
    {
        List<string> list = new List<string>();
        foreach (DocumentSource part in package.GetParts())
        {
            if (!IsExcluded(part))
            {
                string item = part.GetPath().TrimStart('/');
                list.Add(item);
            }
        }

        return list;
    }

    private void InitExcludedParts()
    {
        excludedParts.Add("/_xmlsignatures/origin.sigs");
    }
}
