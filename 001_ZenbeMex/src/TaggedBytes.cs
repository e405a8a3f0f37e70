/// <summary>
/// Pairs an owner with a copy of the given bytes taken at construction; GetData returns that
/// internal copy, not a new one.
/// </summary>
internal sealed class TaggedBytes : ICipherParameters2
{
  private readonly byte[] data;
  private readonly KeyMaterial6 owner;

  public TaggedBytes(KeyMaterial6 owner, byte[] data)
  {
    this.owner = owner;
    this.data = ByteUtil.Clone(data);
  }

  public KeyMaterial6 GetOwner()
  {
    return this.owner;
  }

  public byte[] GetData()
  {
    return this.data;
  }
}
