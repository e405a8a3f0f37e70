/*
 * Parses a chunked vector drawing, either a zip archive or a bare RIFF stream, into a CdrDocument
 * tree of pages, layers and objects. The constructor peeks at the header to pick the file type.
 * LoadDocument or LoadPartial then opens a ChunkStreamReader, reads the version and walks the
 * chunks recursively through ReadObjects and ReadObject, which open nested container chunks as
 * sub-streams and decompress them when needed. Page chunks are saved in pageInfo with their reader
 * and start offset, so LoadPage can later re-seek and parse one page on its own. Readers,
 * sub-streams and temp files pile up in several lists and are released in ReleaseManagedResources.
 */
using SelneNo;
using SelneNo.FileFormats.Cdr.Objects;
using System;
using System.Collections.Generic;
using SelneNo.ImageLoadOptions;
using System.IO;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class CdrImageLoader : DisposableObject
{
    /// <summary>
    /// Compared with Int32 values read from chunk headers and chunk type fields, and with the
    /// little-endian header value built in GetStreamType.
    /// </summary>
    private const int RiffChunk = 1179011410;
    private const int ListChunk = 1414744396;
    private const int StltChunk = 1953264755;
    private const int CmprChunk = 1919970659;
    private const int CpngSignature = 1735282755;
    private const int PageChunk = 1701273968;
    private const int ObjChunk = 543842927;
    private const int LayrChunk = 1920557420;
    private const int ZipSignature = 67324752;
    /// <summary>
    /// From version 1600 on, a leaf chunk whose declared size equals this is not read inline;
    /// GetData treats it as a pointer into streamList.
    /// </summary>
    private const int ResourceSize = 16;
    /// <summary>
    /// Compressed chunks longer than this many bytes (1 MiB) are decompressed straight to a temp
    /// file; shorter ones are tried in memory first.
    /// </summary>
    private const long MaxMemoryChunkSize = 1048576;

    [JsonProperty]
    private BufferPool2 memMgr;

    /// <summary>
    /// Holds where a page's content starts, so LoadPage can seek back to it: the shared reader, the
    /// offset just after the page header, the body size and the block-length table that was in
    /// force.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    internal struct PageInfo
    {
        [JsonProperty]
        public ChunkStreamReader StreamReader { readonly get; set; }
        [JsonProperty]
        public int Length { readonly get; set; }
        [JsonProperty]
        public long StartPoint { readonly get; set; }
        [JsonProperty]
        public CdrPage Page { readonly get; set; }
        [JsonProperty]
        public int[] BlockLengths { readonly get; set; }
    }

    /// <summary>
    /// GetStreamType reads from the stream's current position, so the constructor needs the stream
    /// at the file header.
    /// </summary>
    internal Stream BaseStream;
    [JsonProperty]
    internal SelneNo.ImageLoadOptions.CdrLoadOptions CdrLoadOptions;
    internal int BlockCounter;
    internal int PageCounter;
    /// <summary>
    /// The most recent decompressed sub-stream that lives in memory; LoadPartial puts the previous
    /// value back when it finishes.
    /// </summary>
    private Stream WorkStream;

    /// <summary>
    /// Numbers layer records within the current page in order; it is reset to 0 when a page chunk
    /// is read and when LoadPage starts.
    /// </summary>
    private int pageInternalId;
    /// <summary>
    /// Set only while LoadPage parses one page; if a nested page chunk turns up in that time,
    /// ReadObject fails.
    /// </summary>
    private bool isPageBlock;
    /// <summary>
    /// The page that receives layers and bounding boxes. It is set by the inline page-0 chunk or by
    /// LoadPage.
    /// </summary>
    private CdrPage currentPage;
    private bool scan;
    private bool optimalMemoryUsage;
    private int version;
    private int precision;
    [JsonProperty]
    private int fileType = -1;
    [JsonProperty]
    private CdrObjectRegistry objectFactory = new CdrObjectRegistry();
    /// <summary>
    /// Sub-streams and stream handles made while parsing; ReleaseManagedResources disposes them,
    /// and LoadPartial removes only the entries it added itself.
    /// </summary>
    private readonly List<IDisposable> disposeList = new List<IDisposable>();
    [JsonProperty]
    private Dictionary<int, PageInfo> pageInfo = new Dictionary<int, PageInfo>();
    /// <summary>
    /// Filled by GetWorkStreamList from folders in the archive, keyed by folder name.
    /// </summary>
    [JsonProperty]
    private ColorProfileMap colorProfiles = new ColorProfileMap();
    /// <summary>
    /// One reader per entry named in the archive's list file. The list index is the resource id
    /// that GetData uses.
    /// </summary>
    [JsonProperty]
    private List<ChunkStreamReader> streamList = new List<ChunkStreamReader>();
    private CdrDocument cdrDocument;
    private short defaultClipId;
    private short clipId;

    /// <summary>
    /// Only detects the file type and stores its inputs, leaving the stream where it was; nothing
    /// is parsed until LoadDocument or LoadPartial runs.
    /// </summary>
    internal CdrImageLoader(Stream s, BufferPool2 mem, CdrLoadOptions options)
    {
        this.fileType = CdrImageLoader.GetStreamType(s);
        this.BaseStream = s;
        this.CdrLoadOptions = options;
        this.memMgr = mem;
    }

    /// <summary>
    /// Used by Json deserialization, which fills in the state from the JsonProperty members.
    /// </summary>
    [JsonConstructor]
    protected CdrImageLoader()
    {
    }

    public BufferPool2 GetMemoryManager() => this.memMgr;

    [JsonProperty]
    public bool Scan
    {
        get => this.scan;
        set => this.scan = value;
    }

    [JsonProperty]
    public bool OptimalMemoryUsage
    {
        get => this.optimalMemoryUsage;
        set => this.optimalMemoryUsage = value;
    }

    [JsonProperty]
    internal int Version
    {
        get => this.version;
        set => this.version = value;
    }

    [JsonProperty]
    internal int Precision
    {
        get => this.precision;
        set => this.precision = value;
    }

    [JsonProperty]
    internal CdrDocument CdrDocument
    {
        get => this.cdrDocument;
        private set => this.cdrDocument = value;
    }

    internal ColorProfileMap GetColorProfiles() => this.colorProfiles;

    internal CdrObjectRegistry GetObjectFactory() => this.objectFactory;

    internal CdrLoadOptions GetLoadOptions() => this.CdrLoadOptions;

    [JsonProperty]
    internal short DefaultClipId
    {
        get => this.defaultClipId;
        set => this.defaultClipId = value;
    }

    [JsonProperty]
    internal short ClipId
    {
        get => this.clipId;
        set => this.clipId = value;
    }

    /// <summary>
    /// Copies all of WorkStream into a byte array and then puts its position back; the setter
    /// rebuilds it as a new TempFileStream.
    /// </summary>
    [JsonProperty]
    private byte[] SerializableWorkStream
    {
        get
        {
            if (WorkStream == null)
                return null;

            byte[] tempResult = new byte[WorkStream.Length];
            long tempPosition = WorkStream.Position;

            WorkStream.Position = 0;
            StreamHelpers2.ReadFully(WorkStream, tempResult, 0, (int)WorkStream.Length);
            WorkStream.Position = tempPosition;

            return tempResult;
        }
        set
        {
            if (value != null)
            {
                WorkStream = new TempFileStream();
                WorkStream.Write(value, 0, value.Length);
            }
        }
    }

    /// <summary>
    /// Works like SerializableWorkStream but for the input stream. The setter rewinds to 0 so later
    /// header reads start at the beginning.
    /// </summary>
    [JsonProperty]
    private byte[] SerializableStream
    {
        get
        {
            if (this.BaseStream == null)
                return null;

            byte[] tempResult = new byte[this.BaseStream.Length];
            long tempPosition = this.BaseStream.Position;

            this.BaseStream.Position = 0;
            StreamHelpers2.ReadFully(this.BaseStream, tempResult, 0, (int)this.BaseStream.Length);
            this.BaseStream.Position = tempPosition;

            return tempResult;
        }
        set
        {
            if (value != null)
            {
                this.BaseStream = new TempFileStream();
                this.BaseStream.Write(value, 0, value.Length);
                this.BaseStream.Position = 0L;
            }
        }
    }

    /// <summary>
    /// Re-parses one page recorded earlier. An unknown id throws and a recorded null page returns
    /// false. From version 400 on, the children are cleared and read again on every call. Below
    /// 400, a page that already has children is returned as it is. Parsing then starts from the
    /// saved start offset with isPageBlock set, and SetParent prunes duplicate and empty containers
    /// afterwards.
    /// </summary>
    public bool LoadPage(int id)
    {
        if (!this.pageInfo.ContainsKey(id))
        {
            throw new ArgumentException($"Page {id} not exists.");
        }

        this.PageCounter = 0;

        PageInfo p = this.pageInfo[id];
        CdrPage page = p.Page;

        if (page == null)
        {
            return false;
        }

        if (this.Version >= 400)
        {
            page.Childs.Clear();
            page.LastChild = null;

            // Page 1 of versions 400 to 1500 starts out with page 0's children. A page with id 0
            // must have been recorded, or this indexer throws.
            if (this.Version <= 1500 && id == 1)
                page.Childs.AddRange(this.pageInfo[0].Page.Childs);
        }
        else
        {
            if (page.Childs.Count > 0)
            {
                return true;
            }
        }

        // Several pages can share one reader, so the position has to be reset before every parse.
        p.StreamReader.GetStream().Position = p.StartPoint;
        this.CdrDocument.LastChild = page;
        this.pageInternalId = 0;
        this.isPageBlock = true;
        this.currentPage = page;
        this.currentPage.LastChild = page;

        // An offset of -1 turns off the precision matching in CreateObject, so every object that
        // can be read is loaded.
        this.ParseStream(page, p.StreamReader, p.BlockLengths, -1);
        SetParent(page, null);

        this.isPageBlock = false;

        return true;
    }

    /// <summary>
    /// Checks the header and then tries to read a version, using a temporary pool that is disposed
    /// afterwards. Any exception counts as unsupported.
    /// </summary>
    internal static bool IsSupported(Stream stream)
    {
        try
        {
            //make validation
            int s = GetStreamType(stream);
            int v;

            if (s < 0)
            {
                return false;
            }

            using (var pool = BufferPool2.CreateRoot(0))
            using (var data = CreateStreamReader(s, pool, stream, true))
            {
                if (data == null || !GetVersion(data, out v))
                {
                    return false;
                }
            }
        }
        catch
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// For archives, streamList and colorProfiles are filled first, because GetData indexes
    /// streamList while objects are being read.
    /// </summary>
    internal bool LoadDocument()
    {
        if (fileType == 0)
            GetWorkStreamList();

        using (var data = CreateStreamReader(fileType, memMgr, BaseStream, false))
        {
            int v;
            if (data == null || !GetVersion(data, out v))
            {
                return false;
            }

            this.Version = v;
            var res = ReadDocument(data);

            // When the reader wraps an archive entry instead of BaseStream, that entry stream is
            // kept so that ReleaseManagedResources disposes it.
            if (this.BaseStream != data.GetStream())
                disposeList.Add(data.GetStream()); // Add datastream to remove list

            return res;
        }
    }

    /// <summary>
    /// Rescans the file with a positive offset into the existing CdrDocument. The finally block
    /// disposes and removes every disposeList entry added during the scan and restores the
    /// BaseStream position and WorkStream. For example, with three earlier entries count is 2; if
    /// two are added, indexes 4 and 3 are disposed.
    /// </summary>
    internal bool LoadPartial(int offset)
    {
        ChunkStreamReader data = null;
        int i;
        int count = disposeList.Count - 1;
        Stream workStream = WorkStream;

        long tempPosition = BaseStream.Position;
        BaseStream.Position = 0;

        try
        {
            BaseStream.Position = 0;

            data = CreateStreamReader(fileType, memMgr, BaseStream, false);

            if (data != null && this.BaseStream != data.GetStream())
                disposeList.Add(data.GetStream());

            int v;
            if (data == null || !GetVersion(data, out v))
            {
                return false;
            }

            this.Version = v;

            return ScanStream(data, offset);
        }
        finally
        {
            if (data != null)
            {
                data.Dispose();
            }

            BaseStream.Position = tempPosition;
            WorkStream = workStream;
            for (i = disposeList.Count - 1; i > count; i--)
            {
                var item = disposeList[i];

                if (item != null && item != null)
                {
                    item.Dispose();
                }

                disposeList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Returns false for version 0. Otherwise it rewinds, starts a fresh document and page table,
    /// and reads the top-level chunks into them.
    /// </summary>
    internal bool ReadDocument(ChunkStreamReader data)
    {
        if (this.Version == 0)
        {
            return false;
        }

        data.GetStream().Seek(0, SeekOrigin.Begin);
        this.CdrDocument = new CdrDocument(this.CdrLoadOptions, this.colorProfiles);
        this.pageInfo.Clear();
        return this.ReadObjects(data, this.CdrDocument, null, -1);
    }

    /// <summary>
    /// Reads chunks until the stream ends. The first chunk that fails stops the whole read with
    /// false.
    /// </summary>
    internal bool ReadObjects(ChunkStreamReader data, CdrObjectContainer cont, int[] lengths, int offset)
    {
        while (!data.IsAtEnd())
        {
            if (this.ReadObject(data, cont, lengths, offset) == false)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Reads one chunk: it skips zero padding, reads a signature and a size, and then either goes
    /// into a container chunk or builds a leaf object. With a lengths table the size field is an
    /// index into it; for example, with {10,24,8} a field of 1 means 24 bytes, and a field of 3
    /// fails. Most paths finish by seeking to the end of the body.
    /// </summary>
    internal bool ReadObject(ChunkStreamReader data, CdrObject cont, int[] lengths, int offset)
    {
        // A leaf target gets its children through its parent container.
        CdrObjectContainer resultCont = (cont is CdrObjectContainer) ? (CdrObjectContainer)cont : cont.Parent;
        // The loop also consumes the first non-zero byte, which is why the stream steps back one
        // byte before the header is read.
        do
        {
        }
        while (!data.IsAtEnd() && data.ReadByteValue() == 0);

        if (data.IsAtEnd())            
            return true;           

        data.GetStream().Seek(-1, SeekOrigin.Current);

        int signature = data.ReadInt32();
        int size = data.ReadInt32();
        if (lengths != null && lengths.Length > 0)
        {
            if (size < 0 || size >= lengths.Length)
                return false;

            size = lengths[size];
        }

        if (size < 0)
            return false;

        // The body start. Together with size it gives the end offset that most paths seek to, so
        // bytes a handler leaves unread are skipped.
        var x = data.GetStream().Position;

        int containter = 0;

        // RIFF and LIST chunks carry a four-byte type. From version 700 on, a list of the stlt
        // type becomes a leaf with that type as its signature.
        if ((RiffChunk == signature) || (ListChunk == signature))
        {
            containter = data.ReadInt32();
            if ((StltChunk == containter) && (this.Version >= 700))
            {
                signature = containter;
            }
        }

        if ((RiffChunk == signature) || (ListChunk == signature))
        {
            // A container chunk nests inside the last container opened at this level, if there is
            // one.
            CdrObjectContainer newparent = resultCont.LastChild;
            resultCont = (newparent == null) ? resultCont : newparent;
            // The type field has already been read from the body, so 4 is taken off the size.
            int chunkSize = size - 4;
            if (containter == CmprChunk)
            {
                // The compressed header gives the length of the first compressed block, which must
                // lie between 0 and size. After 12 skipped bytes come a fixed signature and the
                // two Int16 values 1 and 4; anything else rejects the chunk.
                chunkSize = data.ReadInt32();
                if (chunkSize < 0 || chunkSize > size)
                    return false;

                data.GetStream().Seek(12, SeekOrigin.Current);

                if (data.ReadInt32() != CpngSignature)
                    return false;

                if (data.ReadInt16() != 1)
                    return false;

                if (data.ReadInt16() != 4)
                    return false;
            }
            else if (containter == PageChunk)
            {
                // Page chunks are only allowed at document level, not inside a page that LoadPage
                // is parsing.
                if (this.isPageBlock)
                {
                    return false;
                }
                 
                CdrPage page = new CdrPage();
                PageHandler pageHandler = new PageHandler();
                pageHandler.ReadObject(data, this, page, 0);

                // A repeated page id still resets pageInternalId, but the page is not added a
                // second time.
                bool isNewPage = !this.pageInfo.ContainsKey(page.Id);
                if (isNewPage)
                    this.CdrDocument.AddChildObject(page);
                PageInfo p = new PageInfo();
                p.StreamReader = data;
                p.Length = chunkSize;
                p.StartPoint = data.GetStream().Position;
                p.Page = page;
                this.pageInternalId = 0;
                p.BlockLengths = lengths;
                if (isNewPage)
                {
                    this.pageInfo.Add(page.Id, p);
                    this.CdrDocument.PageCount++;
                }

                // Only page 0 is parsed inline and becomes the current page. Pages with a higher
                // id are skipped here and left for LoadPage.
                if (page.Id > 0)
                {
                    data.GetStream().Seek(x + size, SeekOrigin.Begin);
                    return true;
                }
                this.currentPage = page;
                this.currentPage.LastChild = page;
                SetParent(page, null);
            }
            else if (containter == ObjChunk)
            {
                resultCont = this.CdrDocument.LastChild;
            }
            else if (
                (containter & 16777215) == 5391427 ||
                (containter & 16777215) == 7496803 || 
                (containter & 16777215) == 7488579)
            {
                this.Version = CdrImageLoader.ConvertDigitToVersion((byte)((containter & 4278190080L) >> 24));
                this.Precision = this.Version < 600 ? 16 : 32;
            }
            else if (containter == LayrChunk &&
                     this.Version > 1500)
            {
                // Outside a scan, a layer record is built from four flag bytes that follow 16
                // skipped bytes. It goes into the page's bounding box if there is one, otherwise
                // into the page. Layers on page 0 become shared. On later pages, a layer whose
                // first flag byte is 0 or 10 copies the children of the shared layer with the same
                // number; for example, layer number 1 on page 2 takes the children of shared layer
                // 1.
                if (!this.Scan)
                {
                    CdrRecord layer = new CdrRecord();
                    data.GetStream().Seek(16, SeekOrigin.Current);
                    layer.Flags = data.ReadBytes(4);
                    layer.Number = this.pageInternalId++;
                    CdrObjectContainer c = this.currentPage.GetBoundingBox();

                    if (c == null)
                    {
                        c = this.currentPage;
                    }

                    c.InsertObject(layer);
                    this.currentPage.LastChild = layer;

                    if (this.currentPage != null && this.currentPage.Id == 0)
                    {
                        this.CdrDocument.SharedLayers.Add(layer);
                    }
                    else if (this.currentPage != null && this.currentPage.Id > 0 &&
                             (layer.Flags[0] == 0 || layer.Flags[0] == 10))
                    {
                        var defLayer = this.CdrDocument.SharedLayers.Find((lay) => lay.Number == layer.Number);
                        if (defLayer != null)
                            layer.Childs.AddRange(defLayer.Childs);
                    }
                }
                else
                {
                    data.GetStream().Seek(20, SeekOrigin.Current);
                }

                // Returns without the final seek to the end of the body, so reading carries on
                // straight after the flags or the 20 skipped bytes.
                return true;
            }
            
            bool isCompressed = (containter == CmprChunk);

            // The sub-stream starts at the current position and covers chunkSize bytes,
            // decompressed when needed. It is queued for disposal, and an in-memory one becomes
            // WorkStream.
            var substream = CreateChunkStream(data, chunkSize, isCompressed);
            this.disposeList.Add(substream);
            if (substream is MemoryStream)
            {
                this.WorkStream = substream;
            }

            ChunkStreamReader subData = new ChunkStreamReader(substream, memMgr);

            try
            {
                if (!isCompressed)
                    this.ParseStream(resultCont, subData, lengths, offset);
                else
                {
                    // The bytes left before the end of the body form a second compressed block, a
                    // table of Int32 block lengths. For example, with x 100, size 1000 and the
                    // position 700 after the first block, l is 400.
                    List<int> lenghs = new List<int>();
                    var l = (int)(size + x - data.GetStream().Position);

                    using (var tempstream = CreateChunkStream(data, l, true))
                    {
                        byte[] tempBytes = new byte[4];
                        while (tempstream.Read(tempBytes, 0, tempBytes.Length) == tempBytes.Length)
                        {
                            lenghs.Add(BitConverter.ToInt32(tempBytes, 0));
                        }

                        if (tempstream is FileStream fs)
                        {
                            fs.Close();
                            File.Delete(fs.Name);
                        }
                    }

                    // This table replaces the inherited lengths for every chunk inside the
                    // decompressed body.
                    this.ParseStream(resultCont, subData, lenghs.ToArray(), offset);
                }
            }
            finally
            {
                subData.Dispose();
            }
        }
        else
        {
            CdrObject obj = this.CreateObject(data, signature, size, offset);

            // During a partial scan, an object that is read is not added to the tree; the stream
            // just moves past it.
            if (offset > 0 && obj != null)
            {
                data.GetStream().Seek(x + size, SeekOrigin.Begin);
                return true;
            }

            // Dictionary items and flag objects are read but left out of the tree.
            if (obj != null && IsContain(obj))
            {
                // The first bounding box on a page becomes the page's box. Each box goes into the
                // page's last child, or into that child's parent when the last child is some other
                // box, so boxes in a row end up as siblings. The new box then becomes LastChild.
                if (obj is CdrBbox)
                {
                    if (currentPage != null)
                    {
                        if (currentPage.GetBoundingBox() == null)
                        {
                            currentPage.SetBoundingBox(obj  as CdrBbox);
                        }

                        CdrObjectContainer inserter = currentPage.LastChild;
                        if (currentPage.LastChild is CdrBbox && currentPage.LastChild != currentPage.GetBoundingBox())
                            inserter = inserter.Parent;

                        inserter.InsertObject(obj);
                        currentPage.LastChild = obj as CdrBbox;
                    }
                    else
                    {
                        // From the document stream
                        if (resultCont == CdrDocument && pageInfo.Count > 0)
                        {
                            resultCont = pageInfo[0].Page;
                        }

                        // Also we have to check the type of last contaiter
                        GetRealLastContainer(resultCont).InsertObject(obj);
                    }
                }
                else
                {
                    // Curves and page objects first go to a child container flagged
                    // LoadToLastChild, and only fall back to the current container.
                    if (
                        (obj is CdrNurbsCurve ||
                         obj is CdrPageObject) &&
                            TryToAddTextInfoOnBbox(resultCont, obj))
                    {
                        // The information/text is put in the correct bounding box
                    }
                    else
                    {
                        resultCont.AddChildObject(obj);
                    }
                }
            }
        }
        data.GetStream().Seek(x + size, SeekOrigin.Begin);
        return true;
    }

    /// <summary>
    /// Disposes color profile streams, archive readers and page readers together with their
    /// streams, and then the queued disposables. Temp files behind FileStreams are deleted, and
    /// last the document is disposed.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        foreach (KeyValuePair<string, StreamContainer> item in colorProfiles)
        {
            item.Value.Stream.Dispose();
            item.Value.Dispose();
        }

        colorProfiles.Clear();

        foreach (ChunkStreamReader reader in streamList)
        {
            reader.GetStream().Dispose();
            reader.Dispose();
        }

        streamList.Clear();

        foreach (KeyValuePair<int, PageInfo> item in pageInfo)
        {
            item.Value.StreamReader.GetStream().Dispose();
            item.Value.StreamReader.Dispose();
        }

        pageInfo.Clear();

        foreach (IDisposable item in disposeList)
        {
            if (item != null)
            {
                // The file is closed before File.Delete so that the delete is not blocked by the
                // open handle.
                if (item is FileStream fs)
                {
                    fs.Close();
                    File.Delete(fs.Name);
                }

                item.Dispose();
            }
        }

        disposeList.Clear();
        WorkStream = null;

        if (CdrDocument != null)
        {
            CdrDocument.Dispose();
            CdrDocument = null;
        }

        base.ReleaseManagedResources();
    }

    // Looking for very last bbox container.
    // We need it to serialize full container hierarchy in future.
    private CdrObjectContainer GetRealLastContainer(CdrObjectContainer cont)
    {
        // Climbs parents for as long as the container is a CdrListObjects and returns the first
        // ancestor that is not; if the parent chain ends, null is returned.
        while (cont is CdrListObjects)
        {
            cont = GetRealLastContainer(cont.Parent);
        }

        return cont;
    }

    /// <summary>
    /// Checks direct children in order. The first container flagged LoadToLastChild takes the child
    /// and has its flag cleared, so each flag takes in one object. Returns false if no child is
    /// flagged.
    /// </summary>
    private bool TryToAddTextInfoOnBbox(CdrObjectContainer cont, CdrObject child)
    {
        for (int i = 0; i < cont.Childs.Count; i++)
        {
            var tempCont = cont.Childs[i] as CdrObjectContainer;

            if (tempCont != null && tempCont.LoadToLastChild)
            {
                tempCont.AddChildObject(child);
                tempCont.LoadToLastChild = false;
                return true;
            }
        }

        // Failed to found
        return false;
    }

    private bool IsContain(CdrObject obj)
    {
        if (obj == null)
            return false;

        if (obj is CdrDictionaryItem)
            return false;

        if (obj is CdrFlgs)
            return false;

        return true;
    }

    /// <summary>
    /// Reads every chunk of data into the given container, using the same lengths table and offset
    /// rules as ReadObjects.
    /// </summary>
    private bool ParseStream(CdrObjectContainer skipCont, ChunkStreamReader data, int[] lengths, int offset)
    {
        return this.ReadObjects(data, skipCont, lengths, offset);
    }

    /// <summary>
    /// Reads the archive's list file one line at a time. Each line, after a decoded prefix, names
    /// an entry that is opened as a reader, and the list order sets the resource ids. Each folder
    /// under the content header that holds at least one entry registers its first entry as a color
    /// profile; folder names already present are ignored.
    /// </summary>
    private void GetWorkStreamList()
    {
        var tempPosition = BaseStream.Position;

        using (ArchiveReader zip = new ArchiveReader(this.BaseStream))
        {
            string listName = "content/styles.xml";

            if (zip.ContainsPath(listName))
            {
                using (var tempStream = zip.afiu(listName))
                using (var tempContentReader = new StreamReader(tempStream))
                {
                    while (!tempContentReader.EndOfStream)
                    {
                        string fileName = StringDecoder.DecodeString(312508627) + tempContentReader.ReadLine();

                        this.streamList.Add(new ChunkStreamReader(zip.afiu(fileName), this.memMgr));
                    }
                }
            }

            string header = "content/content/";

            foreach (var item in zip.ListChildNames(header, true))
            {
                var tempList = zip.ListChildNames(header + item + "/", false);

                if (tempList.Count > 0 && !GetColorProfiles().ContainsKey(item))
                {
                    GetColorProfiles().Add(item, new StreamContainer(zip.afiu(header + item + "/" + tempList[0])));
                }
            }
        }

        // ArchiveReader moves the stream, so the caller's position is put back.
        this.BaseStream.Position = tempPosition;
    }

    private static int ConvertDigitToVersion(byte digit)
    {
        return CdrFormatHelper.aacm(digit);
    }

    /// <summary>
    /// IsSupported, LoadDocument and LoadPartial all stop when this returns false; ReadDocument and
    /// ScanStream also refuse a version of 0.
    /// </summary>
    private static bool GetVersion(ChunkStreamReader data, out int version)
    {
        return CdrFormatHelper.aack(data.GetStream(), out version);
    }

    private static bool GetName(ArchiveReader data, out string name)
    {
        return CdrFormatHelper.aacn(data, out name);
    }

    /// <summary>
    /// Without compression, this returns a window over the source that starts at its current
    /// position and leaves the source position unchanged. With compression, it decompresses into
    /// memory when the compressed size is at most 1 MiB; if that fails, it rewinds the window and
    /// writes to a temp file, then reopens the file by path. In that case the source ends up
    /// sizeToRead bytes further on.
    /// </summary>
    private static Stream CreateChunkStream(ChunkStreamReader data, int sizeToRead, bool compressed)
    {
        Stream tempStream;
        WindowedStream tempChunkStream;
        string path;
        Stream stream = data.GetStream();
        var tempPosition = stream.Position;
        tempChunkStream = new WindowedStream(stream, stream.Position, sizeToRead);

        if (compressed)
        {
            var tempTempStream = tempChunkStream.Position;

            tempStream = CreateDataStream(tempChunkStream.Length, false);

            if (tempStream is MemoryStream)
            {
                try
                {
                    ChunkToStream(tempChunkStream, tempStream);
                    tempChunkStream.Dispose();

                    stream.Position = tempPosition + sizeToRead;
                    tempStream.Position = 0;
                    return tempStream;
                }
                catch
                {
                    // OutOfMemoryException
                    tempStream.Dispose();
                    // From here the temp file is forced, whatever the length.
                    tempStream = CreateDataStream(tempChunkStream.Length, true);
                }
            }

            path = null;
            tempChunkStream.Position = tempTempStream;
            using (var newStream = tempStream as TempFileStream)
            {
                using (var oldStream = tempChunkStream)
                {
                    path = newStream.Name;

                    try
                    {
                        ChunkToStream(tempChunkStream, tempStream);
                    }
                    catch
                    {
                        // A failed write disposes and deletes the partial temp file and then
                        // rethrows.
                        tempStream.Dispose();
                        
                        try
                        {
                            System.IO.File.Delete(path);
                        }
                        catch { }

                        throw;
                    }
                }
            }

            stream.Position = tempPosition + sizeToRead;
            // The temp file was closed when the using block disposed it, so it is opened again by
            // its path for reading.
            return new TempFileStream(path, StreamMode.Open, true);
        }

        return tempChunkStream;
    }

    /// <summary>
    /// Decompresses the source into the destination 8192 bytes at a time until a read returns 0.
    /// </summary>
    private static void ChunkToStream(Stream source, Stream destination)
    {
        byte[] data = new byte[8192];
        int chank = 0;
        using (DecodingStream chStream = new DecodingStream(source, CompressionMode2.Decompress))
        {
            while ((chank = chStream.Read(data, 0, data.Length)) > 0)
            {
                destination.Write(data, 0, chank);
            }
        }
    }

    private static Stream CreateDataStream(long length, bool forceTemp)
    {
        bool tempForceTemp = forceTemp;

        // For example, a length of 2,000,000 gives a temp file and 500,000 gives a MemoryStream,
        // unless forceTemp is set.
        if (tempForceTemp || length > MaxMemoryChunkSize)
        {
            return new TempFileStream(StreamMode.Create, false);
        }
        else
        {
            return new MemoryStream();
        }
    }

    /// <summary>
    /// Reads up to four bytes and seeks back by the number read, so the stream must be seekable and
    /// its position stays the same. Bytes not read stay zero. The value is put together
    /// little-endian and mapped to 0 for zip, 1 for RIFF and -1 for anything else.
    /// </summary>
    private static int GetStreamType(Stream stream)
    {
        byte[] header = new byte[4];
        int read = stream.Read(header, 0, 4);
        stream.Seek(-read, SeekOrigin.Current);

        int signature = header[3] << 24 | header[2] << 16 | header[1] << 8 | header[0];

        if (signature == ZipSignature)
            return 0;

        if (signature == RiffChunk)
            return 1;

        return -1;
    }

    /// <summary>
    /// For archives, a reader opens over the entry named by GetName and tryOpen is passed on. For
    /// RIFF, the stream is wrapped directly. A negative or unknown type gives null.
    /// </summary>
    private static ChunkStreamReader CreateStreamReader(int fileType, BufferPool2 memMgr, Stream stream, bool tryOpen)
    {
        if (fileType < 0)
            return null;

        if (fileType == 0)
        {
            using (ArchiveReader archive = new ArchiveReader(stream))
            {
                string name;
                if (!GetName(archive, out name))
                    return null;

                return new ChunkStreamReader(archive.afiu(name), memMgr, tryOpen);
            }
        }

        if (fileType == 1)
            return new ChunkStreamReader(stream, memMgr);

        return null;
    }

    /// <summary>
    /// Walks the containers depth-first and records each one it visits. A child container already
    /// in the visited list is removed from this parent and disposed. Each child is then passed to
    /// RebuildStructure. The loop runs over a copy because Childs changes during it.
    /// </summary>
    private static void SetParent(CdrObjectContainer cont, List<CdrObject> parsed)
    {
        if (parsed == null)
            parsed = new List<CdrObject>();

        parsed.Add(cont);

        foreach (var item in cont.Childs.ToArray())
        {
            if (item is CdrObjectContainer)
            {
                CdrObjectContainer coc = item as CdrObjectContainer;

                if (parsed.Contains(item) )
                {
                    cont.Childs.Remove(item);
                    item.Dispose();
                }
                else
                    SetParent(coc, parsed);

                RebuildStructure(coc);
            }
        }
    }

    /// <summary>
    /// Removes an empty container from its parent and then checks the parent the same way, stopping
    /// at pages and the document. For example, if box A holds only an empty list B, B is removed,
    /// then the now empty A.
    /// </summary>
    private static void RebuildStructure(CdrObjectContainer cont)
    {
        if (cont is CdrPage || cont is CdrDocument)
            return;

        if (cont.Childs == null || cont.Childs.Count == 0)
        {
            var parent = cont.Parent;

            if (parent != null)
            {
                parent.Childs.Remove(cont);
                RebuildStructure(parent);
            }
        }
    }       

    /// <summary>
    /// Works like ReadDocument but keeps the current document and page table and passes the offset
    /// on to the object readers.
    /// </summary>
    private bool ScanStream(ChunkStreamReader data, int offset)
    {
        if (this.Version == 0)
        {
            return false;
        }

        data.GetStream().Seek(0, SeekOrigin.Begin);

        return this.ReadObjects(data, this.CdrDocument, null, offset);
    }

    /// <summary>
    /// The registry gives null for an unknown signature. An object is read only when not scanning
    /// or when its type sets ReadWhenScan. With a non-negative offset, MatchesPrecision decides
    /// whether to read it or drop it. The main stream is always left at the end of the chunk, even
    /// when GetData redirected the read.
    /// </summary>
    private CdrObject CreateObject(ChunkStreamReader data, int signature, int size, int offset)
    {
        var startPoint = data.GetStream().Position;

        CdrObject result = null;
        result = this.objectFactory.CreateObject(signature);

        if (result != null)
        {
            result.Signature = signature;
            result.Document = this.CdrDocument;

            if (this.Scan == false || 
                (this.Scan && result.ReadWhenScan))
            {
                var objectReader = CdrObjectMapper.CreateMapped(result);
                if (objectReader != null)
                {
                    int sizeToRead = size;
                    var dataToRead = GetData(data, ref sizeToRead);

                    if (offset < 0 || CdrBitmapReader.MatchesPrecision(offset, this, dataToRead, result))
                    {
                        objectReader.ReadObject(dataToRead, this, result, sizeToRead);
                    }
                    else
                        result = null;
                }
            }
            else
                result = null;
        }

        data.GetStream().Seek(startPoint + size, SeekOrigin.Begin);
        return result;
    }

    /// <summary>
    /// From version 1600 on, a 16-byte chunk holds a resource id, the real size and an offset. For
    /// example, id 2, size 300 and offset 5000 give streamList[2] positioned at 5000, with size set
    /// to 300. If the id is out of range, the source is returned with 8 bytes consumed and size
    /// still replaced.
    /// </summary>
    private ChunkStreamReader GetData(ChunkStreamReader source, ref int size)
    {
        ChunkStreamReader result = source;

        if (this.Version >= 1600)
        {
            if (size == ResourceSize)
            {
                int _id = source.ReadInt32();
                size = source.ReadInt32();

                if (_id >= 0 && _id < this.streamList.Count)
                {
                    int strSize = source.ReadInt32();
                    result = streamList[_id];
                    result.GetStream().Seek(strSize, SeekOrigin.Begin);
                    return result;
                }
            }                
        }

        return result;
    }
}
