using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.ImageOptions;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Provides functionality for saving PSD images with animation as GIF files
/// </summary>
internal static class AnimatedPsdExporter
{
    internal static void SaveAnimated(Stream stream, ImageOptionsBase options, PsdImage psdImage)
    {
        var src = psdImage.Timeline;
        if (src.GetAnimations().Count == 0)
        {
            psdImage.Save(stream, options);
            return;
        }

        int activeFrameIndex = src.ActiveFrameIndex;
        var aniBlocks = new List<IStreamSaver>();
        var srcImgAniFrme = src.Frames;
        if (src.LoopesCount != 1)
        {
            ApplicationExtensionBlock aCmt;
            aCmt = CreateLoopBlock(src.LoopesCount);
            aniBlocks.Add(aCmt);
        }

        int tmInd = -1;
        for (int i = 0; i < srcImgAniFrme.Length; i++)
        {
            src.SwitchActiveFrame(i);
            var curAniFrm = srcImgAniFrme[i];
            GifGraphicControlBlock aGce = new GifGraphicControlBlock(9, (ushort)curAniFrm.Delay, 0);
            aGce.SetDisposalMethod(FrameDisposalMapper.MapDisposalMethod(curAniFrm.DisposalMethod));
            aniBlocks.Add(aGce);

            using (Stream stm = new MemoryStream())
            {
                psdImage.Save(stm, new GifOptions());
                stm.Position = 0;
                GifImage img = new GifImage(stm);
                aniBlocks.Add(img);

                if (tmInd == -1)
                {
                    tmInd = aniBlocks.Count - 1;
                }
            }
        }

        src.SwitchActiveFrame(activeFrameIndex);

        using (GifImage2 bl = new GifImage2((GifImage)aniBlocks[tmInd]))
        {
            for (int j = 0; j < aniBlocks.Count; j++)
            {
                if (j < tmInd)
                {
                    bl.InsertBlock(j, aniBlocks[j]);
                }
                else if (j > tmInd)
                {
                    bl.AddBlock(aniBlocks[j]);
                }
            }
            bl.Save(stream, options);
        }
    }

    /// <summary>
    /// Creates an application extension block for animation looping in GIF format.
    /// </summary>
    /// <param name="loopesCount">Number of loops for animation. 0 indicates infinite looping, while any positive value indicates a specific number of repetitions.</param>
    /// <returns>An instance of <see cref="ApplicationExtensionBlock"/> representing the application extension block configured for animation looping.</returns>
    private static ApplicationExtensionBlock CreateLoopBlock(ushort loopesCount)
    {
        loopesCount -= (ushort)(loopesCount > 0 ? 1 : 0);
        var rCnt = BigEndianConverter.ToBytes(loopesCount);
        var aBk0 = StringTable.DecodeString(2109496008);
        var aCmk8_11 = new byte[] { (byte)'2', (byte)'.', (byte)'0' };
        var aCdl = new byte[] { 1, rCnt[1], rCnt[0] };
        return new ApplicationExtensionBlock(aBk0, aCmk8_11, aCdl);
    }
}
