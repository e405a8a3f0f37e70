/*
 * Decodes lossless (SOF3) JPEG data into per-component sample buffers by walking markers until
 * EOI, with state shared through dataContainer. Huffman tables are installed by id, first from the
 * table source and then from DHT segments. DRI sets the restart interval, and SOF3 reads the frame
 * header and sets up component buffers for the area. Each SOS scan runs PrepareScan, DecodeScan,
 * ApplyPrediction and WriteBlocks in that order. After DecodeScan the buffers hold differences,
 * after ApplyPrediction they hold reconstructed samples, and WriteBlocks passes them to
 * per-component writers. At EOI the components are written for the area before the buffers are
 * disposed. Other segments are skipped, DNL is rejected, and the DC buffer is released only
 * through ReleaseDcBuffer.
 */
using SelneNo;
using SelneNo.FileFormats.Jpeg;
using SelneNo.FileFormats.Jpeg.Constants;
using SelneNo.CoreExceptions;
using System;
using System.Collections.Generic;

internal sealed partial class JpegScanDecoder2 : ImageDataSettingsBase, IDisposableRaster
{
    /// <summary>
    /// Reset at the end of every PrepareScan, before the scan is decoded.
    /// </summary>
    private JpegHuffmanDecoder2 decoder;
    /// <summary>
    /// One buffer per frame component, indexed like the frame channels. Set up on SOF3, then
    /// disposed and nulled at EOI.
    /// </summary>
    private RasterBuffer2<short>[] componentBuffers;
    private RasterBuffer2<byte> dcBuffer;
    private MemoryTracker colorHandler;
    public JpegScanDecoder2()
        {}

    public RasterBuffer2<byte> GetDcBuffer()
    {
        return this.dcBuffer;
    }

    private void SetDcBuffer( RasterBuffer2<byte> value)
    {
        this.dcBuffer = value;
    }

    public MemoryTracker ColorHandler
    {
        get
        {
            return this.colorHandler;
        }
        set
        {
            this.colorHandler = value;
        }
    }

    public void ReadScans( JpegStreamReader reader, SelneNo.Rectangle area)
    {

        // Tables from the table source go in first, keyed by table id, so a DHT segment that
        // reuses an id replaces them.
        if (dataContainer.GetTableSource() != null && dataContainer.GetTableSource().GetEntropyTables()  != null)
        {
            foreach (EntropyTable entropyTable in dataContainer.GetTableSource().GetEntropyTables()) 
                dataContainer.GetHuffmanTables()[(int)entropyTable.Ti] = entropyTable;
        }
        
        bool flag = false;
        // The loop ends only at EOI or when an exception is thrown.
        while (!flag)
        {
        JpegMarkers  jpegMarker = dataContainer.GetReader().ReadMarker(true);
            switch (jpegMarker)
            {
                case JpegMarkers.Eoi:
                    flag = true;
                    // The order matters here: components are written, then the buffers are
                    // released; WriteComponents reads the component buffers.
                    this.WriteComponents(area);
                    this.ReleaseComponentBuffers();
                    break;
                case JpegMarkers.DRI:
                    // A restart interval above zero makes DecodeScan reject multi-component scans
                    // and makes ApplyPrediction restart at every row.
                    dataContainer.SetRestartInterval(RestartIntervalReader.Read(dataContainer.GetReader()).GetInterval());
                    break;
                case JpegMarkers.SOF3:
                    // SOS handling uses the buffers created here, so a SOF3 frame header must come
                    // before the first scan.
                    dataContainer.SetFrameInfo(PixelInfo.Read(dataContainer.GetReader(), FrameMarker2.Sof3));
                    dataContainer.SetProgressive( false);
                    this.InitializeBuffers(area);
                    break;
                case JpegMarkers.SOS:
                    // PrepareScan sets up the scan's component order and MCU count and resets the
                    // decoder. Then differences are decoded, turned into samples in place, and
                    // copied out.
                    dataContainer.SetScanHeader(JpegScanHeader.ReadScanHeader(dataContainer.GetReader(), dataContainer.GetFrameInfo()));
                    this.PrepareScan();
                    this.DecodeScan();
                    this.ApplyPrediction();
                    this.WriteBlocks(new ComponentWriterFactory( dataContainer));
                    break;
                case JpegMarkers.DNL:
                    throw new System.NotSupportedException(StringTable.GetString(1522710727));
                case JpegMarkers.DHT:
                    // One DHT segment can hold several tables; each one replaces the entry with
                    // its id.
                    foreach (EntropyTable entropyTable in EntropyTable.ReadTables(dataContainer.GetReader()))
                        dataContainer.GetHuffmanTables()[(int)entropyTable.Ti] = entropyTable;
                    break;
                case JpegMarkers.NotAMarker:
                // These cases read nothing further. Every marker in the default case has its
                // segment skipped.
                case JpegMarkers.Soi:
                    break;
                default:
                    dataContainer.GetReader().SkipSegment();
                    break;
            }
        }
    }

