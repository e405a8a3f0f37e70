/*
 * Copies the value of an XML text node into an OdText's Text. A target that is not OdText, a null
 * node, or any node that is not a text node leaves the target unchanged.
 */
using System.Xml;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

    internal sealed class OdTextReader : OdNodeReader
    {
        public OdTextReader()
        {
        }

        protected override void ReadNode(OdDocumentLoader loader, OdObject target, XmlNode node)
        {
            OdText text = target as OdText;
            if (text == null)
            {
                return;
            }

            if (node == null)
            {
                return;
            }

            if (node.NodeType != XmlNodeType.Text)
            {
                return;
            }

            text.Text = node.Value;
        }
    }
