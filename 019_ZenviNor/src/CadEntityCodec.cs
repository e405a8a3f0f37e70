using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AcadTable;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;
using ZenviNor.FileFormats.Cad.Dwg;

internal sealed class CadEntityCodec : PageSampleAggregator
{
    /// <summary>
    /// Runs every entity through ShouldDraw with the watermark service, which routes it back to
    /// DispatchEntity. The current imageContext decides whether that pass counts, embeds or
    /// extracts.
    /// </summary>
    private void VisitEntities(ICollection<CadEntityBase> entities)
    {
        foreach (CadEntityBase entity in entities)
            entity.ShouldDraw((object) watermarkService as IWatermarkable);
    }

    /// <summary>
    /// Returns the number of symbol slots the drawing offers. A drawing whose point average is null
    /// offers zero.
    /// </summary>
    internal int EstimateSize()
    {
        int size = 0;
        ICollection<CadEntityBase> entities = ((EldeTix) image).fnkw;
        // Count-pass state is reset first, so repeated calls never add to an earlier count or
        // point list.
        currentIndex = 0;
        ccfe.Clear();
        imageContext = ContextFlag.Count;
        VisitEntities(entities);
        Vector3D2 average = ComputeAverage();
        if (average == null)
            return size;
        // Z coordinates carry symbols only when the integer part of the average Z is nonzero. Flat
        // drawings therefore use X and Y alone.
        ccfi = (int) average.GetZ() != 0;
        int count = GetCurrentIndex();
        // In 3D mode, two coordinates per point become three. For example, 10 counted slots give 3
        // * (10 / 2) = 15.
        int pointCount = !ccfi ? count : 3 * (count / 2);
        return size + pointCount;
    }

    /// <summary>
    /// Counts slots, then writes the UTF-16 encoded text into coordinate digits. Returns false when
    /// there are no points or the text does not fit, and leaves coordinates untouched in both
    /// cases.
    /// </summary>
    internal bool TryLoadFromString(string text)
    {
        bool loaded = false;
        ICollection<CadEntityBase> entities = ((EldeTix) image).fnkw;
        currentIndex = 0;
        ccfe.Clear();
        imageContext = ContextFlag.Count;
        VisitEntities(entities);
        Vector3D2 average = ComputeAverage();
        if (average == null)
            return loaded;

        ccfi = (int) average.GetZ() != 0;
        // Embed must follow the count pass, because ccfi and the capacity both come from it.
        imageContext = ContextFlag.Embed;

        {
            string encoded = PageSampleAggregator.EncodeUtf16Blob(text);
            int capacity = GetCurrentIndex();
            // The capacity and the 3D rule here must stay identical to EstimateSize.
            if (ccfi)
                capacity = 3 * (capacity / 2);

            // Half the encoded length is compared with the capacity. Fitting needs a strictly
            // smaller value, so an exact fit is refused.
            if (encoded.Length / 2 < capacity)
            {
                reader = new StringReader(encoded);
                VisitEntities(entities);
                loaded = true;
            }
        }
        return loaded;
    }

    /// <summary>
    /// Same as TryLoadFromString, but the payload is the encoded stream content.
    /// </summary>
    internal bool TryLoadFromStream(Stream stream)
    {
        bool loaded = false;
        ICollection<CadEntityBase> entities = ((EldeTix) image).fnkw;
        currentIndex = 0;
        ccfe.Clear();
        imageContext = ContextFlag.Count;
        VisitEntities(entities);
        Vector3D2 average = ComputeAverage();
        if (average == null)
            return loaded;

        ccfi = (int) average.GetZ() != 0;
        imageContext = ContextFlag.Embed;

        {
            string encoded = PageSampleAggregator.EncodeStreamBlob(stream);
            int capacity = GetCurrentIndex();
            if (ccfi)
                capacity = 3 * (capacity / 2);

            if (encoded.Length / 2 < capacity)
            {
                reader = new StringReader(encoded);
                VisitEntities(entities);
                loaded = true;
            }
        }
        return loaded;
    }

    /// <summary>
    /// Extracts digits in the same entity and coordinate order the embed pass used, then decodes
    /// them and compares with text. Any change to traversal order breaks matching.
    /// </summary>
    internal bool MatchesString(string text)
    {
        ICollection<CadEntityBase> entities = ((EldeTix) image).fnkw;
        currentIndex = 0;
        ccfe.Clear();
        imageContext = ContextFlag.Count;
        VisitEntities(entities);
        Vector3D2 average = ComputeAverage();
        if (average == null)
            return false;

        ccfi = (int) average.GetZ() != 0;
        imageContext = ContextFlag.Extract;
        // A fresh builder, so digits from an earlier extraction never leak into this one.
        output = new StringBuilder();
        VisitEntities(entities);
        string decoded = PageSampleAggregator.DecodeUtf16Blob(output.ToString());
        return text.Equals(decoded);
    }

