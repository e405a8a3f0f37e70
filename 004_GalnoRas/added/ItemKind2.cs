/// <summary>
/// Kinds and alignments of laid-out items (boxes, glue, penalties, breaks).
/// </summary>
internal enum ItemKind2
{
    Default,
    Alternate,
    Box,
    Break,
    Center,
    End,
    Glue,
    Intermediate,
    LineBreak,
    Penalty,
    Text
}
