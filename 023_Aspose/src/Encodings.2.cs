/*
 * Holds several small internal helpers. An int-array region mapper forwards its work to a base
 * routine. Stream helpers load an ICC profile to test its color space, or copy a whole stream into
 * memory under a lock on a pooled buffered stream. An endpoint builds storage paths under a root
 * path that it caches. An abstract renderer walks image records through per-type converters and
 * decides when the caller should fall back.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class IntArrayHandler : ArrayHandlerBase<int[]>, IRegionMapper
{
    internal IntArrayHandler(ImageRegion vg, Extent gh = default)
        : base(vg, gh)
    {
    }
    public void MapRegion(ImageRegion vg, int[] gh, Extent ng, Extent dg)
    {
        MapRegionCore(vg, gh, ng, dg);
    }
}

internal static class StreamHelper3
{
    /// <summary>
    /// Returns false for a null stream; otherwise loads the stream into a new profile, takes its
    /// IsCmyk answer, then unloads the profile.
    /// </summary>
    internal static bool IsFormatA(Stream b)
    {
        bool result = false;

        if (b != null)
        {
            IccProfile profile = new IccProfile();
            profile.Load(b);
            result = profile.IsCmyk();
            profile.Unload();
        }

        return result;
    }

    /// <summary>
    /// Uses the same load, query, unload sequence as IsFormatA, asking IsRgb here and IsGray in
    /// IsFormatC.
    /// </summary>
    internal static bool IsFormatB(Stream b)
    {
        bool result = false;

        if (b != null)
        {
            IccProfile profile = new IccProfile();
            profile.Load(b);
            result = profile.IsRgb();
            profile.Unload();
        }

        return result;
    }

    internal static bool IsFormatC(Stream b)
    {
        bool result = false;

        if (b != null)
        {
            IccProfile profile = new IccProfile();
            profile.Load(b);
            result = profile.IsGray();
            profile.Unload();
        }

        return result;
    }

    /// <summary>
    /// Passes allowNull as false, so a null stream throws ArgumentNullException instead of
    /// returning null.
    /// </summary>
    internal static Stream CopyToMemory(Stream b)
    {
        return StreamHelper3.CopyToMemoryOrNull(b, false);
    }

    internal static Stream CopyToMemoryOrNull(Stream b, bool allowNull)
    {
        if (b == null)
        {
            if (allowNull)
                return null;
            else
                throw new ArgumentNullException(null);
        }

        LockProvider bufferedStream = null;
        long savedPosition;
        Stream memoryStream = null;

        try
        {
            bufferedStream = StreamPool.GetInstance().GetBufferedStream(b);
            // Locking the owner keeps other users of the same pooled stream from moving its
            // position while the copy rewinds, reads and restores it.
            lock (bufferedStream.GetOwner())
            {
                byte[] buffer;
                int chunkLength;

                savedPosition = bufferedStream.Position;
                bufferedStream.Position = 0;

                long remLength = bufferedStream.Length;

                memoryStream = new MemoryStream();
                // The buffer covers the whole length, so one pass usually suffices. For a
                // 1000-byte stream, Read is asked for up to 1000 bytes, and the loop repeats only
                // if fewer come back.
                buffer = new byte[remLength];
                while (remLength > 0)
                {
                    chunkLength = bufferedStream.Read(buffer, 0, (int)Math.Min(buffer.Length, remLength));
                    memoryStream.Write(buffer, 0, chunkLength);
                    remLength -= chunkLength;
                }

                bufferedStream.Position = savedPosition;
            }
        }
        finally
        {
            // The finally block returns the buffered stream to the pool even when reading throws.
            StreamPool.GetInstance().ReleaseBufferedStream(bufferedStream);
        }

        return memoryStream;
    }
}

internal sealed class SourceWrapper : ParentState
{
    public SourceWrapper(ParentState w) : base(w)
    {
    }
}

internal sealed class ServiceEndpoint
{
    private readonly ServiceClient traFile;
    private readonly string imageName;
    public ServiceEndpoint(ServiceClient tF)
    {
        this.traFile = tF;
        // The root path is read once here and used as the prefix of every path built below.
        imageName = tF.GetConfiguration().GetRootPath();
    }

    public Item3 GetItem(long i)
    {
        // With root "r/" and i = 5, the path is "r/Output/5.png".
        return traFile.GetItem(string.Format("{0}Output/{1}.png", imageName, i));
    }

    public ItemCollection6 SearchItems(string f, List<string> b, int? le, int? ge, string u, string c)
    {
        string bounds = GetBounds(b);

        // An operation name starting with one of four prefixes replaces the category f, so
        // "DecodeJpeg" gives "decode". Any other name leaves f unchanged.
        string opName = u.ToLower();
        if (opName.StartsWith("settings"))
            f = "settings";
        else if (opName.StartsWith("graphics"))
            f = "graphics";
        else if (opName.StartsWith("decode"))
            f = "decode";
        else if (opName.StartsWith("encode"))
            f = "encode";

        return traFile.SearchItems(string.Format("TrialOperation", new object[]
        {
            imageName, f, bounds, le, ge, u, c
        }));
    }

    /// <summary>
    /// Joins the entries with ", ", so ["a","b"] gives "a, b". A null list gives an empty string.
    /// </summary>
    private string GetBounds(List<string> b)
    {
        var t = new StringJoiner();

        t.Text = string.Empty;

        if (b != null)
            b.ForEach(t.Append);

        return t.Text;
    }

    public void PutItem(long i, XmlEntryList w)
    {
        // PutItem and FetchItem build the same .dat path, so data stored under an index is read
        // back with that index.
        traFile.PutItem(string.Format("{0}Output/{1}.dat", imageName, i), w);
    }

    public XmlEntryList FetchItem(long i)
    {
        return traFile.FetchItem(string.Format("{0}Output/{1}.dat", imageName, i));
    }

    private sealed class StringJoiner
    {
        public string Text;

        internal void Append(string x)
        {
            if (!string.IsNullOrEmpty(Text)) Text += ", ";
            Text += x;
        }
    }
}

internal abstract class EmfRecordRenderer : Layer
{
    protected EmfRecordRenderer(HandleSource u) : base(u)
    {
    }
    public override void RenderRecords(ElementBase2 ri, ValueSink o)
    {
        // Plain EMF metafiles are left alone; records are walked only for other metafile types.
        if (((ImageFile)((ReadContext)ri).GetImage()).GetMetafileType() == System.Drawing.Imaging.MetafileType.Emf) return;

        if (!(ri is ImageElement h))
            return;

        if (h.GetRecords() == null || h.GetRecords().Length == 0)
            return;

        // Fallback starts false. It turns true only on a failed conversion in an EmfPlusDual file
        // or on a GetDC record.
        o.Fallback = false;

        foreach (DirectoryEntry r in h.GetRecords())
        {
            o.GetState().IsActive = true;

            PointConverter2 converter = GetContext().GetConverterFactory().Invoke(r.GetRecordType());
            try
            {
                // For non-dual files a conversion exception is swallowed and processing goes on to
                // the logging step and the next record.
                converter.Convert(r, o.GetState());
            }
            catch (Exception)
            {
                if (((ImageFile)((ReadContext)ri).GetImage()).GetMetafileType() == System.Drawing.Imaging.MetafileType.EmfPlusDual)
                {
                    o.Fallback = true;
                    break;
                }
            }

            // A GetDC record ends rendering at once, requesting fallback and skipping the logging
            // step.
            if (r.GetRecordType() == EmfPlusRecordType2.EmfPlusGetDC)
            {
                o.Fallback = true;
                return;
            }

            if (r.GetRecordType() == EmfPlusRecordType2.EmfPlusEndOfFile)
                break;

            // Runs after every record that did not end the loop, including records whose
            // conversion failed.
            LogUnknownAndUndocumented(ri, o);
        }
    }
}
