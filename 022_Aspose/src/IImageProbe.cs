/*
 * Checks whether a stream container can be loaded, and loads it with a colour palette into a
 * stream saver.
 */
using System;
using Aspose.PSD;

internal interface IImageProbe {
    Boolean CanLoad(StreamContainer container);
    IStreamSaver LoadWithPalette(StreamContainer container, IColorPalette palette);
}
