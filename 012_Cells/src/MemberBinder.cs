/// <summary>
/// Gives an Algorithm and parameters, and creates a stream source from KeyBytes.
/// </summary>
internal interface MemberBinder
{
    Algorithm GetAlgorithm();
    object Parameters();
    IStreamSource CreateSource(KeyBytes key);
}