    /// <summary>
    /// Disposes the DC buffer if present and clears the reference, so a second call does nothing.
    /// </summary>
    public void ReleaseDcBuffer()
    {
        GetDcBuffer()?.Dispose();
        this.SetDcBuffer(null);
    }

    /// <summary>
    /// Disposes each non-null buffer and drops the array. With no array, it returns at once.
    /// </summary>
    private void ReleaseComponentBuffers()
    {
        if (this.componentBuffers == null)
            return;
        for (int index = 0; index < this.componentBuffers.Length; ++index)
        {
            var obj = this.componentBuffers[index];
            obj?.Dispose();
        }
        this.componentBuffers = null;
    }

    /// <summary>
    /// For each scan component, calls its writer at every MCU origin across the padded frame. It
    /// steps startY by the row stride and startX by GetOriginX. For example, a padded width of 32
    /// with an X step of 16 calls the writer at startX 0 and 16 on each MCU row.
    /// </summary>
    private void WriteBlocks( ComponentWriterFactory factory)
    {
            int num1 = MathHelper.AlignUp(this.dataContainer.GetFrameInfo().GetHeight(), this.dataContainer.GetFrameInfo().GetRowStride());
            int num2 = MathHelper.AlignUp(this.dataContainer.GetFrameInfo().GetWidth(), this.dataContainer.GetFrameInfo().GetOriginX());
            JpegScanHeader scanHeader = dataContainer.GetScanHeader();
            for (int index1 = 0; index1 < scanHeader.componentIds.Length; ++index1)
            {
                int num3 = scanHeader.componentIds[index1];
                int num4 = this.FindComponentIndex(num3);
                IList<short> objList = this.componentBuffers[num4].GetItems();
                IShortWriter2 writer = factory.GetWriter(num3);
                for (int startY = 0; startY < num1; startY += this.dataContainer.GetFrameInfo().GetRowStride())
                {
                    for (int startX = 0; startX < num2; startX += this.dataContainer.GetFrameInfo().GetOriginX())
                    {
                        writer.Write( objList, startX, startY);
                    }
                }
            }
    }

    /// <summary>
    /// Single-component scans take their own path. Interleaved scans are refused when a restart
    /// interval is set.
    /// </summary>
    private void DecodeScan()
    {
        if (dataContainer.GetScanHeader().componentIds.Length == 1)
        {
            this.DecodeSingleComponent();
        }
        else
        {
            if (dataContainer.GetRestartInterval() > 0)
                throw new System.NotSupportedException(StringTable.GetString(1522710702));
            this.DecodeInterleaved();
        }
    }

