/*
 * Serializes an EldeTix drawing container to the output stream as DXF group-code/value pairs. The
 * constructor settles the output AutoCAD version, the text encoding and the header variables to
 * skip. Finish then writes the sections in a fixed order and ends with EOF. WriteHeader runs first
 * because it can replace the textEncoding field based on ACADMAINTVER or DWGCODEPAGE, so every
 * later section is written with the encoding the header settled. In the objects section,
 * dictionary objects are sorted by their hexadecimal handle (read through GetLayerName) and
 * reduced to one per handle. They are written before all other objects.
 */
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Writes a CAD image to a stream in DXF format.
/// </summary>
[Label]
internal sealed partial class CadDxfWriter : IFinalizable
{
    private Stream outputStream;
    private EldeTix eldeTix;
    /// <summary>
    /// Caller-chosen code page. Anything but Default fixes textEncoding in the constructor and
    /// stops WriteHeader from switching to the drawing's own code page.
    /// </summary>
    private CodePage2 encodingOption;
    /// <summary>
    /// Header variables whose key is in this list are skipped entirely in WriteHeader, including
    /// their "$" label.
    /// </summary>
    private List<CadHeaderAttribute> excludedHeaderAttributes;
    private Encoding headerEncoding = Encoding.ASCII;
    /// <summary>
    /// Starts as ASCII and may become the caller's code page, UTF-8, or the drawing code page
    /// before any text section is written.
    /// </summary>
    private Encoding textEncoding = Encoding.ASCII;
    /// <summary>
    /// Used unchanged when the container has no header data.
    /// </summary>
    private CadAcadVersion acadVersion = CadAcadVersion.AC1032;
    /// <summary>
    /// Initializes a new instance of the <see cref="CadDxfWriter"/> class.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="dwgContainer">The dwg container.</param>
    /// <param name="defFileLocatedCodePage">The definition file located code page.</param>
    public CadDxfWriter(Stream stream, EldeTix dwgContainer, CodePage2 defFileLocatedCodePage = CodePage2.Default)
    {
        this.outputStream = stream;
        this.eldeTix = dwgContainer;
        this.encodingOption = defFileLocatedCodePage;
        // The version comes from the header, but anything at or below AC1015 in enum order is
        // raised to AC1032.
        if (dwgContainer.GetHeaderData() != null)
        {
            this.acadVersion = dwgContainer.GetHeaderData().GetAcadVersion();
            if (this.acadVersion <= CadAcadVersion.AC1015)
            {
                this.acadVersion = CadAcadVersion.AC1032;
            }
        }
        if (defFileLocatedCodePage != CodePage2.Default)
        {
            // Encoding uses LimitedEncoderFallback for characters it cannot encode and
            // DecoderReplacementFallback when decoding.
            this.textEncoding = Encoding.GetEncoding(CodePageHelper.GetCodePage(defFileLocatedCodePage), new LimitedEncoderFallback(), new DecoderReplacementFallback());
        }
        this.excludedHeaderAttributes = new List<CadHeaderAttribute>
        {
            CadHeaderAttribute.DIMTFILL,
            CadHeaderAttribute.PELLIPSE,
            CadHeaderAttribute.ISOLINES,
            CadHeaderAttribute.TEXTQLTY,
            CadHeaderAttribute.FACETRES,
            CadHeaderAttribute.MENUNAME,
            CadHeaderAttribute.CMATERIAL,
            CadHeaderAttribute.DIMALTMZF,
            CadHeaderAttribute.DIMALTMZS,
            CadHeaderAttribute.DIMMZF,
            CadHeaderAttribute.DIMMZS,
            CadHeaderAttribute.DIMLTYPE,
            CadHeaderAttribute.DIMLTEX1,
            CadHeaderAttribute.DIMLTEX2,
            CadHeaderAttribute.APPID_CONTROL_OBJECT,
            CadHeaderAttribute.DIMSTYLE_CONTROL_OBJECT,
            CadHeaderAttribute.ACAD_GROUP,
            CadHeaderAttribute.ACAD_MLINESTYLE,
            CadHeaderAttribute.NAMED_OBJECTS,
            CadHeaderAttribute.DICTIONARY_LAYOUTS,
            CadHeaderAttribute.DICTIONARY_PLOTSETTINGS,
            CadHeaderAttribute.DICTIONARY_PLOTSTYLES,
            CadHeaderAttribute.DICTIONARY_MATERIALS,
            CadHeaderAttribute.DICTIONARY_COLORS,
            CadHeaderAttribute.DICTIONARY_VISUALSTYLE,
            CadHeaderAttribute.LTYPE_BLOCK_RECORD_PAPER_SPACE,
            CadHeaderAttribute.LTYPE_BLOCK_RECORD_MODEL_SPACE,
            CadHeaderAttribute.LTYPE_BYLAYER,
            CadHeaderAttribute.LTYPE_BYBLOCK,
            CadHeaderAttribute.LTYPE_CONTINUOUS,
            CadHeaderAttribute._3DDWFPREC,
            CadHeaderAttribute.BLOCK_CONTROL_OBJECT,
            CadHeaderAttribute.LAYER_CONTROL_OBJECT,
            CadHeaderAttribute.STYLE_CONTROL_OBJECT,
            CadHeaderAttribute.LINETYPE_CONTROL_OBJECT,
            CadHeaderAttribute.VIEW_CONTROL_OBJECT,
            CadHeaderAttribute.UCS_CONTROL_OBJECT,
            CadHeaderAttribute.VPORT_CONTROL_OBJECT
        };
    }
    /// <summary>
    /// Returns the container passed to the constructor.
    /// </summary>
    internal EldeTix GetDocument()
    {
        return eldeTix;
    }
    /// <summary>
    /// Creates the DXF file.
    /// </summary>
    public void Finish()
    {
        // The section order is fixed: header, classes, object collections, dictionaries, block
        // record, objects, preview, block records, then the EOF marker and an empty line.
        using (StreamContainer streamContainer = new StreamContainer(this.outputStream))
        {
            // Must come first because it can change textEncoding for every following section.
            this.WriteHeader(streamContainer, this.eldeTix);
            this.WriteLayers(streamContainer, this.eldeTix);
            this.WriteObjectCollections(streamContainer, this.eldeTix);
            this.WriteObjectDictionaries(streamContainer, this.eldeTix);
            this.WriteBlockRecord(streamContainer, this.eldeTix);
            this.WriteEntities(streamContainer, this.eldeTix);
            this.WritePreviewImage(streamContainer, this.eldeTix);
            this.WriteBlockRecords(streamContainer, this.eldeTix);
            this.WriteLine(streamContainer, "EOF", false);
            this.WriteLine(streamContainer, "", false);
        }
    }

