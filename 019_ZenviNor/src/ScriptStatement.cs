/*
 * A statement whose name is a fixed resource string; visiting it executes the document body, and
 * its text is that name plus ';'.
 */
using System.Text;

internal sealed class ScriptStatement : NumericFormatBase
{
	public override string GetName()
	{
		return ResourceStrings2.GetString(-922800761);
	}

	public override int IndexOf(string name)
	{
		// Returns 0 whatever name is passed.
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
		state.GetBody().Execute();
	}

	public override string ToString()
	{
		StringBuilder builder = new StringBuilder(ResourceStrings2.GetString(-922800761));
		builder.Append(';');
		return builder.ToString();
	}
}
