/*
 * Plain mutable holder for a point and a pair of row indices. Nothing here checks that the indices
 * are in range or that the start comes before the end.
 */
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Cad.CadObjects.AcadTable
{
    [ComVisible(false)]
    public class TableDataBreakRow
    {
        private Cad3DPoint position;
        private int startRowIndex;
        private int endRowIndex;
        /// <summary>
        /// Each instance gets its own Cad3DPoint, so Position starts non-null until a caller
        /// assigns null.
        /// </summary>
        public TableDataBreakRow() { Position = new Cad3DPoint(); }
        public Cad3DPoint Position { get { return this.position; } set { this.position = value; } }
        public int StartRowIndex { get { return this.startRowIndex; } set { this.startRowIndex = value; } }
        public int EndRowIndex { get { return this.endRowIndex; } set { this.endRowIndex = value; } }
    }
}
