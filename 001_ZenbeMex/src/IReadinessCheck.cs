/*
 * Exposes a single boolean IsFlagged query for implementers to answer.
 */
#nullable disable
internal interface IReadinessCheck
{
  bool IsFlagged();
}
