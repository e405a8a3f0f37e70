/*
 * Field-only record that links a System.Drawing Rectangle with a label and an int index.
 */
using System;
using System.Drawing;

internal sealed class HitArea
{
    public Rectangle Bounds;

    public string Label;

    public int Index;
}
