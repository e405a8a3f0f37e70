using System;

[Configuration(FormatKind.Serializable)]
internal sealed class FrameSize
{
    [Serialized]
    private int width;
    [Serialized]
    private int height;
    [Serialized]
    private bool isEmpty;

    [DefaultConstructor]
    private FrameSize()
    {
    }

    public FrameSize(int width, int height, bool empty)
    {
        this.width = width;
        this.height = height;
        this.isEmpty = empty;
    }
}
