/*
 * Hooks into the base record's read and write steps: clears the buffer before the body, wraps
 * Process in a new committed buffer, seeks the owner handle before the tail, and reports zero
 * reactors while writing none.
 */
#nullable disable
namespace ZenviNor;

internal sealed class RenderNode : TextStyleRecord2
{
  public override void ReadBody()
  {
    this.ClearBuffer();
    base.ReadBody();
  }

  public override void Process(BitWriter5 stream)
  {
    this.StartNewBuffer();
    base.Process(stream);
    this.CommitBuffer();
  }

  internal override string ReadText() => this.ReadString();

  internal override void WriteText(string name) => this.WriteString(name);

  protected override void ReadTail()
  {
    this.SeekToOwnerHandle();
    base.ReadTail();
  }

  protected override void WriteFields(BitWriter5 writer)
  {
    this.ResetHandleBase();
    base.WriteFields(writer);
  }

  protected override int ReadReactorCount() => 0;

  protected override void WriteReactorCount(int count)
  {
  }
}
