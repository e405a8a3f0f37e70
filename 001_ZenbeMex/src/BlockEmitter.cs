/// <summary>
/// Writes one block to a shared ByteEmitter: a BlockEmitterImpl is set up from three Border3
/// values, a fixed three-call header follows, then the writer's three sections are emitted in
/// order, each followed by its own opcode, 176, 177 and 178.
/// </summary>
internal sealed class BlockEmitter
{
    private readonly ByteEmitter emitter;

    internal BlockEmitter(ByteEmitter emitter)
    {
        this.emitter = emitter;
    }

    internal void EmitBlock(Border3 border)
    {
        var writer = new BlockEmitterImpl(this.emitter);

        writer.dejp(border.ecrk(), border.ecrm(), border.ecri());

        WriteHeader();

        writer.dejp();

        GetEmitter().cpfn((Opcode)176);

        writer.dejq();

        GetEmitter().cpfn((Opcode)177);

        writer.dejr();
        GetEmitter().cpfn((Opcode)178);
    }

    private void WriteHeader()
    {
        GetEmitter().cpfo((byte)2);
        GetEmitter().cpfn((Operand)3);
        GetEmitter().cpfn((Opcode)106);
    }

    private ByteEmitter GetEmitter()
    {
        return this.emitter;
    }
}