    /// <summary>
    /// Writes the header section.
    /// </summary>
    /// <param name="container">The container.</param>
    /// <param name="dwgContainer">The dwg container.</param>
    private void WriteHeader(StreamContainer container, EldeTix dwgContainer)
    {
        CadHeader header = dwgContainer.GetHeaderData();
        // With no header data the header section is omitted completely, not written empty.
        if (header == null)
            return;
        this.WriteGroup(container, "0", "SECTION", CadAcadVersion.NONE, 3, 1);
        this.WriteGroup(container, "9", "$ACADVER", CadAcadVersion.NONE, 3, 1);

        bool flag_HANDSEED = false;
        foreach (KeyValuePair<CadHeaderAttribute, List<CadObjectBase>> pair in header.GetHeaderVariables())
        {
            // A count of zero means the key is not in the exclusion list.
            if (this.excludedHeaderAttributes.FindAll(c => c == pair.Key).Count <= 0)
            {
                string text = pair.Key.ToString();
                if (text == "HANDSEED")
                {
                    flag_HANDSEED = true;
                }
                else if (text == "ACADMAINTVER")
                {
                    double num;
                    // Decimal separators are stripped before parsing, so "10.21" becomes 1021 and
                    // selects UTF-8. "10,20" becomes 1020 and leaves the encoding as it is. A
                    // value that fails to parse changes nothing.
                    if (double.TryParse(((CadStringEntry)pair.Value[0]).GetValue52().Replace(".", string.Empty).Replace(",", string.Empty), out num) && num + 0.01 >= 1021.0)
                    {
                        this.textEncoding = Encoding.UTF8;
                    }
                }
                else if (text == "DWGCODEPAGE" && this.textEncoding != Encoding.UTF8 && this.encodingOption == CodePage2.Default)
                {
                    this.textEncoding = Encoding.GetEncoding(CodePageHelper.GetCodePage(dwgContainer.GetSourceInfo().GetDrawingCodePage()), new LimitedEncoderFallback(), new DecoderReplacementFallback());
                }
                // Every variable keeps its enum name with a "$" prefix.
                this.WriteGroup(container, "9", "$" + text, CadAcadVersion.NONE, 3, 1);
                // Each value object in the variable's list becomes one group, with its code and
                // text produced by FormatCode and FormatValue.
                foreach (CadObjectBase headerValue in pair.Value)
                {
                    this.WriteGroup(container, this.FormatCode(headerValue), this.FormatValue(headerValue), CadAcadVersion.NONE, 3, 1);
                }
            }
        }
        // When no HANDSEED variable was written, a placeholder handle FFFF is emitted under group
        // code 5.
        if (!flag_HANDSEED)
        {
            this.WriteGroup(container, "9", "$HANDSEED", CadAcadVersion.NONE, 3, 1);
            this.WriteGroup(container, "5", "FFFF", CadAcadVersion.NONE, 3, 1);
        }
        // Each header string pair is written as two variables: the key under $USERI5 and the value
        // under $USERI4, both with group code 1.
        foreach (KeyValuePair<string, string> keyValuePair in header.GetHeaderStrings())
        {
            this.WriteGroup(container, "9", "$USERI5", CadAcadVersion.NONE, 3, 1);
            this.WriteGroup(container, "1", keyValuePair.Key, CadAcadVersion.NONE, 3, 1);
            this.WriteGroup(container, "9", "$USERI4", CadAcadVersion.NONE, 3, 1);
            this.WriteGroup(container, "1", keyValuePair.Value, CadAcadVersion.NONE, 3, 1);
        }
        this.WriteGroup(container, "0", "ENDSEC", CadAcadVersion.NONE, 3, 1);
    }

