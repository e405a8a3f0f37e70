/*
 * Reads a FlaggedRecord page header and then a HeaderBlock from the same reader, in that order,
 * and returns the filled struct copy.
 */
using System.IO;

namespace ZenviNor.Internal
{
  internal struct ExtraRecord : RecordBase6
  {
    private FlaggedRecord page;
    public HeaderBlock Extra;

    [System.Runtime.CompilerServices.SpecialName]
    public FlaggedRecord GetPage() => this.page;

    private void SetPage(FlaggedRecord value) => this.page = value;

    public ExtraRecord Read(BinaryReader reader)
    {
      this.SetPage(default(FlaggedRecord).ReadFrom(reader));
      this.Extra = default(HeaderBlock).ReadFrom(reader);
      return this;
    }
  }
}
