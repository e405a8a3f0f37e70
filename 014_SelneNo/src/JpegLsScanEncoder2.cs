/*
 * Encodes one JPEG-LS scan from per-component byte lists: it creates an encoder on the writer from
 * the image context, builds one block coder per component, then passes all coders to the encoder's
 * line- or sample-interleaved routine, as chosen by the context.
 */
using SelneNo.FileFormats.Jpeg;
using System;
using System.Collections.Generic;

internal sealed class JpegLsScanEncoder2 : JpegLsCodecBase
{
    private readonly IList<byte>[] componentData;
    private readonly int[] componentSizes;
    private readonly ImageContext context;

    public JpegLsScanEncoder2(IList<byte>[] componentData, int[] componentSizes, ImageContext context)
    {
        this.componentData = componentData;
        this.componentSizes = componentSizes;
        this.context = context;
    }

    public override void Encode(BigEndianWriter3 writer)
    {
        jlx encoder = JpegLsCodecBase.CreateJpegLsEncoder(writer, this.context, this.context.ddxj());
        IBlockCoder[] coders = new IBlockCoder[this.context.ddxd()];
        // ddxd() sets the component count, so componentData and componentSizes need at least that
        // many entries; coder i uses component i's bytes, its size and ddxv()[i].
        for (int i = 0; i < this.context.ddxd(); i++)
        {
            coders[i] = JpegLsCodecBase.CreateRawDecoder(i, this.componentData[i], this.componentSizes[i], this.context, this.context.ddxv()[i]);
        }
        switch (this.context.ddxh())
        {
            case JpegLsInterleaveMode.Line:
                encoder.cmha(coders);
                return;

            case JpegLsInterleaveMode.Sample:
                encoder.cmhb(coders);
                return;
        }
        // Any interleave mode other than Line and Sample throws ArgumentOutOfRangeException, after
        // the coders are already built.
        throw new ArgumentOutOfRangeException();
    }
}
