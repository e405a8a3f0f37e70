/*
 * Reads one Point2D6 from the reader into a new one-element array, and returns a copy of this
 * struct holding that array.
 */
using System.IO;

internal struct ItemBlock
{
    public Point2D6[] items;
    public ItemBlock ReadItems(BinaryReader reader)
    {
        items = new Point2D6[1];
        for (int i = 0; i < 1; i++)
        {
            Point2D6 item = default(Point2D6);
            items[i] = item.ReadFrom(reader);
        }
        return this;
    }
}
