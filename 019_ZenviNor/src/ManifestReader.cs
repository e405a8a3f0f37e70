/*
 * Tests a stream for an expected XML manifest shape and loads its items. HasValidRoot parses the
 * XML and checks the root and its nodes. ReadItems loads the stream through StreamImageIO and
 * wraps each child as a ToleranceValue in a PageImage. Neither method seeks, so each reads from
 * wherever the stream currently stands.
 */
using System.IO;
using System.Xml;

internal sealed class ManifestReader
{
    private Stream stream;

    public ManifestReader(Stream stream) => this.stream = stream;

    public bool HasValidRoot()
    {
        try
        {
            // With a null XmlResolver, external resources referenced by the document are not
            // fetched while loading.
            XmlDocument xmlDocument = new XmlDocument()
            {
                XmlResolver = (XmlResolver)null
            };
            xmlDocument.Load(this.stream);
            XmlNode xmlNode = xmlDocument.DocumentElement;
            // The root name is lowercased before comparing; the next query must match exactly one
            // node, and that node must have at least one match for the third query.
            if (xmlNode.Name.ToLower() != ResourceStrings2.GetString(-923307318))
                return false;
            XmlNodeList xmlNodeList = xmlNode.SelectNodes(ResourceStrings2.GetString(-923307312));
            if (xmlNodeList.Count != 1)
                return false;
            if (xmlNodeList[0].SelectNodes(ResourceStrings2.GetString(-923307356)).Count <= 0)
                return false;
            return true;
        }
        catch
        {
            // Any failure, such as malformed XML or a missing root element, yields false instead
            // of an exception.
            return false;
        }
    }

    public PageImage ReadItems()
    {
        StreamImageIO imageIO = new StreamImageIO();
        VisitableNode3 root = (VisitableNode3)(object)imageIO.Load(this.stream);
        ToleranceValue[] items = new ToleranceValue[root.ChildCount()];
        for (int index = 0; index < root.ChildCount(); ++index)
            items[index] = (ToleranceValue)(object)root[index];
        return new PageImage(items);
    }
}
