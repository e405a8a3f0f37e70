/*
 * Gives a default Format, checks membership, resolves formats by name and creates builders from
 * nothing, a format or a capacity.
 */
#nullable disable
internal interface IFormatResolver
{
  Format GetDefaultFormat();

  bool Contains(Format format);

  Format Resolve(string name);

  IFormatBuilder CreateBuilder();

  IFormatBuilder CreateBuilder(Format format);

  IFormatBuilder CreateBuilder(int capacity);
}
