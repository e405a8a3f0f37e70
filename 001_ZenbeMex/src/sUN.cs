/*
 * Writes one element for a shape's chart, choosing chart-ex or ordinary names from the shape's
 * type and writing two attributes whose values come from bUb.N, with FlatOpc variants. It then
 * reserves a numbered part, links it through a relationship whose target path becomes an
 * attribute, and emits the part content. s3 is called with the new part writer before pUN.d and Q
 * after it, so the content call runs between them.
 */
using ZenbeMex.Drawing;

using static YFP;

internal static class sUN
{
    internal static void d ( ShapeBase shape, tUR context )
    {
        VCk writer = context.a3 ( );
        bool isFlatOpc = context.cURiFB ( ) == cCb.FlatOpc;
        bool isChartEx = shape.jm ( ).D1iFY ( ) == EU4.ChartEx;
        string elementName = ( isChartEx ? O ( -745954555 ) : O ( -745846703 ) );
        writer.jpiFv ( elementName + O ( -746336677 ) );
        writer.O ( O ( -745933835 ) + elementName, bUb.N ( isChartEx ? BUb.ChartEx : BUb.Chart, isFlatOpc ) );
        writer.O ( O ( -746337332 ), bUb.N ( BUb.Relationships, isFlatOpc ) );
        string partName = OUb.b ( isChartEx ? mUb.ChartEx : mUb.Chart, isFlatOpc );
        int partNumber = context.F3 ( partName );
        // The relationship id joins a prefix that depends on the chart kind with the part number
        // returned by F3.
        string relationshipId = string.Format ( O ( -746336696 ), isChartEx ? O ( -746336722 ) : O ( -746059792 ), partNumber );
        string targetPath;
        VCk partWriter = context.y3 ( context.a3 ( ).L ( ), relationshipId, isChartEx ? O ( -746336316 ) : O ( -746336740 ), partName, out targetPath );
        writer.O ( O ( -746338264 ), targetPath );
        context.s3 ( partWriter );
        pUN.d ( shape, context );
        context.Q ( );
        writer.jpiFc ( elementName + O ( -746336677 ) );
    }
}
