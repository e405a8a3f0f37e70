/*
 * Holds an enabled flag and three characters, fixed by the constructor and read back through
 * getters with no other logic.
 */
using ZenbeMex;
internal sealed class CharOptions
{
    /// <summary>
    /// All four fields are readonly, so an instance never changes after construction.
    /// </summary>
    private readonly bool enabled;

    private readonly char firstChar;

    private readonly char secondChar;

    private readonly char thirdChar;

    public CharOptions(bool enabled, char firstChar, char secondChar, char thirdChar)
    {
        this.enabled = enabled;
        this.firstChar = firstChar;
        this.secondChar = secondChar;
        this.thirdChar = thirdChar;
    }

    public bool GetEnabled()
    {
        return this.enabled;
    }

    public char GetFirstChar()
    {
        return this.firstChar;
    }

    public char GetSecondChar()
    {
        return this.secondChar;
    }

    public char GetThirdChar()
    {
        return this.thirdChar;
    }
}
