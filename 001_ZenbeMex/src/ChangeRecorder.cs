/// <summary>
/// Draws a shape by reading tokens. DrawInternal calls aava on the builder's token reader, reads
/// one token with aavj, and repeats DrawProtected for as long as aaux accepts that token. The
/// hyperlink writer and font registry are fixed at construction; the command writer is supplied
/// later through SetContext.
/// </summary>
internal sealed class ChangeRecorder : ShapeRenderer4 {
    private readonly HyperlinkFieldWriter hyperlinkWriter;
    private readonly FontRegistry fontRegistry;
    private ShapeCommandWriter commandWriter;

    internal ChangeRecorder(HyperlinkFieldWriter hyperlinkWriter, FontRegistry fontRegistry) {
        this.hyperlinkWriter = hyperlinkWriter;
        this.fontRegistry = fontRegistry;
    }

    internal override void DrawInternal(DocumentBuilder3 builder, PropertyBag4 properties) {
        TokenReader3 reader = builder.abfq();
        reader.aava();
        string token = reader.aavj();
        while (reader.aaux(token)) {
            DrawProtected(builder, properties);
        }
    }

    internal void SetContext(ShapeCommandWriter writer) {
        commandWriter = writer;
    }
}