    /// <summary>
    /// Rebuilds samples from decoded differences in place, component by component. Samples sit in a
    /// row-major grid of lineWidth per row. A subsampled component only uses every stepX-th column
    /// and stepY-th row. For example, an X step of 2 with NibblesHigh 1 gives stepX 2, so x runs 0,
    /// 2, 4 and the left neighbour is two slots back.
    /// </summary>
    private void ApplyPrediction()
    {
        JpegScanHeader scanHeader = dataContainer.GetScanHeader();
        int lineWidth = MathHelper.AlignUp(this.dataContainer.GetFrameInfo().GetWidth(), this.dataContainer.GetFrameInfo().GetOriginX());
        int height = MathHelper.AlignUp(this.dataContainer.GetFrameInfo().GetHeight(), this.dataContainer.GetFrameInfo().GetRowStride());
        for (int index1 = 0; index1 < scanHeader.componentIds.Length; ++index1)
        {
            int componentId = scanHeader.componentIds[index1];
            int componentIndex = this.FindComponentIndex(componentId);
            NibbleRecord component = this.dataContainer.GetFrameInfo().GetChannels()[componentIndex];
            int stepX = this.dataContainer.GetFrameInfo().GetOriginX() / component.NibblesHigh();
            int stepY = this.dataContainer.GetFrameInfo().GetRowStride() / component.NibblesLow();
            IList<short> samples = this.componentBuffers[componentIndex].GetItems();
            // With restarts, the first sample of every row starts from the initial value.
            // Otherwise only the component's very first sample does.
            bool restartEachRow = this.dataContainer.GetRestartInterval() > 0;
            for (int y = 0; y < height; y += stepY)
            {
                int rowStart = y * lineWidth;
                // This is negative when y is 0, but it is read only for rows after the first,
                // because row 0 uses the origin case or the left predictor.
                int previousRowStart = rowStart - stepY * lineWidth;
                for (int x = 0; x < lineWidth; x += stepX)
                {
                    short difference = samples[rowStart + x];
                    if (x == 0 && (restartEachRow || y == 0))
                    {
                        // The initial value is 2^(bitDepth-1): 128 for 8-bit or 2048 for 12-bit. A
                        // stored -3 at the origin of an 8-bit image yields 125.
                        short initialValue = (short)(1 << (this.dataContainer.GetFrameInfo().GetBitDepth() - 1));
                        samples[rowStart] = (short)(difference + initialValue);
                        continue;
                    }

                    PredictorKind predictorKind;
                    // The first row predicts from the left and the first column from the sample
                    // above. All other positions use the scan's predictor selection.
                    if (x > 0 && y == 0)
                        predictorKind = PredictorKind.To;
                    else if (x == 0 && y > 0)
                        predictorKind = PredictorKind.LastStrideFirstElem;
                    else
                        predictorKind = (PredictorKind)scanHeader.predictorSelection;

                    short prediction;
                    switch (predictorKind)
                    {
                        case PredictorKind.To:
                            prediction = samples[rowStart + (x - stepX)];
                            break;
                        case PredictorKind.LastStrideFirstElem:
                            prediction = samples[previousRowStart + x];
                            break;
                        case PredictorKind.LastStrideLastElem:
                            prediction = samples[previousRowStart + (x - stepX)];
                            break;
                        case PredictorKind.Plain:
                            // Left plus above minus upper-left. For example, 100 + 110 - 105 gives
                            // 105.
                            prediction = (short)(samples[rowStart + (x - stepX)] + samples[previousRowStart + x] - samples[previousRowStart + (x - stepX)]);
                            break;
                        // For example, left 100, above 110 and upper-left 115 give 100 + (-5 >> 1)
                        // = 97, because the shift rounds down rather than toward zero.
                        case PredictorKind.LeftPlusHalfDelta:
                            // Halving uses an arithmetic right shift.
                            prediction = (short)(samples[rowStart + (x - stepX)] + ((samples[previousRowStart + x] - samples[previousRowStart + (x - stepX)]) >> 1));
                            break;
                        case PredictorKind.AbovePlusHalfDelta:
                            // Above plus half of (left minus upper-left), with the same shift
                            // rounding.
                            prediction = (short)(samples[previousRowStart + x] + ((samples[rowStart + (x - stepX)] - samples[previousRowStart + (x - stepX)]) >> 1));
                            break;
                        case PredictorKind.Average:
                            // Integer division truncates toward zero, so left 100 and above 103
                            // predict 101.
                            prediction = (short)((samples[rowStart + (x - stepX)] + samples[previousRowStart + x]) / 2);
                            break;
                        default:
                            // Any other predictor selection throws NotSupportedException.
                            throw new System.NotSupportedException(StringTable.GetString(1522711403));
                    }
                    // The sum is computed as an int and cast to short, which keeps the low 16
                    // bits, so out-of-range results wrap.
                    samples[rowStart + x] = (short)(difference + prediction);
                }
            }
        }
    }

