/*
 * Holds one Size value on a CounterBase, with a plain getter and setter.
 */
using ZenviNor;

internal sealed class SizeHolder2 : CounterBase
{
    private Size size;

    public Size GetSize()
    {
        return this.size;
    }

    public void SetSize(Size size)
    {
        this.size = size;
    }
}
