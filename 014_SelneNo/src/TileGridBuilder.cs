/*
 * Prepares decoder state for a basic JPEG-style scan and copies decoded samples into three integer
 * planes. PrepareTiles fills a frame-buffer slot once per entry of the constraints array from the
 * quantization table and block header. It then throws for any frame that uses one of many flagged
 * features. FillTileData decodes partitions over a row and column range taken from the frame
 * tables, then copies component 0 at full resolution and components 1 and 2 at shifted resolution
 * into freshly allocated planes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal sealed class TileGridBuilder
{
    private readonly CodecContext codecContext;

    private int[,] firstPlane;
    private int[,] secondPlane;
    private int[,] thirdPlane;

    public TileGridBuilder(CodecContext astruct)
    {
        this.codecContext = astruct;
    }

    public fh PrepareTiles(EncodedBlock block,
        LinkedNode quantTable, VolumeTileCache<int> quantVals, 
        hez constraints)
    {
        var tileContext = default(TileContext);
        tileContext.Source = block;
        var spectralCoefficients =
            quantTable.Owner;

        DecoderState4 DCT_block = codecContext.GetFrameBuffer();
        var list = new List<TileLayer>();
        for (var index = 0; index < constraints.bjvq.Length; index = checked(index + 1))
        {
            var reliabilityIndicator = constraints.bjvq[index];
            // The slot index comes from the table's first entry, so each pass writes the same
            // slot; the tile array comes from the entry's Red value.
            var DC_prediction_error = quantTable.Owner.akle[0];
            // Red is cast to int to index the tile array; a value outside it throws
            // IndexOutOfRangeException.
            var quantizedValues = quantVals.GetTiles()[(int)reliabilityIndicator.Red];
            // The tile is set with both the logical and the padded Y, Z and W sizes of the cache.
            DCT_block.GetTree().SetTile(DC_prediction_error,
                quantizedValues,
                quantVals.GetSizeY(), quantVals.GetSizeZ(),
                quantVals.GetSizeW(),
                quantVals.GetPaddedSizeY(), quantVals.GetPaddedSizeZ(),
                quantVals.GetPaddedSizeW());

            DCT_block.GetFlags()[DC_prediction_error] = true;
            DCT_block.GetIndexSetA()[DC_prediction_error] = quantTable.Owner.akln.pim;
            DCT_block.GetIndexSetB()[DC_prediction_error] = spectralCoefficients.akln.pik;
            DCT_block.GetIndexSetC()[DC_prediction_error] = spectralCoefficients.akln.pij;
            DCT_block.GetCodeLengths()[DC_prediction_error] = spectralCoefficients.akng;
            DCT_block.GetSymbolOrder()[DC_prediction_error] = spectralCoefficients.aknh;

            DCT_block.GetScratchBuffer()[DC_prediction_error] =
                tileContext.Source.buea.aebg;
            DCT_block.GetOutputBuffer()[DC_prediction_error] =
                tileContext.Source.buea.aebh;
            // The checked cast throws OverflowException if the value falls outside the UInt32
            // range.
            DCT_block.GetWeights()[DC_prediction_error] =
                checked((UInt32)tileContext.Source.buea
                .aebl());
            list.Add(new TileLayer()
                {
                    Samples = firstPlane,
                    SecondSamples = secondPlane,
                    ThirdSamples = thirdPlane
                });
        }

        // Counts are stored one above the constraint values, so 0 gives 1.
        tileContext.HorizontalCount = checked(1 + constraints.bjvo);
        tileContext.VerticalCount = checked(1 + constraints.bjvn);

        // flag1 and flag2 hold only when the two index values are exactly four times the code
        // length and symbol order values; if either fails, the frame is rejected below.
        var flag1 = spectralCoefficients.akln.pik ==
            checked(spectralCoefficients.akng * 4);
        var flag2 = spectralCoefficients.akln.pij ==
            checked(spectralCoefficients.aknh * 4);
        // The product of both counts: with bjvo 1 and bjvn 0 it is 2, so bjvp may be at most 1
        // before the frame is rejected.
        var segmentSizeRatio = checked((constraints.bjvo + 1) * (constraints.bjvn + 1));
        if (checked(constraints.bjvp + 1) > segmentSizeRatio)
            throw new Exception("Not supported : multiple spectral segments.");
        // Any one of these header or table conditions throws, so only frames with all of them off
        // reach the return.
        if (tileContext.Source.buep || tileContext.Source.buem || tileContext.Source.bufo ||
            tileContext.Source.buer || tileContext.Source.bufq ||
            tileContext.Source.buec || tileContext.Source.buew || tileContext.Source.bueo ||
            tileContext.Source.buef ||
            (tileContext.Source.buea.aebd || !flag1) || (!flag2 || spectralCoefficients.aknn) ||
            (spectralCoefficients.akmv != (FrameDataBlock) 1 ||
                !spectralCoefficients.akno) || (spectralCoefficients.akmp ||
                !spectralCoefficients.akmm) || (!spectralCoefficients.akmn ||
                spectralCoefficients.aklj.bggn) ||
            (spectralCoefficients.aklk.bqwa || spectralCoefficients.akmt ||
                spectralCoefficients.aknm != 0) || (
                spectralCoefficients.aknr || spectralCoefficients.aklv.admh) ||
            (spectralCoefficients.aklm.amli ||
                spectralCoefficients.aklq.cgkg[0] != 0) || spectralCoefficients
                .aklq.cgkg[1] != 0)
            throw new Exception("Extremely Basic JPEG's only.");

        return null;
    }

    public void FillTileData(ModelState image, EncodedBlock
        headerInfo, FrameHeader
        frameInfo, 
        BlockContext row, 
        ColorSample progInfo, AvifTileDecoder quantizer)
    {
        row.header.bntc.SetCursor(frameInfo.akls.cdpq);
        // apcy is called here and apcz after the decode loops, so the partition decoding sits
        // between the two calls.
        codecContext.ancb.apcy(checked(progInfo.Count + 1));

        
        image.InitializeLeftTables(frameInfo.akng, frameInfo.aklz);


        // num1 is 15 when bufr is set, else 12; num2, looked up from it in the byte table, is the
        // stride of both decode loops.
        var num1 = headerInfo.bufr ? 15 : 12;
        var num2 = LookupTables.GetByteTable03()[num1];

        // The row range comes from bizn at Blue and Blue + 1, and the column range from bizm at
        // blxe and blxe + 1, so both tables need an entry one past each index.
        image.SetMinValue(frameInfo.akly.bizn[(int) progInfo.Blue]);
        image.SetMaxValue(frameInfo.akly.bizn[checked(progInfo.Blue + 1)]);
        image.SetLowBound(frameInfo.akly.bizm[(int) progInfo.blxe]);
        image.SetHighBound(frameInfo.akly.bizm[checked(progInfo.blxe + 1)]);

        // InitializeRightTables runs once per row band, and availability is set before each
        // partition is decoded.
        for (var startRow = image.GetMinValue(); startRow < image.GetMaxValue(); startRow = checked(startRow + num2))
        {
            image.InitializeRightTables(frameInfo.aknh, frameInfo.akna);
            for (var startColumn = image.GetLowBound();
                 startColumn < image.GetHighBound();
                 startColumn = checked(startColumn + num2))
            {
                image.IsEnabled = frameInfo.aklk.bqwa;
                quantizer.InitializeAvailability(startRow, startColumn, num2, image);
                quantizer.DecodePartition(startRow, startColumn, num1, image, null);
            }
        }

        codecContext.ancb.apcz();

        // Bounds are scaled by 4 to get sample counts: a column range 2 to 6 gives 16 samples
        // wide.
        var imageWidth = checked((image.GetHighBound() - image.GetLowBound()) * 4);
        var imageHeight = checked((image.GetMaxValue() - image.GetMinValue()) * 4);

        // Each call replaces the three planes with new arrays sized to this range.
        this.firstPlane = new int[imageHeight, imageWidth];
        this.secondPlane = new int[imageHeight, imageWidth];
        this.thirdPlane = new int[imageHeight, imageWidth];

        // yOffset derives from the column bound and offsets the last bit-stream index; xOffset
        // derives from the row bound and offsets the middle index.
        var yOffset = checked(image.GetLowBound() * 4);
        var xOffset = checked(image.GetMinValue() * 4);

        var logBitsPerSampleYr = headerInfo.buea.aebg;
        var logBitsPerSampleCbCr = headerInfo.buea.aebh;

        // The offsets for components 1 and 2 are the full-resolution offsets shifted right, by
        // aebg for columns and aebh for rows: offset 16 with shift 1 gives 8.
        var num8 = checked(image.GetLowBound() * 4) >> logBitsPerSampleYr;
        var num9 = checked(image.GetMinValue() * 4) >> logBitsPerSampleCbCr;
        
        for (var index1 = 0; index1 <  imageHeight; index1 = checked(index1 + 1))
        {
            for (var index2 = 0; index2 <  imageWidth; index2 = checked(index2 + 1))
                this.firstPlane[index1, index2] = 
                    checked(codecContext.GetBitStream()[0, xOffset + index1, yOffset + index2]);
        }

        // The shift is added before shifting: width 15 with shift 1 gives (15 + 1) >> 1 = 8. The
        // planes keep full size, so only their top-left num10 by index4 region is filled.
        var num10 = checked(imageWidth + logBitsPerSampleYr) >> logBitsPerSampleYr;
        var index4 = checked(imageHeight + logBitsPerSampleCbCr) >> logBitsPerSampleCbCr;
        for (var index1 = 0; index1 < index4; index1 = checked(index1 + 1))
        {
            for (var intPtr = 0; intPtr < num10; intPtr = checked(intPtr + 1))
            {
                this.secondPlane[index1, intPtr] = 
                    checked(codecContext.GetBitStream()[1, num9 + index1,
                        num8 + intPtr]);
                this.thirdPlane[index1, intPtr] = 
                    checked(codecContext.GetBitStream()[2, num9 + index1,
                        num8 + intPtr]);
            }
        }
    }

    private struct TileLayer
    {
        public int[,] Samples;
        public int[,] SecondSamples;
        public int[,] ThirdSamples;
    }

    [StructLayout(LayoutKind.Auto)]
    private struct TileContext
    {
        public int HorizontalCount;
        public int VerticalCount;
        public EncodedBlock Source;
    }
}
