/*
 * Field-only record that pairs a System.Drawing Rectangle with an int index.
 */
using System;
using System.Drawing;

internal sealed class Marker2
{
    public Rectangle Bounds;

    public int Index;
}
