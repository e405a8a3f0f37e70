/// <summary>
/// Three request kinds with explicit values 0 to 2; CountTokens (0) is the default.
/// </summary>
internal enum ModelRequestKind
{
    CountTokens = 0,
    GenerateContent = 1,
    ModelsList = 2
}
