/*
 * Holds one StyledEntity, which it either creates fresh, adopts from the caller or builds by
 * copying seven shared properties from another ImageOptionsBase3. From it the wrapper produces a
 * CadBlockNode and two item-carrying objects.
 */
using System;

[StringValue]
internal sealed class DocumentWrapper2 {
    private StyledEntity document;
    /// <summary>
    /// Gives the new FormatCodeProvider one fresh Guid through its constructor, resets its
    /// sub-blocks, then assigns a second, separate fresh Guid as its unique id.
    /// </summary>
    public DocumentWrapper2(System.Boolean firstFlag,System.Boolean secondFlag) {
        document=new FormatCodeProvider(System.Guid.NewGuid(),firstFlag,secondFlag);
        document.ResetSubBlocks();
        document.SetUniqueId(System.Guid.NewGuid());
    }
    public DocumentWrapper2(ImageOptionsBase3 source) {
        StyledEntity existing=source as StyledEntity;
        // A source that is already a StyledEntity is kept as the very same object, so later
        // changes through either reference affect both.
        if(existing != null) {
            document=existing;
            return;
        }
        // Any other source is copied into a new FormatCodeProvider whose sub-blocks are reset
        // before the properties are copied.
        FormatCodeProvider copy=new FormatCodeProvider();
        copy.ResetSubBlocks();
        CopyProperties(copy,source);
        document=copy;
    }
    internal StyledEntity GetDocument() {
        return document;
    }
    internal void SetDocument(StyledEntity value) {
        document=value;
    }
    /// <summary>
    /// The node takes its identifier and visibility from the document through its constructor, then
    /// receives the seven copied properties.
    /// </summary>
    public CadBlockNode CreateTyx() {
        CadBlockNode node=new CadBlockNode(document.GetIdentifier(),document.IsVisible());
        CopyProperties(node,document);
        return node;
    }
    public FormatCodeProvider CreateDrr() {
        FormatCodeProvider provider=new FormatCodeProvider();
        // Passes whatever GetItems returns on to the new provider; no other state is transferred.
        provider.SetItems(document.GetItems());
        return provider;
    }
    public MarkerRecord2 CreateLwt() {
        MarkerRecord2 marker=new MarkerRecord2();
        marker.SetItems(document.GetItems());
        return marker;
    }
    /// <summary>
    /// Copies layers, order, width, height, offsets, layout and identifier, in that order, from
    /// source to target.
    /// </summary>
    private static void CopyProperties(ImageOptionsBase3 target,ImageOptionsBase3 source) {
        target.SetLayersCore(source.GetLayersCore());
        target.SetOrder(source.GetOrder());
        target.SetWidth(source.GetWidth());
        target.SetHeight(source.GetHeight());
        target.SetOffsets(source.GetOffsets());
        target.SetLayout(source.GetLayout());
        target.SetIdentifier(source.GetIdentifier());
    }
}
