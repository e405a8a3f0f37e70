/*
 * Drives a block decoder for one image tile and copies the decoded planes out. Extract fills the
 * decoder state from decoder.djda() with per-channel entries for each box in header.apry. It then
 * checks the tile count and a list of frame and encoder flags, and throws when any check fails.
 * RenderTile walks the tile's block grid between boundaries taken from encoderState.Mixer and
 * decodes each block through the AvifTileDecoder. It then copies plane 0 at full size, and planes
 * 1 and 2 reduced by the frame's shifts, into the three plane fields.
 */
using System;
using System.Collections.Generic;
using Aspose.Rendering;

internal sealed class ImageTileExtractor
    {
        /// <summary>
        /// RenderTile replaces the three plane fields with new arrays on each call; Extract only
        /// copies their current references.
        /// </summary>
        private int[,] firstPlane;
        private int[,] secondPlane;
        private int[,] thirdPlane;
        /// <summary>
        /// TileCountX and TileCountY are one more than header.aprw and header.aprv.
        /// </summary>
        private struct ExtractionState
        {
            public int TileCountX;
            public int TileCountY;
            public BlockFrame Context;
        }
        private struct TileChannels
        {
            public int[,] FirstPlane;
            public int[,] SecondPlane;
            public int[,] ThirdPlane;
        }

        private readonly BlockDecoder2 decoder;

        public ImageTileExtractor(BlockDecoder2 p_converter)
        {
            this.decoder = p_converter;
        }

        public MatrixState Extract(BlockFrame frame, GroupNode2 group, PaddedVolume<int> volume, ImageHeader2 header)
        {
            EncoderState encoderState;
            encoderState = group.codr;
            ImageTileExtractor.ExtractionState state = new ImageTileExtractor.ExtractionState();
            state.Context=frame;
            DecoderState6 decoderState = decoder.djda();
            int[,,] slice;
            int channel;
            int index;
            List<ImageTileExtractor.TileChannels> channelsList=new List<ImageTileExtractor.TileChannels>();
            BoxEntry box;
            ImageTileExtractor.TileChannels channels;
            for(index=0;index<header.apry.Length;index++){
box=header.apry[index];
            // The channel index is read from group.codr.Counters[0] on each iteration, and every
            // table entry below is written at that index.
            channel = group.codr.Counters[0];
            // box.dbwz selects which slice of the padded volume the decoder state receives.
            slice = volume.GetSlices()[(int)box.dbwz];
            decoderState.GetIntSequence().SetSliceData(channel, slice, volume.GetHeight(), volume.GetDepth(), volume.GetFrameCount(), volume.GetPaddedHeight(), volume.GetPaddedDepth(), volume.GetPaddedFrames());
            decoderState.GetChannelFlags()[channel] = true;
            decoderState.GetPrimaryTable()[channel] = group.codr.Palette.addp;
            decoderState.GetSecondaryTable()[channel] = encoderState.Palette.addn;
            decoderState.GetTertiaryTable()[channel] = encoderState.Palette.addm;
            decoderState.GetIndexBuffer()[channel] = encoderState.RowCount;
            decoderState.GetOffsetBuffer()[channel] = encoderState.ColumnCount;
            decoderState.GetDataBytes()[channel] = state.Context.cmiz.addz;
            decoderState.GetTrailerBytes()[channel] = state.Context.cmiz.adea;
            decoderState.GetChecksums()[channel] =(uint) state.Context.cmiz.adee();
            // The struct copies the references the plane fields hold at this moment, so a later
            // RenderTile that replaces the fields does not change entries already in the list.
            channels =default(ImageTileExtractor.TileChannels);
            channels.FirstPlane=firstPlane;
            channels.SecondPlane=secondPlane;
            channels.ThirdPlane=thirdPlane;
            channelsList.Add(channels);
            }
            state.TileCountX = 1 + header.aprw;
            state.TileCountY = 1 + header.aprv;
            bool widthMatches;
            bool heightMatches;
            int tileCount;
            // Both checks compare palette sizes against four times the row and column counts; a
            // mismatch makes the check below throw.
            widthMatches = encoderState.Palette.addn == encoderState.RowCount * 4;
            heightMatches = encoderState.Palette.addm == encoderState.ColumnCount * 4;
            // For example, aprw = 1 and aprv = 2 give (1 + 1) * (2 + 1) = 6 tiles, so aprx + 1 may
            // be at most 6.
            tileCount = (header.aprw + 1) * (header.aprv + 1);
            if (header.aprx + 1 > tileCount)
                throw new Exception(StringTable.GetString(1523013952));
            // Any one of these frame or encoder conditions, or either size mismatch, raises the
            // exception; each must hold its accepted value for the method to get past this point.
            if (state.Context.cmjo || state.Context.cmjl || state.Context.cmkn || state.Context.cmjq || state.Context.cmkp || state.Context.cmjb || state.Context.cmjv || state.Context.cmjn || state.Context.cmje || state.Context.cmiz.addw || !widthMatches || !heightMatches || encoderState.IsTransparent || encoderState.ExtraOptions != (AvifPixelData)1 || !encoderState.IsPremultiplied || encoderState.IsSigned || !encoderState.IsInitialized || !encoderState.IsReversed || encoderState.Transformer.ccvn || encoderState.Quantizer.djdk || encoderState.IsBusy || encoderState.AlphaChannel != 0 || encoderState.IsReady || encoderState.PixelGrid.bpjz || encoderState.Sampler.clxi || encoderState.Tracer.cxcw[0] != 0 || encoderState.Tracer.cxcw[1] != 0)
                throw new Exception(StringTable.GetString(1523013947));
            return null;
        }

        public void RenderTile(PredictorState predictor, BlockFrame frame, EncoderState encoderState, DecoderState4 decoderState, BoxEntry box, AvifTileDecoder tileDecoder)
        {
            decoderState.Header.dhfa.SetChecksum(encoderState.Shader.cpqs);
            decoder.djca.waf(box.dbxd + 1);
            predictor.InitializeCounts(encoderState.RowCount, encoderState.KeyBytes);
            int step;
            int x;
            int y;
            int height;
            int width;
            int row;
            int col;
            int subRow;
            int subCol;
            // The block geometry entry, and so the step between blocks, depends on frame.cmkq:
            // entry 15 when it is set, 12 otherwise.
            int id = frame.cmkq ? 15 : 12;
            step = BlockGeometry.zrv()[id];
            // Tile bounds come from consecutive boundary entries: index dbxb spans aqrh[dbxb] to
            // aqrh[dbxb + 1], and index dbxa spans aqrg[dbxa] to aqrg[dbxa + 1].
            predictor.SetMinX(encoderState.Mixer.aqrh[(int)box.dbxb]);
            predictor.SetMaxX(encoderState.Mixer.aqrh[box.dbxb + 1]);
            predictor.SetMinY(encoderState.Mixer.aqrg[(int)box.dbxa]);
            predictor.SetMaxY(encoderState.Mixer.aqrg[box.dbxa + 1]);
            x = predictor.GetMinX();
            while (x < predictor.GetMaxX())
            {
                // Frequencies are reinitialized for each x position, while counts were initialized
                // once before the loop.
                predictor.InitializeFrequencies(encoderState.ColumnCount, encoderState.SeedBytes);
                y = predictor.GetMinY();
                while (y < predictor.GetMaxY())
                {
                    predictor.cavk = encoderState.Quantizer.djdk;
                    tileDecoder.InitEdgeAvailability(x, y, step, predictor);
                    tileDecoder.DecodePartition(x, y, id, predictor, null);
                    y += step;
                }
                x += step;
            }
            // The djca.waf call before decoding and this djca.wag call bracket the block loop.
            decoder.djca.wag();
            // Plane sizes are the bound ranges scaled by 4; for example, a Y range of 2 to 6 gives
            // a width of 16. The first plane index follows the X range and the second follows the
            // Y range.
            width = (predictor.GetMaxY() - predictor.GetMinY()) * 4;
            height = (predictor.GetMaxX() - predictor.GetMinX()) * 4;
            firstPlane = new int[height, width];
            secondPlane = new int[height, width];
            thirdPlane = new int[height, width];
            int x0;
            int y0;
            int y00 = predictor.GetMinY() * 4;
            int x00 = predictor.GetMinX() * 4;
            int firstShift = frame.cmiz.addz;
            int secondShift = frame.cmiz.adea;
            // Multiplication binds tighter than the shift, so x0 is (minY * 4) >> firstShift; for
            // example, minY = 2 with firstShift = 1 gives 4.
            x0 = predictor.GetMinY() * 4 >> firstShift;
            y0 = predictor.GetMinX() * 4 >> secondShift;
            for(row=0;row<height;row++)
                for(col=0;col<width;col++)
                    firstPlane[row,col]=decoder.djct()[0, x00 + row, y00 + col];
            // Addition binds tighter than the shift: a width of 16 with firstShift = 1 gives (16 +
            // 1) >> 1 = 8 entries, and with a shift of 0 all 16. The reduced planes were allocated
            // at full size, so only their leading part is filled.
            int innerCount = width + firstShift >> firstShift;
            int outerCount = height + secondShift >> secondShift;
            for(subRow=0;subRow<outerCount;subRow++)
                for(subCol=0;subCol<innerCount;subCol++){
                    secondPlane[subRow,subCol]=decoder.djct()[1,y0 + subRow, x0 + subCol];
                    thirdPlane[subRow,subCol]=decoder.djct()[2,y0 + subRow, x0 + subCol];
            }
        }
    }
