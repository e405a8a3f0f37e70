/*
 * IHasHeader extension that also opens a System.IO.Stream through OpenStream.
 */
using System.Runtime.CompilerServices;
using System.Security.Cryptography.Xml;

internal interface IStreamSource : IHasHeader
{
    System.IO.Stream OpenStream();
}
