/// <summary>
/// Filter takes a char array and returns a char array.
/// </summary>
internal interface ICharFilter
{
    char[] Filter(char[] p0);
}