    /// <summary>
    /// Both sides are re-encoded before comparing, so the comparison is between encoded strings,
    /// not raw streams.
    /// </summary>
    internal bool MatchesStream(Stream stream)
    {
        ICollection<CadEntityBase> entities = ((EldeTix) image).fnkw;
        currentIndex = 0;
        ccfe.Clear();
        imageContext = ContextFlag.Count;
        VisitEntities(entities);
        Vector3D2 average = ComputeAverage();
        if (average == null)
            return false;

        ccfi = (int) average.GetZ() != 0;
        imageContext = ContextFlag.Extract;
        output = new StringBuilder();
        VisitEntities(entities);
        Stream decoded = PageSampleAggregator.DecodeStreamBlob(output.ToString());
        return PageSampleAggregator.EncodeStreamBlob(stream).Equals(PageSampleAggregator.EncodeStreamBlob(decoded));
    }

    /// <summary>
    /// Only arcs, lines, lightweight polylines and polylines take part. Every other entity type is
    /// skipped in all passes.
    /// </summary>
    internal void DispatchEntity(IDrawingEntity entity)
    {
        if (entity is CadArc)
            ProcessArc(entity as CadArc);
        else if (entity is CadLine)
            ProcessLine(entity as CadLine);
        else if (entity is CadLwPolyline)
            ProcessLwPolyline(entity as CadLwPolyline);
        else
        {
            if (entity is CadPolyline)
                ProcessPolyline(entity as CadPolyline);
        }
    }

    /// <summary>
    /// An arc contributes its center point only.
    /// </summary>
    internal void ProcessArc(CadArc arc)
    {
        switch (imageContext)
        {
            case ContextFlag.Count:
                currentIndex++;
                ccfe.Add(new Vector3D2(arc.CenterPoint.X, arc.CenterPoint.Y, arc.CenterPoint.Z));
                break;
            case ContextFlag.Embed:
            {
                // Read returns -1 once the payload runs out. The remaining coordinates are then
                // left unchanged, so a short payload alters only a prefix of the drawing.
                int symbol = reader.Read();
                if (symbol != -1)
                    arc.CenterPoint.X = DecimalDigitHelper.RoundToFraction(arc.CenterPoint.X, (char) symbol);
                symbol = reader.Read();
                if (symbol != -1)
                    arc.CenterPoint.Y = DecimalDigitHelper.RoundToFraction(arc.CenterPoint.Y, (char) symbol);

                // Z is read only in 3D mode. Embed and extract must apply the same ccfi test, or
                // every later symbol shifts.
                if (ccfi)
                {
                    symbol = reader.Read();
                    if (symbol != -1)
                        arc.CenterPoint.Z = DecimalDigitHelper.RoundToFraction(arc.CenterPoint.Z, (char) symbol);
                }
            }
                break;
            // Extraction appends one digit per coordinate, in the X, Y, then Z order used by the
            // embed branch.
            case ContextFlag.Extract:
            {
                char digit = DecimalDigitHelper.ExtractDigit(arc.CenterPoint.X);
                output.Append(digit);
                digit = DecimalDigitHelper.ExtractDigit(arc.CenterPoint.Y);
                output.Append(digit);

                if (ccfi)
                {
                    digit = DecimalDigitHelper.ExtractDigit(arc.CenterPoint.Z);
                    output.Append(digit);
                }
            }
                break;
        }
    }

