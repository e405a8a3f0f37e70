/*
 * Finds FieldPage field nodes in a document through the shared acia lookup.
 */
using ZenbeMex;
using ZenbeMex.Fields;

internal static partial class PageFieldHelper
{
    internal static Node[] GetPageFieldNodes(DocumentBase d, RunFormat e)
    {
        return PageFieldHelper.acia(d, e, FieldType.FieldPage, StringTable.cgza(1247230217));
    }
}
