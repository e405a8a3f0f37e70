/// <summary>
/// Holds one mutable boolean, false unless given to the constructor, read and written through the
/// two Flag overloads.
/// </summary>
internal sealed class FlagHolder3
{
    private bool flag;

    public FlagHolder3()
    {
    }

    public FlagHolder3(bool flag)
    {
        this.flag = flag;
    }

    /* Methods */
    public bool Flag()
    {
        return flag;
    }

    public void Flag(bool value)
    {
        flag = value;
    }
}
