/*
 * Plain mutable holder for a point, a height and an integer flag word; no member checks or
 * converts what it is given.
 */
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Cad.CadObjects.AcadTable
{
    [ComVisible(false)]
    public class TableDataBreakHeight
    {
        private Cad3DPoint position;
        private double height;
        private int flags;
        /// <summary>
        /// Each instance gets its own Cad3DPoint, so Position starts non-null.
        /// </summary>
        public TableDataBreakHeight() { Position = new Cad3DPoint(); }
        public Cad3DPoint Position { get { return this.position; } set { this.position = value; } }
        public double Height { get { return this.height; } set { this.height = value; } }
        public int Flags { get { return this.flags; } set { this.flags = value; } }
    }
}
