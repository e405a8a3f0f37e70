/*
 * Applies an integer element during rendering: Process accepts only an IntegerValueElement and
 * sets its value as the text margin on the canvas returned by GetBrush.
 */
using System;

internal sealed class QxjHandler : ProcessorBase2
{
    public override void
    Process(Element5 tgaImageFormat, bool writeDefaultValues,
            IRenderState writer)
    {
        IntegerValueElement tgaImage = tgaImageFormat as IntegerValueElement;
        if (tgaImage == null)
        {
            throw new ArgumentException(GetType().Name + ResourceStrings2.GetString(-923761204) +
                                        tgaImageFormat.GetType().Name);
        }

        writer.GetBrush().SetTextMargin(tgaImage.GetValue());
    }
}
