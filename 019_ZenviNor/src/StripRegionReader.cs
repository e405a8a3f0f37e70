/*
 * Reads rectangular pixel regions from a strip-organised TIFF image, fetching only the strip bytes
 * that each region needs. ReadRegion chooses a plain strip path, or, for YCbCr data not compressed
 * as JPEG or OJPEG, a path that decodes subsampled blocks; both paths record the region's top row
 * in lastTop. Each path walks rows from the region's top, finds the current strip through
 * stripRows, and reads blocks through TiffStreamBlockReader. It feeds those blocks to the shared
 * decompressor, whose ReadBytes advances a pixel counter until it reaches the region's pixel
 * count. skipUntilRow persists across calls, so rows skipped after a failure under recovery mode
 * stay skipped on later reads.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.CadExceptions;
using ZenviNor.CadExceptions.ImageFormats;

internal sealed class StripRegionReader : TiffRasterDecoder
{
    private readonly TiffTileReader4 frame;
    
    private readonly Rectangle bounds;
    
    private readonly uint[] stripOffsets;
    
    private readonly OffsetTable stripRows;
    
    private readonly int bytesPerRow;
    
    private readonly int bitsPerPixel;
    
    private readonly int lastByteIndex;
    
    private readonly StripDecompressor decompressor;
    
    private int skipUntilRow;
    
    private int lastTop;
    
    public StripRegionReader(TiffTileReader4 a, ZenviNor.FileFormats.Tiff.FileManagement.TiffStreamReader b, RenderOptions6 c, IRenderOptions2 g, Rectangle i)
        :
        base(b, c, g, a)
    {
        frame = a;
        bounds = i;
        stripOffsets = a.GetDirectory().GetUIntArray(TiffTags.StripOffsets);
        // stripRows is indexed as the first image row of each strip, so entry v + 1 is where the
        // next strip begins.
        stripRows = new OffsetTable(a.GetImageHeight(), stripOffsets.Length, a.GetRowsPerStrip());
        decompressor = a.CreateDecoder(Target, GetLayerSettings(), i);
        bitsPerPixel = GetLayerSettings().BitsPerPixel;
        // Bits are rounded up to whole bytes: 1 bit per pixel and width 10 give (10 + 7) / 8 = 2.
        bytesPerRow = (bitsPerPixel * a.GetImageWidth() + 7) / 8;
        // This is the byte holding a row's last pixel bit; the same example gives (10 - 1) / 8 =
        // 1.
        lastByteIndex = (bitsPerPixel * a.GetImageWidth() - 1) / 8;
    }
    
    protected override byte[] ReadRegion(Rectangle a)
    {
        byte[] b;
        int d = a.Top;
        
        // YCbCr data takes the subsampled path unless it is JPEG or OJPEG compressed, in which
        // case the plain strip path is used.
        if (GetLayerSettings().Photometric == TiffPhotometrics.Ycbcr)
        {
            if (frame.GetCompression() != TiffCompressions.Jpeg && frame.GetCompression() != TiffCompressions.Ojpeg)
            {
                b = ReadSubsampledRegion(a);
            }
            else
            {
                b = ReadStripRegion(a);
            }
            
            // The top row is recorded so that the next call with the same top row asks the
            // decompressor to Decode first.
            lastTop = d;
        }
        else
        {
            b = ReadStripRegion(a);
            lastTop = d;
        }
        
        return b;
    }
    
    private byte[] ReadStripRegion(Rectangle a)
    {
        int k = a.Width;
        int l = a.Height;
        
        int n = a.Left;
        int o = a.Right;
        int q = a.Top;
        int s = a.Bottom;
        // w is the region's pixel count and x is the number of pixels produced so far; reading
        // goes on until x reaches w.
        int w = k * l;
        int x = 0;
        byte[] y = CreateBuffer(a);
        int z = 0;
        IToggleable by;
        ChunkInfo m;
        
        // lastTop starts at zero, so a first read at row 0 also takes this branch. Decode may
        // advance x, which leaves fewer pixels to read.
        if (lastTop == q)
        {
            decompressor.Decode(w, ref x);
        }
        
        by = AmbientContextHolder.GetCurrent();
        
        if (x < w)
        {
            // g to h is the byte range of one row, u bytes long. With 8 bits per pixel, Left 2 and
            // Right 6, it is 2 to 5 and u = 4.
            int g = bitsPerPixel * (n + x) / 8;
            int h = (bitsPerPixel * o - 1) / 8;
            int u = h - g + 1;
            int v = 0;
            
            if (q > 0)
            {
                v = stripRows.FindNearestIndex(q);
            }
            
            int r = q;
            
            while (x < w && r < s)
            {
                // On reaching the next strip's first row, the strip index advances only when this
                // region's right edge equals the right edge of bounds.
                if (r == stripRows[v + 1])
                {
                    if (bounds.Right == o)
                    {
                        v++;
                    }
                }
                
                // Rows before skipUntilRow are skipped but counted as produced: top 10,
                // skipUntilRow 16 and width 100 give r = 16 and x = 600.
                if (r < skipUntilRow)
                {
                    r = Math.Min(skipUntilRow, s);
                    x = (r - q) * k;
                    continue;
                }
                
                // The decompressor is repositioned only for regions that start at the left edge of
                // bounds.
                if (n == bounds.Left)
                {
                    decompressor.Move(n, r);
                }
                
                ulong ix = stripOffsets[v];
                long iy = (r - stripRows[v]) * bytesPerRow;
                // This is the file offset of the first needed byte. Strip offset 1000, strip first
                // row 8, r = 10, 40 bytes per row and g = 2 give 1082.
                long iz = (long)ix + iy + g;
                int ia;
                ia = 1;
                
                // When the range covers whole rows, the rest of the strip up to the region's
                // bottom is fetched at once. Next strip at 16, r = 10 and bottom 12 give 2 rows.
                if (g == 0 && h == lastByteIndex)
                {
                    ia = Math.Min(stripRows[v + 1] - r, s - r);
                }
                
                long ib = (r + ia - q) * k;
                // The byte count fetched is rows times range bytes times the decompressor's sample
                // factor.
                long ic = ia * u * decompressor.GetSampleFactor();
                TiffStreamBlockReader id = new TiffStreamBlockReader(Reader, iz, ic);
                
                do
                {
                    // Cancellation through the ambient toggle is checked before each block is
                    // read.
                    if (by != null && by.IsToggled())
                    {
                        throw new OperationInterruptedException(ResourceStrings2.GetString(-923560348));
                    }
                    
                    m = id.ReadNextBlock();
                    
                    if (m.Kind != ChunkStatus.Ok)
                    {
                        // Running out of data ends this batch without error, and the outer loop
                        // then moves on by ia rows.
                        if (m.Kind == ChunkStatus.RanOutOfData)
                        {
                            break;
                        }
                        
                        // With recovery enabled, a bad block makes every row up to the next
                        // strip's start be skipped, on this call and on later ones.
                        if (ColorMap != null && ColorMap.GetRecoveryMode() != RecoveryMode.Disabled)
                        {
                            int ie = stripRows[v + 1];
                            skipUntilRow = ie;
                            break;
                        }
                        else
                        {
                            throw new TiffImageException(ResourceStrings2.GetString(-923658002) + v.ToString() + ResourceStrings2.GetString(-923663304) + m.Message);
                        }
                    }
                    
                    decompressor.ReadBytes(m.Payload, m.PayloadLength, w, ref x);
                    System.Buffer.BlockCopy(m.Payload, 0, y, z, m.PayloadLength);
                    z += m.PayloadLength;
                }
                while (x < ib);
                
                r += ia;
            }
        }
        
        return y;
    }
    
    private byte[] ReadSubsampledRegion(Rectangle a)
    {
        int k = a.Width;
        int l = a.Height;
        
        int n = a.Left;
        int o = a.Right;
        int q = a.Top;
        int s = a.Bottom;
        int t = k * l;
        int u = 0;
        
        // These are the horizontal and vertical subsampling factors. ab counts the subsampled
        // blocks across the image; width 100 with factor 2 gives 50.
        int z = GetLayerSettings().SubSampling[0];
        int aa = GetLayerSettings().SubSampling[1];
        
        int ab = ((int)GetLayerSettings().ImageWidth + z - 1) / z;
        // ca and cb are the first and last block columns the region touches: Left 3, Right 9 and
        // factor 2 give 1 and 4.
        int ca = n / z;
        int cb = Math.Max(n, o - 1) / z;
        
        byte[] bx = CreateBuffer(a);
        int by = 0;
        
        if (lastTop == q)
        {
            decompressor.Decode(t, ref u);
        }
        
        IToggleable bz = AmbientContextHolder.GetCurrent();
        
        if (u < t)
        {
            int dx = bitsPerPixel * (n + u) / 8;
            int dy = (bitsPerPixel * o - 1) / 8;
            int @do = dy - dx + 1;
            int ds = 0;
            
            if (q > 0)
            {
                ds = stripRows.FindNearestIndex(q);
            }
            
            int dr = q;
            
            while (u < t && dr < s)
            {
                if (dr == stripRows[ds + 1])
                {
                    if (bounds.Right == o)
                    {
                        ds++;
                    }
                }
                
                if (dr < skipUntilRow)
                {
                    dr = Math.Min(skipUntilRow, s);
                    u = (dr - q) * k;
                    continue;
                }
                
                if (n == bounds.Left)
                {
                    decompressor.Move(n, dr);
                }
                
                int dn = dr / aa;
                ulong arg = stripOffsets[ds];
                
                // A pass stops at the region's bottom or at the end of the current block row.
                // Factor 2, dr = 5 and bottom 10 give min(5, 1) = 1 row.
                int dz = Math.Min(Math.Max(q, s - 1) + 1 - dr, (dn + 1) * aa - dr);
                bool ea = false;
                
                // Full-width ranges instead take the rest of the strip up to the bottom, and ea
                // marks that case.
                if (dx == 0 && dy == lastByteIndex)
                {
                    dz = Math.Min(stripRows[ds + 1] - dr, s - dr);
                    ea = true;
                }
                
                int dm = (dr + dz - 1) / aa;
                // cg by ch is the decoded area in pixels, a whole number of blocks wide and tall;
                // block columns 1 to 4 with factor 2 give cg = 8.
                int cg = (cb - ca + 1) * z;
                int ch = (dm - dn + 1) * aa;
                IByteTransformer ci = TiffTileLayout.CreateDecoder(frame.GetDirectory(), cg, ch, GetData());
                int em = ci.GetBytesPerBlock();
                // The offset counts blocks row-major as dn * ab + ca, times em bytes, from the
                // strip offset less stripRows[ds] * bytesPerRow.
                long cw = (long)arg + (dn * ab + ca) * em - stripRows[ds] * bytesPerRow;
                long cx = cg * ch * em;
                long cy = (dr + dz - q) * k;
                long dd = dz * @do;
                TiffStreamBlockReader de = new TiffStreamBlockReader(Reader, cw, cx);
                
                do
                {
                    if (bz != null && bz.IsToggled())
                    {
                        throw new OperationInterruptedException(ResourceStrings2.GetString(-923560348));
                    }
                    
                    ChunkInfo af = de.ReadNextBlock();
                    
                    if (af.Kind != ChunkStatus.Ok)
                    {
                        if (af.Kind == ChunkStatus.RanOutOfData)
                        {
                            break;
                        }
                        
                        if (ColorMap != null && ColorMap.GetRecoveryMode() != RecoveryMode.Disabled)
                        {
                            int ez = stripRows[ds + 1];
                            skipUntilRow = ez;
                            break;
                        }
                        else
                        {
                            throw new TiffImageException(ResourceStrings2.GetString(-923658002) + ds.ToString() + ResourceStrings2.GetString(-923663304) + af.Message);
                        }
                    }
                    
                    IList<byte> ah = ci.Transform(af.Payload);
                    long ai = ea ? dd : @do;
                    int aj = ea ? 1 : dz;
                    int ak;
                    // A full-width batch whose transformed size equals dd is passed straight
                    // through. Otherwise rows are copied out one at a time through a scratch
                    // buffer of ai bytes.
                    bool el = ea && ah.Count == ai;
                    IEnumerable<byte> am;
                    
                    if(!el)
                    {
                        byte[] fa = new byte[ai];
                        am = fa;
                    }
                    else
                    {
                        am = ah;
                    }
                    
                    IList<byte> an = (IList<byte>)am;
                    
                    if (el)
                    {
                        ak = ah.Count;
                        decompressor.ReadBytes(an, an.Count, t, ref u);
                        MemoryUtility.CopyList<byte>(ah, 0L, bx, by, ak);
                        by += ak;
                    }
                    else
                    {
                        for (int x = 0; x < aj; x++)
                        {
                            // The source offset is the row within the block row times cg, plus the
                            // column offset from the first block, times bytes per pixel. dr 5,
                            // block row 2, factor 2, cg 8, Left 3 and ca 1 give (1 * 8 + 1) *
                            // bytes per pixel.
                            long ao = ((dr + x - dn * aa) * cg + n - ca * z) * GetLayerSettings().BytesPerPixel;
                            int ap = (int)ai;
                            MemoryUtility.CopyList<byte>(ah, (int)ao, an, 0L, ap);
                            decompressor.ReadBytes(an, an.Count, t, ref u);
                            MemoryUtility.CopyList<byte>(an, 0L, bx, by, ap);
                            by += ap;
                        }
                    }
                }
                while (u < cy);
                
                dr += dz;
            }
        }
        
        return bx;
    }
}
