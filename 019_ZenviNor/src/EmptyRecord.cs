/// <summary>
/// Element source that always reports NodeKind6.None as its element.
/// </summary>
internal sealed class EmptyRecord : ElementSource2
{
  internal override NodeKind6 GetElement() => NodeKind6.None;
}
