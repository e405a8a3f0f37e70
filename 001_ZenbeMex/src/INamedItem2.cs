/*
 * Item exposing a read-only label string and a caption string.
 */
#nullable disable
internal interface INamedItem2
{
  string Label { get; }

  string Caption { get; }
}
