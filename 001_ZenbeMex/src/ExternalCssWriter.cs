/// <summary>
/// Writes one labelled CSS item to an output stream. The label comes from the sequencer's next
/// plain name, or from a fixed table string when no sequencer is given. ApplyLabel wraps the
/// content in an fch with UTF-8 encoding.
/// </summary>
internal sealed class ExternalCssWriter : LabelledItem {
    private readonly IOutputStream output;
    private readonly string label;

    internal ExternalCssWriter(IOutputStream output, NameSequencer sequencer) {
        this.output = output;
        label = sequencer != null ? sequencer.NextPlainName() : StringTable.cgza(1247103839);
    }

    internal override string Label {
        get { return label; }
    }

    protected override void ApplyLabel(string content) {
        // UTF8Encoding(false) writes no byte-order mark in front of the content.
        System.Text.Encoding encoding = new System.Text.UTF8Encoding(false);
        output.dkki(new fch(encoding, StringTable.cgza(1247103875), Label, content));
    }
}
