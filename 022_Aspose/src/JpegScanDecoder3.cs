/*
 * Decodes a lossless JPEG stream into an 8-bit interleaved pixel buffer by walking its markers in
 * order. DecodeMarkers drives everything: table segments fill the descriptor's entropy tables, and
 * an SOF3 frame header sets the frame and calls AllocateBuffers. Each SOS scan is then read, laid
 * out by SetupScan, entropy-decoded, un-predicted by UndoPrediction and handed to a
 * JpegComponentMap. At EOI the requested rectangle of every component plane is copied into output
 * and the planes are released. The descriptor's reader, frame, scan and tables, plus the planes
 * array indexed by frame component order, are the state shared between steps, so a frame header
 * must be read before any scan.
 */
using System;
using System.Collections.Generic;

using Aspose.PSD.FileFormats.Jpeg;
using Aspose.PSD.FileFormats.Jpeg.Constants;

internal sealed partial class JpegScanDecoder3 : ImageDescriptorBase, IInfoHolder
{
    private HuffmanDecoder3 decoder;

    /// <summary>
    /// One 16-bit sample plane per frame component, at the same index as that component in the
    /// frame's entries; FindComponentIndex maps scan component ids to these indices.
    /// </summary>
    private TiledBuffer<short>[] planes;

    private TiledBuffer<byte> output;

    private int planeCount;

    private BlockKind options;

    public JpegScanDecoder3()
    {
    }

    public TiledBuffer<byte> GetBytePlane() => this.output;

    public int GetPlaneCount() => this.planeCount;

    public BlockKind Options { get => this.options; set => this.options = value; }

    /// <summary>
    /// Reads the markers of the stream and decodes the scans.
    /// </summary>
    public void DecodeMarkers(JpegStreamReader wntrin, Aspose.PSD.Rectangle trIn)
    {
        // Tables already known to the table source are installed first, so a DHT segment in the
        // stream later overwrites any entry with the same TableInfo slot.
        if (Descriptor.GetTableSource() != null && Descriptor.GetTableSource().GetTables() != null)
        {
            foreach (EntropyTable et in Descriptor.GetTableSource().GetTables())
            {
                Descriptor.GetEntropyTables()[(int)et.TableInfo] = et;
            }
        }

        bool finished = false;
        while (!finished)
        {
            JpegMarkers bjj = Descriptor.GetReader().ReadMarker();
            switch (bjj)
            {
                // EOI ends the loop, and the output is filled before the planes are freed because
                // CopyToOutput reads them.
                case JpegMarkers.Eoi:
                    finished = true;
                    this.CopyToOutput(trIn);
                    this.ReleasePlanes();
                    continue;
                // Restart intervals are rejected outright, as is DNL below, so such streams fail
                // with NotSupportedException instead of decoding.
                case JpegMarkers.DRI:
                    throw new NotSupportedException(StringTable.DecodeString(2109625473));
                case JpegMarkers.SOF3:
                    Descriptor.SetFrame(ChunkRecord.ReadFrom(Descriptor.GetReader(), MarkerCode.Sof3));
                    Descriptor.SetIsColor(false);
                    this.AllocateBuffers(trIn);
                    continue;
                // These steps run in this order for every scan. The header must be read before
                // SetupScan builds the component order, and prediction can only be undone once all
                // differences of the scan are decoded.
                case JpegMarkers.SOS:
                    Descriptor.SetScan(ScanHeader.Read(Descriptor.GetReader(), Descriptor.GetFrame()));
                    this.SetupScan();
                    this.DecodeScan();
                    this.UndoPrediction();
                    this.WriteComponents(new JpegComponentMap(Descriptor));
                    continue;
                case JpegMarkers.DNL:
                    throw new NotSupportedException(StringTable.DecodeString(2109625552));
                case JpegMarkers.DHT:
                    EntropyTable[] h = EntropyTable.ReadTables(Descriptor.GetReader());
                    foreach (EntropyTable et in h)
                    {
                        Descriptor.GetEntropyTables()[(int)et.TableInfo] = et;
                    }

                    continue;
                case JpegMarkers.DQT:
                    // DQT leaves the switch with break, so its payload is skipped by length like
                    // any marker not listed here.
                    break;
                case JpegMarkers.NotAMarker:
                // These carry no length field, so nothing is skipped and reading continues at the
                // next marker.
                case JpegMarkers.Soi:
                    continue;
            }

            this.SkipMarker();
        }
    }

