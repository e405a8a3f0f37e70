/*
 * Codec factory that carries an OrderInfo matrix value, which starts as null.
 */
using SDrawing = System.Drawing;

internal sealed class OrderHolder : CodecFactoryBase
{
    internal MatrixValue OrderInfo = null;
}
