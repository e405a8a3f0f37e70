/*
 * Contract for writing this object's contents to a Stream that the caller supplies.
 */
using System.IO;

internal interface LayoutInfo5
{
    void Write(Stream stream);
}
