/*
 * An empty type with no state and only a public parameterless constructor.
 */
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
internal sealed class NullContext {

    public NullContext() {
    }
}
