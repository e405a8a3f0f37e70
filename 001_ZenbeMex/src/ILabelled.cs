/// <summary>
/// Read-only label text and visibility flag.
/// </summary>
internal interface ILabelled
{
    string Label { get; }

    bool IsVisible { get; }
}
