/// <summary>
/// IResultProvider extension that produces an IByteReader from an IRecordLookup.
/// </summary>
internal interface IShapeReader : IResultProvider
{
  IByteReader Render(IRecordLookup lookup);
}
