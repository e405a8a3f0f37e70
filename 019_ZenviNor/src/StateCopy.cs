/*
 * Copy constructor that duplicates a record and then also copies its YcbKind and IlqTarget.
 */
#nullable disable
internal sealed class StateCopy : RecordWithTarget
{
  internal StateCopy(RecordWithTarget source)
    : base(source)
  {
    this.SetYcbKind(source.GetYcbKind());
    this.SetIlqTarget(source.GetIlqTarget());
  }
}
