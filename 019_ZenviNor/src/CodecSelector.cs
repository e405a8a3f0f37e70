/// <summary>
/// Reads one kind byte in Initialize and uses it to choose which codec object backs a
/// CodecAccessor. Every header, row, encoder-state and flag query is then forwarded to that
/// accessor. Initialize must succeed before any other override is called, because each one
/// dereferences the accessor field.
/// </summary>
internal sealed class CodecSelector : DeltaRecordBase {
    private IDocumentAccessor accessor;

    public override TriangleMeshTopology GetHeaderSource() {
        CodecSelector self = this;
        return self.accessor.GetHeaderSource();
    }

    public override BoundaryGraphWalker GetRowSource(int index) {
        CodecSelector self = this;
        return self.accessor.GetEntry(index);
    }

    public override EncoderState GetEncoderState(int index) {
        CodecSelector self = this;
        return self.accessor.GetEncoderState(index);
    }

    /// <summary>
    /// Returns false when the byte cannot be read or is not 0, 1 or 2. For an unknown kind the
    /// accessor is left null.
    /// </summary>
    protected override bool Initialize() {
        byte kind;
        if (!Reader.Read(out kind)) {
            return NumericHelpers.AlwaysFalse();
        }
        accessor = null;
        if (kind == 0) {
            accessor = new CodecAccessor(this, new SectionReaderBase());
        } else if (kind == 1) {
            accessor = new CodecAccessor(this, new ContextCounter());
        } else if (kind == 2) {
            accessor = new CodecAccessor(this, new ContextStateDecoder());
        } else {
            return NumericHelpers.AlwaysFalse();
        }
        return true;
    }

    protected override bool TryStore(int index) {
        CodecSelector self = this;
        return self.accessor.HasEntry(index);
    }

    /// <summary>
    /// Answers with the accessor's empty flag. Nothing about layout is computed here.
    /// </summary>
    protected override bool IsLayoutReady() {
        CodecSelector self = this;
        return self.accessor.GetIsEmpty();
    }

    protected override bool MovePrevious() {
        CodecSelector self = this;
        return self.accessor.GetIsReadOnly();
    }
}
