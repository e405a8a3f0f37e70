namespace ZenviNor.FileFormats.Collada.ConvertHelpers
{
	using ZenviNor.FileFormats.Collada.FileParser.Elements;

	/// <summary>
	/// Resets a flag on the reader's current context.
	/// </summary>
	internal sealed class StrokeStateApplier : NamedReference
    {
        internal override void Accept(DocumentReader3 reader)
        {
            // Nothing is changed when no reader is given; the call on the current context needs a
            // non-null reader.
            if (reader == null)
                return;

            (reader).GetCurrentContext().cqqs(false);
        }
    }
}
