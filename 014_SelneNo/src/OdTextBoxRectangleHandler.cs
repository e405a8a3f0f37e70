/*
 * Copies the styled parent's rectangle onto a text box during import, or an empty rectangle when
 * the parent has no style; other objects and null nodes are ignored.
 */
using System.Xml;
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class OdTextBoxRectangleHandler : OdObjectImporter
{
    protected override void ImportElement(OdContentLoader lInfo, OdObject odAbstractObject, XmlNode parentetNode)
    {
        var TextBox = odAbstractObject as OdTextBox;
        if (TextBox == null)
            return;

        if (parentetNode == null) return;

        var parenttBehindStyle = TextBox.Parent as OdStyledObject;

        TextBox.Rectangle = parenttBehindStyle != null ? parenttBehindStyle.Rectangle : RectangleF.Empty;
    }
}
