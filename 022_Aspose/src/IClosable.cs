/// <summary>
/// Exposes a single Close operation with no arguments and no result.
/// </summary>
internal interface IClosable {
    void Close();
}
