/// <summary>
/// Hands out a char array buffer through one parameterless method.
/// </summary>
internal interface ICharSource
{
    char[] Buffer();
}