    /// <summary>
    /// A line counts as two slots, one per endpoint.
    /// </summary>
    internal void ProcessLine(CadLine line)
    {
        switch (imageContext)
        {
            case ContextFlag.Count:
                currentIndex += 2;
                ccfe.Add(new Vector3D2(line.FirstPoint.X, line.FirstPoint.Y, line.FirstPoint.Z));
                ccfe.Add(new Vector3D2(line.SecondPoint.X, line.SecondPoint.Y, line.SecondPoint.Z));
                break;
            case ContextFlag.Embed:
            {
                // The order is first X, first Y, second X, second Y, then both Z values. Extract
                // must follow it exactly.
                int symbol = reader.Read();
                if (symbol != -1)
                    line.FirstPoint.X = DecimalDigitHelper.RoundToFraction(line.FirstPoint.X, (char) symbol);
                symbol = reader.Read();
                if (symbol != -1)
                    line.FirstPoint.Y = DecimalDigitHelper.RoundToFraction(line.FirstPoint.Y, (char) symbol);
                symbol = reader.Read();
                if (symbol != -1)
                    line.SecondPoint.X = DecimalDigitHelper.RoundToFraction(line.SecondPoint.X, (char) symbol);
                symbol = reader.Read();
                if (symbol != -1)
                    line.SecondPoint.Y = DecimalDigitHelper.RoundToFraction(line.SecondPoint.Y, (char) symbol);

                if (ccfi)
                {
                    symbol = reader.Read();
                    if (symbol != -1)
                        line.FirstPoint.Z = DecimalDigitHelper.RoundToFraction(line.FirstPoint.Z, (char) symbol);
                    symbol = reader.Read();
                    if (symbol != -1)
                        line.SecondPoint.Z = DecimalDigitHelper.RoundToFraction(line.SecondPoint.Z, (char) symbol);
                }

                break;
            }
            case ContextFlag.Extract:
                char digit = DecimalDigitHelper.ExtractDigit(line.FirstPoint.X);
                output.Append(digit);
                digit = DecimalDigitHelper.ExtractDigit(line.FirstPoint.Y);
                output.Append(digit);
                digit = DecimalDigitHelper.ExtractDigit(line.SecondPoint.X);
                output.Append(digit);
                digit = DecimalDigitHelper.ExtractDigit(line.SecondPoint.Y);
                output.Append(digit);

                if (ccfi)
                {
                    digit = DecimalDigitHelper.ExtractDigit(line.FirstPoint.Z);
                    output.Append(digit);
                    digit = DecimalDigitHelper.ExtractDigit(line.SecondPoint.Z);
                    output.Append(digit);
                }
                break;
        }
    }

    /// <summary>
    /// Lightweight polyline points are 2D, so they never carry a Z symbol, even in 3D mode.
    /// </summary>
    internal void ProcessLwPolyline(CadLwPolyline polyline)
    {
        switch (imageContext)
        {
            case ContextFlag.Count:
                currentIndex += polyline.Coordinates.Count;
                ccfe.AddRange(sampleBuffer.cqxo(polyline.Coordinates));
                break;
            case ContextFlag.Embed:
            {
                for (int i = 0; i < polyline.Coordinates.Count; i++)
                {
                    Cad2DPoint point = polyline.Coordinates[i];
                    int symbol;
                    if ((symbol = reader.Read()) != -1)
                        point.X = DecimalDigitHelper.RoundToFraction(point.X, (char) symbol);
                    if ((symbol = reader.Read()) != -1)
                        point.Y = DecimalDigitHelper.RoundToFraction(point.Y, (char) symbol);
                }

                break;
            }
            case ContextFlag.Extract:
            {
                for (int i = 0; i < polyline.Coordinates.Count; i++)
                {
                    Cad2DPoint point = polyline.Coordinates[i];
                    char digit = DecimalDigitHelper.ExtractDigit(point.X);
                    output.Append(digit);
                    digit = DecimalDigitHelper.ExtractDigit(point.Y);
                    output.Append(digit);
                }

                break;
            }
        }
    }

    /// <summary>
    /// Only Cad3DVertex children take part. Other child objects are skipped.
    /// </summary>
    internal void ProcessPolyline(CadPolyline polyline)
    {
        CadEntityBase current;
        foreach (CadEntityBase child in polyline.ChildObjects)
        {
            current = child;
            if (current is Cad3DVertex)
            {
                ProcessVertex(current as Cad3DVertex);
            }
        }
    }

    internal void ProcessVertex(Cad3DVertex vertex)
    {
        switch (imageContext)
        {
            case ContextFlag.Count:
            {
                currentIndex++;
                ccfe.Add(new Vector3D2(vertex.LocationPoint.X, vertex.LocationPoint.Y, vertex.LocationPoint.Z));
                break;
            }
            case ContextFlag.Embed:
            {
                int symbol = reader.Read();
                if (symbol != -1)
                    vertex.LocationPoint.X = DecimalDigitHelper.RoundToFraction(vertex.LocationPoint.X, (char) symbol);

                symbol = reader.Read();
                if (symbol != -1)
                    vertex.LocationPoint.Y = DecimalDigitHelper.RoundToFraction(vertex.LocationPoint.Y, (char) symbol);

                if (ccfi)
                {
                    symbol = reader.Read();
                    if (symbol != -1)
                        vertex.LocationPoint.Z = DecimalDigitHelper.RoundToFraction(vertex.LocationPoint.Z, (char) symbol);
                }

                break;
            }
            case ContextFlag.Extract:
            {
                char digit = DecimalDigitHelper.ExtractDigit(vertex.LocationPoint.X);
                output.Append(digit);
                digit = DecimalDigitHelper.ExtractDigit(vertex.LocationPoint.Y);
                output.Append(digit);

                if (ccfi)
                {
                    digit = DecimalDigitHelper.ExtractDigit(vertex.LocationPoint.Z);
                    output.Append(digit);
                }

                break;
            }
        }
    }
}
