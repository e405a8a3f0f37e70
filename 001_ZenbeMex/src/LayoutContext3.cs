/*
 * Holds a document writer and the emitter it returns, fetched once in the constructor after chnf
 * has run.
 */
using ZenbeMex.XAttr;
internal sealed partial class LayoutContext3
{
    private lhq state;
    private ScriptKind scriptKind;
    [Link]
    private readonly RtfDocumentWriter4 writer;
    private readonly Emitter emitter;
    internal LayoutContext3(RtfDocumentWriter4 documentWriter)
    {
        chnf();
        writer = documentWriter;
        emitter = documentWriter.GetRtfWriter();
    }
}
