/*
 * Drawing object kinds by code; codes 10 and 13 are unused, and hex and decimal literals are
 * mixed.
 */
namespace Aspose.Cells.GridDesktop.Data
{
    public enum GridMsoDrawingType
    {
        Group = 0,
        Line = 1,
        Rectangle = 2,
        Oval = 3,
        Arc = 4,
        Chart = 5,
        TextBox = 6,
        Button = 7,
        Picture = 8,
        Polygon = 9,
        CheckBox = 11,
        RadioButton = 12,
        Label = 14,
        DialogBox = 15,
        Spinner = 0x10,
        ScrollBar = 0x11,
        ListBox = 0x12,
        GroupBox = 0x13,
        ComboBox = 20,
        Comment = 0x19,
        /// <summary>
        /// OleObject (24) is listed after Comment (25), and Unknown (29) after CellsDrawing (30),
        /// so declaration order is not numeric order.
        /// </summary>
        OleObject = 0x18,
        CellsDrawing = 0x1e,
        Unknown = 0x1d,
    }
}