    /// <summary>
    /// Clean up
    /// </summary>
    public void Release()
    {
        // Frees the byte output and any component planes still held.
        this.ReleasePlanes();
        // planeCount is zeroed only together with the output; if no output exists it keeps its
        // value.
        if (this.output != null)
        {
            this.output.Dispose();
            this.output = null;
            this.planeCount = 0;
        }
    }

    private void ReleasePlanes()
    {
        // Null entries are tolerated and the array is dropped afterwards, so calling this again,
        // as EOI and then Release do, disposes each plane once.
        if (this.planes != null)
        {
            for (int i = 0; i < this.planes.Length; i++)
            {
                if (this.planes[i] != null)
                {
                    this.planes[i].Dispose();
                }
            }

            this.planes = null;
        }
    }

    /// <summary>
    /// Passes the decoded samples of the scan components to the component map.
    /// </summary>
    /// <param name="channels">The component map.</param>
    private void WriteComponents(JpegComponentMap channels)
    {
        // dy and dx are the frame's Y and X offsets passed through BitMath2.RoundUpToMultiple with
        // the frame's depth and width values. The loops step by those same values, so
        // WriteShortSequence is called once per block origin; for example dx 16 with width 8 gives
        // origins 0 and 8.
        int dy = BitMath2.RoundUpToMultiple(Descriptor.GetFrame().GetYOffset(), Descriptor.GetFrame().GetDepth());
        int dx = BitMath2.RoundUpToMultiple(Descriptor.GetFrame().GetXOffset(), Descriptor.GetFrame().GetWidth());
        ScanHeader scan = Descriptor.GetScan();

        for (int q = 0; q < scan.componentIds.Length; q++)
        {
            int c = scan.componentIds[q];
            int index = this.FindComponentIndex(c);
            IList<short> samples = this.planes[index].GetBackingList();
            IShortSequenceWriter d = channels.GetComponent(c);
            int j = 0;

            while (j < dy)
            {
                int i = 0;
                while (i < dx)
                {
                    d.WriteShortSequence(samples, i, j);

                    i += Descriptor.GetFrame().GetWidth();
                }

                j += Descriptor.GetFrame().GetDepth();
            }
        }
    }

    /// <summary>
    /// Copies the requested rectangle of all components into the output buffer as 8-bit values.
    /// </summary>
    /// <param name="rectangle">Dimensions for cutting.</param>
    private void CopyToOutput(Aspose.PSD.Rectangle rectangle)
    {
        // Row stride of each plane, the same padded width UndoPrediction uses, and rectangle
        // coordinates are turned into plane indices with it.
        int imageWidth = BitMath2.RoundUpToMultiple(Descriptor.GetFrame().GetXOffset(), Descriptor.GetFrame().GetWidth());

        int bitsPerComponent = Descriptor.GetFrame().GetBitDepth();

        // For 12-bit samples mask is 4095, so 4095 scales to 4095*255/4095 = 255 and 2048 to
        // 522240/4095, truncated to 127. 8-bit samples are copied by a plain cast.
        int mask = (1 << bitsPerComponent) - 1;
        const int halfWayPoint = 255;

        IList<byte> imageBuffer = this.output.GetBackingList();

        int ncomp = Descriptor.GetFrame().GetEntries().Length;
        for (int k = 0; k < ncomp; k++)
        {
            IList<short> compptr = this.planes[k].GetBackingList();

            // index starts at the rectangle's top-left sample and moves down one plane row per
            // output row. off starts at k and steps by ncomp, interleaving components, so with
            // three components component 1 lands at 1, 4, 7 and so on.
            int index = (rectangle.Y * imageWidth) + rectangle.X;
            int off = k;

            if (bitsPerComponent == 8)
            {
                for (int row = 0; row < rectangle.Height; row++)
                {
                    for (int column = 0; column < rectangle.Width; column++)
                    {
                        short v = compptr[index + column];
                        imageBuffer[off] = (byte)v;
                        off += ncomp;
                    }

                    index += imageWidth;
                }
            }
            else
            {
                for (int row = 0; row < rectangle.Height; row++)
                {
                    for (int column = 0; column < rectangle.Width; column++)
                    {
                        short v = compptr[index + column];
                        imageBuffer[off] = (byte)((v * halfWayPoint) / mask);
                        off += ncomp;
                    }

                    index += imageWidth;
                }
            }
        }
    }

    private void DecodeScan()
    {
        if (Descriptor.GetScan().componentIds.Length == 1)
        {
            this.DecodeSingleComponent();
        }
        else
        {
            this.DecodeInterleaved();
        }
    }

