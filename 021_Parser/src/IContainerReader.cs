/*
 * Container access contract that exposes a root ByteCounter and opens a Stream for a given
 * ContainerItem.
 */
using System.IO;
using GalnoRas.Parser.Data;

internal interface IContainerReader
{
    ByteCounter GetRoot();
    Stream OpenItem(ContainerItem item);
}
