[MarkerAttribute2]
internal static partial class IndexSequences {
}
