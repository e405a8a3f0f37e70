/*
 * Decodes pixel data into an output array by repeatedly reading data into one reused buffer and
 * writing each filled portion as rows of a moving region. The loop runs until position reaches the
 * target count, checks for cancellation on each pass, and skips rows below fbz. The cursor field
 * and fca together decide when the cursor must be rebuilt for a new band of rows. u holds the
 * count that the current cursor must reach before that rebuild.
 */
using System.Collections.Generic;
using System;
using System.Diagnostics;

internal sealed class BlockProcessor: StreamBase2<BlockStream>
{
    /// <summary>
    /// Kept across Process calls; it is null until the first row at or past fbz is reached.
    /// </summary>
    Cursor2 cursor;
    public BlockProcessor(BlockStream parent, ArrayReader logger, CallContext dst, IProcessor processor, ImageRegion _decoding_parameters) : base(logger, dst, processor, parent, _decoding_parameters) { }

    protected override byte[] Process(ImageRegion _decoding_parameters)
    {
        byte[] buffer;
        int position;
        Token2 token;
        byte[] output;
        int startRow, height, num;
        ICancelCheck portal;
        Buffer2 chunkStream;
        var interlaced = this.v();
        output = this.v(_decoding_parameters);
        var pixels_remainded = _decoding_parameters.c() * _decoding_parameters.t();
        position = 0;
        // A cursor left from an earlier call may move position forward before any reading starts.
        if (cursor != null) cursor.ItiFd(pixels_remainded, ref position);
        buffer = t();
        // Region width in units of fbx; for example, a buffer of 4096 bytes with fbx of 4 gives
        // 1024.
        var rowWidth = buffer.Length / fbx;
        Buffer2 bufferStream = new Buffer2(buffer);
        ImageRegion region = new ImageRegion(0, 0, ((BufferWiper)fbs).ay_, rowWidth);
        portal = CancelProvider.d();
        while (position < pixels_remainded)
        {
            if (portal != null && portal.RViFd())
            {
                throw new ChainedException(ResourceStrings.GetString(-1405730447));
            }
            if (cursor != null) cursor.ItiFd(pixels_remainded, ref position);
            // For example, position 2500 with c() of 1000 and B() of 10 gives row 12.
            var row = (position / _decoding_parameters.c()) + _decoding_parameters.B();
            // Rows below fbz are not written, and setting fca forces the cursor to be rebuilt once
            // a later row qualifies.
            if (row < fbz)
            {
                fca = true;
                continue;
            }
            if (position < pixels_remainded)
            {
                // A rebuild happens when there is no cursor, when its count has reached u, or when
                // fca is set.
                if (cursor == null || cursor.ItiFd() == u || fca)
                {
                    startRow = fbt.v(row);
                    region.v(startRow);
                    this.fbs.atiFd(this.fbt);
                    // The band height is capped by fbv and by the rows left; for example, B of
                    // 100, startRow 90 and fbv 16 give 10.
                    height = Math.Min(((BufferWiper)this.fbs).B - startRow, fbv);
                    u = height * fbx;
                    cursor = this.fbs.d(evk, this.d(), fbw);
                    cursor.ItiFv(startRow);
                    fca = false;
                }
                // Reads no more than what remains of u and no more than the buffer holds.
                var number2Read = (int)n().JpiFd(Math.Min(u - cursor.ItiFd(), buffer.Length));
                token = fbs.atiFd((IList<byte>)buffer, number2Read);
                if (interlaced)
                {
                    // Interlaced data is split into chunks, and each chunk is written as its own
                    // run of rows below the previous one.
                    if (token.IsValid)
                    {
                        var chunks = n().JpiFd(buffer);
                        chunkStream = new Buffer2(buffer);
                        foreach (var chunk in chunks)
                        {
                            cursor.ItiFd((IList<byte>)chunk, chunk.Length, pixels_remainded, ref position);
                            chunkStream.XOhJMHiwIQdIUMkiq(chunk);
                            region.t(chunk.Length / fbx);
                            ArrayHelpers.WriteRegionToStream(chunkStream, region, output, _decoding_parameters, this.d().b);
                            region.v(region.GetTop() + region.t());
                        }
                    }
                }
                else
                {
                    num = token.Index;
                    // Index is how much of the buffer was filled; zero writes nothing on this
                    // pass.
                    if (num > 0)
                    {
                        cursor.ItiFd((IList<byte>)buffer, num, pixels_remainded, ref position);
                        region.t(num / fbx);
                        ArrayHelpers.WriteRegionToStream(bufferStream, region, output, _decoding_parameters, this.d().b);//Output row to stream
                        region.v(region.GetTop() + region.t());
                    }
                }
                // Runs on every pass, whether or not rows were written.
                this.B(!token.IsValid, row, token.Label);
            }
        }
        return output;
    }
}
