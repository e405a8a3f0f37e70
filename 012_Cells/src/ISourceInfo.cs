/// <summary>
/// Contract that returns a KeyPart source and an int position.
/// </summary>
internal interface ISourceInfo
{
    KeyPart GetSource();

    int GetPosition();
}
