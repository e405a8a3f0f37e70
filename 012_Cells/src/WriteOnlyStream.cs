/*
 * Memory stream that reports CanRead as false; its other members keep the base behavior.
 */
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class WriteOnlyStream : MemoryStream
{
  public override sealed bool CanRead => false;
}
