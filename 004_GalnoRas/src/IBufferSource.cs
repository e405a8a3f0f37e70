/// <summary>
/// Supplies its content as a raw char array through GetChars.
/// </summary>
internal interface IBufferSource
{
  char[] GetChars();
}
