/// <summary>
/// Holds one shared ITreeNode default, an ErrorResult wrapping Defaults3.Empty.
/// </summary>
internal sealed class Defaults2 {
    public static readonly ITreeNode DefaultInstance = new ErrorResult(Defaults3.Empty);
}