    /// <summary>
    /// Sets up the scan's component order and MCU count. A single-component scan forces the
    /// component's depth, spacing and length to 1, takes the MCU count from its Code, and lists
    /// only that component. An interleaved scan takes the MCU count from width over GetOriginX,
    /// rounded up. It then lists each component's index NibblesHigh * NibblesLow times, using the
    /// spectral end as the running write position. For example, factors 2x2, 1x1 and 1x1 on indexes
    /// 0, 1 and 2 give [0,0,0,0,1,2] with spectral end 6.
    /// </summary>
    private void PrepareScan()
    {
        if (this.dataContainer.GetScanHeader().componentIds.Length == 1)
        {
            int componentIndex = this.FindComponentIndex(this.dataContainer.GetScanHeader().componentIds[0]);
            NibbleRecord component = this.dataContainer.GetFrameInfo().GetChannels()[componentIndex];
            component.SetDepth( 1);
            component.SetSpacing( 1);
            component.SetLengthValue( 1);
            this.dataContainer.SetMcuCount(component.Code);
            this.dataContainer.GetScanHeader().SetPredictors(new int[] { componentIndex });
            this.dataContainer.GetScanHeader().SetSpectralEnd( 1);
        }
        else
        {
            dataContainer.SetMcuCount(MathHelper.CeilDiv(this.dataContainer.GetFrameInfo().GetWidth(), this.dataContainer.GetFrameInfo().GetOriginX()));
            dataContainer.GetScanHeader().SetSpectralEnd(0);

            for (int index1 = 0; index1 < dataContainer.GetScanHeader().componentIds.Length; ++index1)
            {
                int componentId = this.dataContainer.GetScanHeader().componentIds[index1];
                int componentIndex = this.FindComponentIndex(componentId);
                NibbleRecord component = this.dataContainer.GetFrameInfo().GetChannels()[componentIndex];

                component.SetLengthValue(component.NibblesHigh() * component.NibblesLow());
                component.SetDepth(component.NibblesHigh());
                component.SetSpacing(component.NibblesLow());
                // Counts down LengthValue times; index2 serves only as the loop counter.
                for (int index2 = component.LengthValue(); index2-- > 0; )
                {
                    // The array from GetPredictors must have room for the total count of all scan
                    // components.
                    int[] predictors = dataContainer.GetScanHeader().GetPredictors();
                    JpegScanHeader scanHeader = dataContainer.GetScanHeader();
                    int position = scanHeader.GetSpectralEnd();
                    scanHeader.SetSpectralEnd(position + 1);
                    predictors[position] = componentIndex;
                }
            }
        }
        this.decoder.ResetDecoder();
    }

    /// <summary>
    /// Linear search of the frame channels by ColorIndex; the first match wins. An id with no match
    /// throws FrameworkException wrapping ImageLoadException.
    /// </summary>
    private int FindComponentIndex( int componentId)
    {
            int num = -1;
            for (int index = 0; index < this.dataContainer.GetFrameInfo().GetChannels().Length; ++index)
            {
                if (this.dataContainer.GetFrameInfo().GetChannels()[index].ColorIndex() == componentId)
                {
                    num = index;
                    break;
                }
            }
            if (num < 0)
                throw new SelneNo.CoreExceptions.FrameworkException( string.Empty,  new SelneNo.CoreExceptions.ImageLoadException(StringTable.GetString(1522710822)));
            return num;
    }
}