    /// <summary>
    /// Skipped entirely without a view table. When the preview bytes are non-empty, they follow the
    /// preview value in chunks of 254 under the Cad310 attribute.
    /// </summary>
    private void WritePreviewImage(StreamContainer container, EldeTix dwgContainer)
    {
        if (dwgContainer.GetViewTable() != null)
        {
            this.WriteGroup(container, "0", "SECTION", CadAcadVersion.NONE, 3, 1);
            this.WriteGroup(container, "9", "$FINGERPRINTGUID", CadAcadVersion.NONE, 3, 1);
            this.WriteValue(container, dwgContainer.GetViewTable().GetPreviewValue());
            if (dwgContainer.GetViewTable().GetPreviewData().GetData().Length != 0)
            {
                this.WriteByteChunks(dwgContainer.GetViewTable().GetPreviewData().GetData(), container, CadEntityAttribute.Cad310, 254);
            }
            this.WriteGroup(container, "0", "ENDSEC", CadAcadVersion.NONE, 3, 1);
        }
    }
    /// <summary>
    /// Writes one CLASS record per entry of the cloned block table, inside a section labelled
    /// $CLASSES. Nothing is written when the table is null or empty.
    /// </summary>
    private void WriteLayers(StreamContainer container, EldeTix dwgContainer)
    {
        if (dwgContainer.CloneBlockTable() != null && dwgContainer.CloneBlockTable().Count > 0)
        {
            this.WriteGroup(container, "0", "SECTION", CadAcadVersion.NONE, 3, 1);
            this.WriteGroup(container, "9", "$CLASSES", CadAcadVersion.NONE, 3, 1);
            foreach (CadObjectTypeInfo ob in dwgContainer.CloneBlockTable())
            {
                this.WriteLayer(ob, container);
            }
            this.WriteGroup(container, "0", "ENDSEC", CadAcadVersion.NONE, 3, 1);
        }
    }
    /// <summary>
    /// Emits names under codes 1 to 3 and the count under 90, then the list through WriteValue. The
    /// two flags follow as "1" or "0" under 280 and 281.
    /// </summary>
    private void WriteLayer(CadObjectTypeInfo classContainer, StreamContainer container)
    {
        this.WriteGroup(container, "0", "CLASS", CadAcadVersion.NONE, 3, 1);
        this.WriteGroup(container, 1.ToString(), classContainer.GetPrimaryName(), CadAcadVersion.NONE, 3, 1);
        this.WriteGroup(container, 2.ToString(), classContainer.GetSecondaryName(), CadAcadVersion.NONE, 3, 1);
        this.WriteGroup(container, 3.ToString(), classContainer.GetTertiaryName(), CadAcadVersion.NONE, 3, 1);
        this.WriteGroup(container, 90.ToString(), classContainer.GetCount().ToString(), CadAcadVersion.NONE, 3, 1);
        this.WriteValue(container, classContainer.GetList());
        this.WriteGroup(container, 280.ToString(), classContainer.GetFlagA() ? "1" : "0", CadAcadVersion.NONE, 3, 1);
        this.WriteGroup(container, 281.ToString(), classContainer.GetFlagB() ? "1" : "0", CadAcadVersion.NONE, 3, 1);
    }
    /// <summary>
    /// Dictionary objects are written first, sorted by handle with one entry per handle. All other
    /// objects follow in their original order. The section is skipped when there are no viewport
    /// objects.
    /// </summary>
    private void WriteEntities(StreamContainer container, EldeTix dwgContainer)
    {
        if (dwgContainer.GetViewportObjects() != null && dwgContainer.GetViewportObjects().Length != 0)
        {
            this.WriteGroup(container, "0", "SECTION", CadAcadVersion.NONE, 3, 1);
            this.WriteGroup(container, "9", "$OBJECTS", CadAcadVersion.NONE, 3, 1);
            // Copied into a List only so FindAll can pick out the DictionaryObject items.
            List<CadEntity8> source = new List<CadEntity8>(dwgContainer.GetViewportObjects());
            CadEntity8[] rodObjects = source.FindAll(c => c is DictionaryObject).ToArray();
            if (rodObjects != null && rodObjects.Length != 0)
            {
                // Sorts the array in place by ascending hexadecimal handle.
                this.SortByHandle(rodObjects, 0L, (long)(rodObjects.Length - 1));
                List<CadEntity8> list = new List<CadEntity8>();
                foreach (CadEntity8 item in rodObjects)
                {
                    // Keeps only the first object seen for each handle. After sorting, handles
                    // "1A", "C", "1A" become C, 1A, 1A, so C and one 1A are written.
                    if (list.Find(c => c.GetLayerName() == item.GetLayerName()) == null)
                    {
                        list.Add(item);
                    }
                }
                for (int i = 0; i < list.Count; i++)
                {
                    this.WriteEntity(list[i], container);
                }
            }
            foreach (CadEntity8 item2 in dwgContainer.GetViewportObjects())
            {
                if (!(item2 is DictionaryObject))
                {
                    this.WriteEntity(item2, container);
                }
            }
            this.WriteGroup(container, "0", "ENDSEC", CadAcadVersion.NONE, 3, 1);
        }
    }
    /// <summary>
    /// Quicksort on the handle string read as base-16. With left=0 and right=4, the pivot is
    /// element 2. Elements below the pivot are skipped from the left and elements above it from the
    /// right, then the two are swapped. A handle that is not valid hex makes Convert.ToInt64 throw
    /// FormatException.
    /// </summary>
    private void SortByHandle(CadEntity8[] rodObjects, long left, long right)
    {
        long num = Convert.ToInt64(rodObjects[(right - left) / 2L + left].GetLayerName(), 16);
        long num2 = left;
        long num3 = right;
        while (num2 <= num3)
        {
            while (Convert.ToInt64(rodObjects[num2].GetLayerName(), 16) < num && num2 <= right)
            {
                num2 += 1L;
            }
            while (Convert.ToInt64(rodObjects[num3].GetLayerName(), 16) > num && num3 >= left)
            {
                num3 -= 1L;
            }
            if (num2 <= num3)
            {
                CadEntity8 opEntity = rodObjects[num2];
                rodObjects[num2] = rodObjects[num3];
                rodObjects[num3] = opEntity;
                num2 += 1L;
                num3 -= 1L;
            }
        }
        // Recurses into the left part only when it holds more than one element, and likewise for
        // the right part below.
        if (num3 > left)
        {
            this.SortByHandle(rodObjects, left, num3);
        }
        if (num2 < right)
        {
            this.SortByHandle(rodObjects, num2, right);
        }
    }
    /// <summary>
    /// Same hexadecimal-handle partitioning as the CadEntity8 overload, applied to INodeBase items.
    /// </summary>
    private void SortByHandle(INodeBase[] nodes, long left, long right)
    {
        long num = Convert.ToInt64(nodes[(right - left) / 2L + left].GetLayerName(), 16);
        long num2 = left;
        long num3 = right;
        while (num2 <= num3)
        {
            while (Convert.ToInt64(nodes[num2].GetLayerName(), 16) < num && num2 <= right)
            {
                num2 += 1L;
            }
            while (Convert.ToInt64(nodes[num3].GetLayerName(), 16) > num && num3 >= left)
            {
                num3 -= 1L;
            }
            if (num2 <= num3)
            {
                INodeBase node = nodes[num2];
                nodes[num2] = nodes[num3];
                nodes[num3] = node;
                num2 += 1L;
                num3 -= 1L;
            }
        }
        if (num2 < right)
        {
            this.SortByHandle(nodes, num2, right);
        }
        if (num3 > left)
        {
            this.SortByHandle(nodes, left, num3);
        }
        if (num2 < right)
        {
            this.SortByHandle(nodes, num2, right);
        }
    }
}