    /// <summary>
    /// Reverses the lossless prediction of the decoded differences.
    /// </summary>
    private void UndoPrediction()
    {
        ScanHeader scan = Descriptor.GetScan();
        int imageWidth = BitMath2.RoundUpToMultiple(Descriptor.GetFrame().GetXOffset(), Descriptor.GetFrame().GetWidth());
        int imageHeight = BitMath2.RoundUpToMultiple(Descriptor.GetFrame().GetYOffset(), Descriptor.GetFrame().GetDepth());
        for (int k = 0; k < scan.componentIds.Length; k++)
        {
            int compno = this.FindComponentIndex(scan.componentIds[k]);
            LayerBlendHeader ims = Descriptor.GetFrame().GetEntries()[compno];
            // A zero factor would divide by zero below, and a factor larger than the frame's value
            // gives a step of 0 (for example 1 / 2). Both cases are rejected as invalid sampling.
            if (ims.GetPackedHigh() <= 0 || ims.GetPackedLow() <= 0)
            {
                throw new Aspose.PSD.CoreExceptions.FrameworkException(string.Empty, new Aspose.PSD.CoreExceptions.ImageLoadException("Invalid component sampling factors."));
            }

            // Samples of a subsampled component sit every hStep columns and vStep rows in the
            // plane. With width 2 and a horizontal factor of 1, only even columns are
            // reconstructed and the left neighbour is two positions back.
            int hStep = Descriptor.GetFrame().GetWidth() / ims.GetPackedHigh();
            int vStep = Descriptor.GetFrame().GetDepth() / ims.GetPackedLow();
            if (hStep <= 0 || vStep <= 0)
            {
                throw new Aspose.PSD.CoreExceptions.FrameworkException(string.Empty, new Aspose.PSD.CoreExceptions.ImageLoadException("Invalid component sampling factors."));
            }

            IList<short> compptr = this.planes[compno].GetBackingList();

            for (int height = 0; height < imageHeight; height += vStep)
            {
                int width = height * imageWidth;
                // rowcount is the start of the previous processed row. It is negative on row 0,
                // which never reads it because that row uses the first-sample or Left predictor.
                int rowcount = width - vStep * imageWidth;

                for (int imageIndex = 0; imageIndex < imageWidth; imageIndex += hStep)
                {
                    short i1 = compptr[width + imageIndex];
                    short k1;

                    // The first sample has no neighbours and is predicted as half the range, 1 <<
                    // (P - 1); for 8-bit data a stored difference of 5 becomes 128 + 5 = 133.
                    if (imageIndex == 0 && height == 0)
                    {
                        k1 = (short)(1 << (Descriptor.GetFrame().GetBitDepth() - 1));
                        compptr[0] = (short)(i1 + k1);
                    }
                    else
                    {
                        PredictorKind predictor;
                        // The first row always predicts from the left and the first column from
                        // above. Only interior samples use the selector from the scan header's
                        // spectralStart field, which in lossless scans holds the predictor number.
                        if (imageIndex > 0 && height == 0)
                        {
                            predictor = PredictorKind.Left;
                        }
                        else if (imageIndex == 0 && height > 0)
                        {
                            predictor = PredictorKind.Above;
                        }
                        else
                        {
                            predictor = (PredictorKind)scan.spectralStart;
                        }

                        short left;
                        short above;
                        short upperLeft;
                        switch (predictor)
                        {
                            case PredictorKind.Left:
                                k1 = compptr[width + (imageIndex - hStep)];
                                break;
                            case PredictorKind.Above:
                                k1 = compptr[rowcount + imageIndex];
                                break;
                            case PredictorKind.UpperLeft:
                                k1 = compptr[rowcount + (imageIndex - hStep)];
                                break;
                            // With left 10, above 12 and upper-left 9 the gradient prediction is
                            // 10 + 12 - 9 = 13.
                            case PredictorKind.Gradient:
                                left = compptr[width + (imageIndex - hStep)];
                                above = compptr[rowcount + imageIndex];
                                upperLeft = compptr[rowcount + (imageIndex - hStep)];
                                k1 = (short)((left + above) - upperLeft);
                                break;
                            case PredictorKind.LeftPlusHalfGradient:
                                left = compptr[width + (imageIndex - hStep)];
                                above = compptr[rowcount + imageIndex];
                                upperLeft = compptr[rowcount + (imageIndex - hStep)];
                                // The halving is an arithmetic shift, so negative half-gradients
                                // round down.
                                k1 = (short)(left + ((above - upperLeft) >> 1));
                                break;
                            case PredictorKind.AbovePlusHalfGradient:
                                left = compptr[width + (imageIndex - hStep)];
                                above = compptr[rowcount + imageIndex];
                                upperLeft = compptr[rowcount + (imageIndex - hStep)];
                                k1 = (short)(above + ((left - upperLeft) >> 1));
                                break;
                            case PredictorKind.Average:
                                left = compptr[width + (imageIndex - hStep)];
                                above = compptr[rowcount + imageIndex];
                                k1 = (short)((left + above) / 2);
                                break;
                            // Any other selector value ends decoding with NotSupportedException.
                            default:
                                throw new NotSupportedException(StringTable.DecodeString(2109625593));
                        }

                        // Samples are reconstructed in place, left to right and top to bottom, so
                        // each prediction reads neighbours that already hold final values; the sum
                        // is truncated to 16 bits.
                        compptr[width + imageIndex] = (short)(i1 + k1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets up the sampling structure of the current scan.
    /// </summary>
    private void SetupScan()
    {
        LayerBlendHeader s;

        // For one component each MCU holds a single unit. The sampling values are forced to 1, the
        // MCUs per line come from the component's Mode value, and the order array is replaced by
        // one entry.
        if (Descriptor.GetScan().componentIds.Length == 1)
        {
            int index = this.FindComponentIndex(Descriptor.GetScan().componentIds[0]);
            s = Descriptor.GetFrame().GetEntries()[index];

            s.SetExtent(1);
            s.SetEnd(1);
            s.SetStart(1);

            Descriptor.SetMcusPerLine(s.Mode);
            Descriptor.GetScan().SetDcPredictors(new int[] { index });
            Descriptor.GetScan().EobRun(1);
        }
        else
        {
            Descriptor.SetMcusPerLine(BitMath2.CeilDivide(Descriptor.GetFrame().GetXOffset(), Descriptor.GetFrame().GetWidth()));
            // EobRun serves as the running write position into the scan's order array, which is
            // reused here rather than allocated, so it must already be long enough.
            Descriptor.GetScan().EobRun(0);
            for (int i = 0; i < Descriptor.GetScan().componentIds.Length; i++)
            {
                int ci = Descriptor.GetScan().componentIds[i];

                int index = this.FindComponentIndex(ci);
                s = Descriptor.GetFrame().GetEntries()[index];
                s.SetStart(s.GetPackedHigh() * s.GetPackedLow());
                s.SetExtent((int)s.GetPackedHigh());
                s.SetEnd((int)s.GetPackedLow());

                // Each component contributes GetPackedHigh() * GetPackedLow() entries of its
                // index. With products 4, 1 and 1 the order becomes 0,0,0,0,1,2 and EobRun ends at
                // 6.
                int j = s.GetStart();
                while (j-- > 0)
                {
                    int[] order = Descriptor.GetScan().GetDcPredictors();
                    ScanHeader scan = Descriptor.GetScan();
                    int position = scan.EobRun();
                    scan.EobRun(position + 1);
                    order[position] = index;
                }
            }
        }

        this.decoder.Reset();
    }

    /// <summary>
    /// Gets the index of the frame component with the given identifier.
    /// </summary>
    /// <param name="ci">The component identifier.</param>
    /// <returns>System.Int32.</returns>
    private int FindComponentIndex(int ci)
    {
        int index = -1;

        // The first entry whose kind equals the id wins, and later duplicates are never reached.
        // An id absent from the frame throws ImageLoadException wrapped in FrameworkException.
        for (int j = 0; j < Descriptor.GetFrame().GetEntries().Length; j++)
        {
            if (Descriptor.GetFrame().GetEntries()[j].GetKind() == ci)
            {
                index = j;
                break;
            }
        }

        if (index < 0)
        {
            throw new Aspose.PSD.CoreExceptions.FrameworkException(string.Empty, new Aspose.PSD.CoreExceptions.ImageLoadException(StringTable.DecodeString(2109625930)));
        }

        return index;
    }

    private void SkipMarker()
    {
        int markerSize;
        Descriptor.GetReader().ReadUInt16(out markerSize);
        // The length counts its own two bytes, so a value of 10 skips 8 more; values below 2
        // cannot be valid and are rejected.
        if (markerSize < 2)
        {
            throw new Aspose.PSD.CoreExceptions.FrameworkException(string.Empty, new Aspose.PSD.CoreExceptions.ImageLoadException("Invalid marker length."));
        }

        Descriptor.GetReader().Skip(markerSize - 2);
    }
}
