using GalnoRas.Parser.Data;
using System.IO;

/// <summary>
/// Gives the container context and one Stream per GalnoRas.Parser ContainerItem.
/// </summary>
internal interface IContainerStream
{
    ContainerContext GetContext();

    Stream GetStream(ContainerItem p0);
}
