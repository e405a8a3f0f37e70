/// <summary>
/// IResultProvider extension that produces an IByteReader from a FormatProxy and bytes.
/// </summary>
internal interface IShapeWriter : IResultProvider
{
  IByteReader Encrypt(FormatProxy proxy, byte[] data);
}
