/*
 * Four line-join styles; with no explicit values they number 0 through 3 in order.
 */
#nullable disable
internal enum LineJoinType
{
  LineJoinTypeMiter,
  LineJoinTypeBevel,
  LineJoinTypeRound,
  LineJoinTypeMiterClipped,
}
