/*
 * Declares a font information contract with pen, brush and palette selection, font bytes, face and
 * weight queries, and a WithSize that yields an IFontInfo. Also declares a stream writer, a
 * section scale calculator, a render pass and a layout indexer.
 */
using System.Numerics;
using System.Collections.Generic;

internal interface IFontInfo
{
    put SelectPen(int index);

    IResourceFinder SelectBrush(short index);

    IResourceStream GetPalette(int index);

    byte[] GetFontData();

    byte[] GetFontDataFor(ItemKey2 key);

    BigNumber2 GetMetrics();

    string GetFaceName();

    DocumentHandleBase GetCharset();

    short GetWeight();

    /// <summary>
    /// HasWeight and HasStyle take shorts, matching the short return of GetWeight, so an int must
    /// be cast before the call.
    /// </summary>
    bool HasWeight(short weight);

    bool HasStyle(short style);

    IFontInfo WithSize(int size);
}

internal interface IStreamWriter2
{
    void Write(byte[] data, int offset, int count);

    void WriteAll(byte[] data, int offset, int count);

    int WriteInto(byte[] data, int offset, int count, byte[] output, int outputOffset);

    int GetWrittenCount();
}

internal interface IScaleCalculator
{
    float Scale(float value, Section2 section);

    float GetScale(Section2 section);
}

internal interface IRenderPass
{
    void Draw(HeaderFooterItem item);

    void DrawAll(qqu pass, IReadOnlyList<LayoutNode> nodes, IReadOnlyList<Inline2> inlines);

    void Execute();
}

internal interface ILayoutIndexer : IBinaryChannel
{
    int GetIndex();

    IStreamDecoder GetEntry();
}
