/*
 * Opaque token holding an integer id; only internal code can create one or read it.
 */
namespace Aspose.Drawing.Drawing2D
{
    public class GraphicsState
    {
        private readonly int id;

        internal GraphicsState(int id)
        {
            this.id = id;
        }

        internal int GetHandle()
        {
            return this.id;
        }
    }
}
