/// <summary>
/// Specializes EncryptorBase to create a ParagraphFactory as its record access and to expect
/// version 3.
/// </summary>
internal sealed class StructureHandler : EncryptorBase
{
  public StructureHandler(ByteSource3 source, ScopedIdentity identity)
    : base(source, identity)
  {
  }

  protected override IRecordAccess CreateCipher() => new ParagraphFactory();

  protected override short GetExpectedVersion() => 3;
}
