/*
 * Collects the bytes that a pattern-matching handler passes through into a string. ResetState
 * starts a new StringBuilder and clears text. Each AdvanceCounter call appends the byte at that
 * index of input as an ASCII character before the base step, and NotifyOwner copies the collected
 * characters to text before notifying. The constructor builds two groups of ASCII byte patterns
 * from StringTable and an empty child list.
 */
using System.Media;

// ReSharper disable once CheckNamespace
internal sealed class TextCollector : ExceptionWrappingBase
{
    #region Constructors

    public TextCollector(CodecOptions source, ExceptionWrappingBase parent) : base(source, parent)
    {
        secondaryPatterns = new[] { System.Text.Encoding.ASCII.GetBytes(StringTable.GetString(1522990473)), System.Text.Encoding.ASCII.GetBytes(StringTable.GetString(1522880176)) };
        primaryPatterns = new[]
        {
            System.Text.Encoding.ASCII.GetBytes(StringTable.GetString(1522884086)),
            System.Text.Encoding.ASCII.GetBytes(StringTable.GetString(1522931345)),
            System.Text.Encoding.ASCII.GetBytes(StringTable.GetString(1522931367))
        };

        SetChildren(new BytePatternNode[0]);
    }

    #endregion

    #region Fields

    private string text;
    private System.Text.StringBuilder builder;

    #endregion

    #region Methods

    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
    }

    public override void ResetState()
    {
        text = null;
        // builder exists only after this call, so ResetState has to run before AdvanceCounter or
        // NotifyOwner.
        builder = new System.Text.StringBuilder();

        base.ResetState();
    }

    protected override void AdvanceCounter(int index)
    {
        builder.Append(System.Text.Encoding.ASCII.GetString(new[] { input[index] }));

        base.AdvanceCounter(index);
    }

    public override void Handle(object input)
    {
        base.Handle(input);
    }

    protected override void NotifyOwner()
    {
        text = builder.ToString();

        base.NotifyOwner();
    }
    #endregion
}
