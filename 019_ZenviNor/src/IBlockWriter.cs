/*
 * Writes one visitable block into a caller-supplied stream.
 */
using System.IO;

interface IBlockWriter
{
    void WriteBlock(IVisitable block, Stream stream);
}
