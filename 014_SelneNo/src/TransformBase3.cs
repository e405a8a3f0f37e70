/*
 * Defines a base whose subclasses each supply a System.Drawing 2D transform matrix.
 */
using System.Drawing.Drawing2D;

internal abstract class TransformBase3
{
    internal abstract Matrix GetTransform();
}
