/// <summary>
/// Chooses the ImageBlock for a PixelEditor: a WrappedDecoder when the editor's sFiFd() exceeds 32,
/// otherwise a ProcessingStepBase.
/// </summary>
[MarkerAttribute2]
internal static class BlockFactory5
{
    [MarkerAttribute2]
    public static ImageBlock Create(PixelEditor editor, int width, int height)
    {
        ImageBlock block;
        // A value of exactly 32 falls to the ProcessingStepBase branch.
        if (((BindingSource)editor).sFiFd() > 32)
        {
            block = new WrappedDecoder(editor, width, height);
        }
        else
        {
            block = new ProcessingStepBase(editor, width, height);
        }
        return block;
    }
}
