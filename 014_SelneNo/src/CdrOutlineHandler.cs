/*
 * Reads one outline record from a CDR chunk into a CdrOutline and registers it in the document's
 * outline table under the record's id. For version 1300 and up, the reader first walks a chain of
 * (id, offset) pairs until it reaches the pair whose id is 1, and the outline fields follow that
 * pair. The fields are then read in stream order with version-dependent byte skips. The color is
 * converted to RGB through the loader's color profiles, and the marker ids are read at a fixed
 * distance after the dash count.
 */
using SelneNo.FileFormats.Cdr;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class CdrOutlineHandler: CdrObjectReader
{
    /// <summary>
    /// Reads the outline object from the chunk.
    /// </summary>
    /// <param name="cdrReader">The CDR reader.</param>
    /// <param name="header">The CDR image loader.</param>
    /// <param name="obj">The CDR object.</param>
    /// <param name="chunkLength">Length of the chunk.</param>
    protected override void ReadObjectBody(ChunkStreamReader cdrReader, CdrImageLoader header, CdrObject obj, int chunkLength)
    {
        CdrOutline cdrObj = null;
        if (obj is CdrOutline casted)
        {
            cdrObj = casted;
        }

        // Any object that is not a CdrOutline is skipped before anything is read from the stream.
        if (cdrObj == null)
        {
            return;
        }

        short lineType;
        int i;

        int id = cdrReader.ReadInt32();
        if (header.Version >= 1300)
        {
            int stateId = 0;
            int stateOffset = 0;
            // Each pass skips stateOffset bytes from the current position and then reads the next
            // pair, so the first pass skips nothing. The offset of the id-1 pair itself is never
            // applied, so reading continues right after that pair.
            while (stateId != 1)
            {
                // The skip plus the 8-byte pair must fit in the remaining bytes; otherwise the
                // method returns and the outline is neither filled nor registered.
                if (stateOffset < 0 || stateOffset > cdrReader.GetRemainingBytes() - 8)
                {
                    return;
                }

                cdrReader.GetStream().Seek(stateOffset, SeekOrigin.Current);
                stateId = cdrReader.ReadInt32();
                stateOffset = cdrReader.ReadInt32();
            }
        }

        short type = cdrReader.ReadInt16();
        short endCaps = cdrReader.ReadInt16();
        short joinStyle = cdrReader.ReadInt16();

        if (header.Version < 1300)
        {
            if (header.Version >= 600)
            {
                cdrReader.GetStream().Seek(2, SeekOrigin.Current);
            }
        }

        double lineWidth = cdrReader.ReadScaledLength(header.Precision);
        // The value is stored in hundredths, so 150 gives 1.5.
        double stretch = cdrReader.ReadInt16() / 100d;

        if (header.Version >= 600)
        {
            cdrReader.GetStream().Seek(2, SeekOrigin.Current);
        }

        double angle = cdrReader.ReadAngle(header.Precision);

        if (header.Version >= 1300)
        {
            cdrReader.GetStream().Seek(46, SeekOrigin.Current);
        }
        else if (header.Version >= 600)
        {
            cdrReader.GetStream().Seek(52, SeekOrigin.Current);
        }

        var color = cdrReader.ReadColor(header.Version);
        cdrReader.GetStream().Seek(header.Version < 600 ? 10 : 16, SeekOrigin.Current);

        lineType = cdrReader.ReadInt16();
        // The dash count is capped at the number of 16-bit values left, so 40 remaining bytes
        // allow at most 20 dashes; a negative count reads none.
        if (lineType > ((cdrReader.GetRemainingBytes() / 2)))
        {
            lineType = (short)((cdrReader.GetRemainingBytes() / 2));
        }

        var streamPosition = cdrReader.GetStream().Position;
        var dashArray = new List<int>();
        for (i = 0; i < lineType; i++)
        {
            dashArray.Add(cdrReader.ReadInt16());
        }

        // The marker ids are read 20 bytes after the start of the dash list, whatever number of
        // dashes was actually read.
        cdrReader.GetStream().Seek(streamPosition + 20, SeekOrigin.Begin);
        int startMarkerId =  cdrReader.ReadInt32();
        int endMarkerId = cdrReader.ReadInt32();
        
        cdrObj.Id = id;
        cdrObj.LineType = type;
        cdrObj.CapsType = endCaps;
        cdrObj.JoinType = joinStyle;
        cdrObj.LineWidth = lineWidth;
        cdrObj.Stretch = stretch;
        cdrObj.Aangle = angle;
        cdrObj.Color = color;
        cdrObj.Color.RgbColorValue = ColorConverter3.cikl(color, header.GetColorProfiles());
        cdrObj.DashArray = dashArray;
        cdrObj.StartMarkerId = startMarkerId;
        cdrObj.EndMarkerId = endMarkerId;

        header.CdrDocument.OutLines.Add(id, cdrObj);
    }
}
