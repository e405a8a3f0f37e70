/*
 * Collects the text of one document field while the field is visited and returns it as a string
 * when the field ends. Create picks this plain collector or MarkdownFieldLink by field type. The
 * visitor then feeds runs to OnRun, signals the switch to the field result with OnFieldSeparator,
 * and finishes with OnFieldEnd or FlushText. lineWriter is built around the same lineBuffer whose
 * StringBuilder GetBuilder returns.
 */
using System.Text;
using ZenbeMex;
using ZenbeMex.Fields;

internal class FieldLinkBase
{
	/// <summary>
	/// Stays false until OnFieldSeparator; once true, runs and non-whitespace characters are also
	/// reported to lineWriter, and nothing in this class resets it.
	/// </summary>
	private bool isResultStarted;

	private FieldStart fieldStart;

	private readonly LineWriter lineWriter;

	private readonly LineBuffer lineBuffer = new LineBuffer();

	internal FieldLinkBase(FieldStart fieldStart, ExportContext2 context)
	{
		ArgumentGuard.Require(fieldStart, StringTable2.Lookup(-2076994639));
		SetFieldStart(fieldStart);
		lineWriter = new LineWriter(lineBuffer, null, context);
	}

	internal static FieldLinkBase Create(FieldStart fieldStart, ImageWriter imageWriter, ExportContext2 context)
	{
		// Ref and Hyperlink always get MarkdownFieldLink. PageRef gets it too, unless
		// context.dkuu() holds a field whose start is itself Ref, Hyperlink or PageRef; then it
		// gets the plain collector, as does every other type.
		switch (fieldStart.FieldType)
		{
		case FieldType.FieldPageRef:
			if (context.dkuu() != null && IsLinkField(context.dkuu().GetFieldStart()))
			{
				return new FieldLinkBase(fieldStart, context);
			}
			return new MarkdownFieldLink(fieldStart, imageWriter, context);
		case FieldType.FieldRef:
		case FieldType.FieldHyperlink:
			return new MarkdownFieldLink(fieldStart, imageWriter, context);
		default:
			return new FieldLinkBase(fieldStart, context);
		}
	}

	internal virtual void OnFieldSeparator(FieldSeparator separator)
	{
		SetResultStarted(true);
		lineBuffer.aczs();
	}

	internal string OnFieldEnd(FieldEnd fieldEnd)
	{
		// FlushText calls this with null, and UpdatePosition then passes null to lineWriter.
		UpdatePosition(fieldEnd);
		return RenderLink();
	}

	internal void OnRun(Run run)
	{
		// The text is appended whether or not the separator has been seen; only the lineWriter
		// notification depends on the flag.
		string text = MathVisitorBase.digb(run);
		if (IsResultStarted())
		{
			lineWriter.dohd(run);
		}
		AppendText(text);
	}

	private static bool IsLinkField(FieldStart start)
	{
		if (start.FieldType != FieldType.FieldRef && start.FieldType != FieldType.FieldHyperlink)
		{
			return start.FieldType == FieldType.FieldPageRef;
		}
		return true;
	}

	private void AppendText(string text)
	{
		if (text == null)
		{
			return;
		}
		string value = text;
		// Every character goes through DecodePrivateUseChar. After the separator, each
		// non-whitespace character also calls lineWriter.dohd(), so the text "a b" triggers two
		// calls.
		for (int i = 0; i < value.Length; i++)
		{
			char c = value[i];
			if (IsResultStarted() && !char.IsWhiteSpace(c))
			{
				lineWriter.dohd();
			}
			GetBuilder().Append(FontUtilities.DecodePrivateUseChar(c));
		}
	}

	internal string FlushText()
	{
		// Returns the text rendered so far, then empties the shared builder so that later text
		// starts fresh; the result-started flag is left as it was.
		string result = OnFieldEnd(null);
		GetBuilder().Length = 0;
		return result;
	}

	internal void AppendString(string text)
	{
		GetBuilder().Append(text);
	}

	private void UpdatePosition(FieldChar fieldChar)
	{
		// A null fieldChar skips the fgyy lookup; otherwise fgyy gets Run and Footnote and its
		// result is cast.
		IParagraphSource at = ((fieldChar == null) ? null : ((IParagraphSource)(object)fieldChar.fgyy(new NodeType[] { NodeType.Run, NodeType.Footnote })));
		lineWriter.dohd(at);
	}

	protected StringBuilder GetBuilder()
	{
		return lineBuffer.aczq();
	}

	protected virtual string RenderLink()
	{
		// Subclasses override this to shape the output; the base returns the accumulated text
		// unchanged.
		return GetBuilder().ToString();
	}

	protected bool IsResultStarted()
	{
		return isResultStarted;
	}

	private void SetResultStarted(bool value)
	{
		isResultStarted = value;
	}

	private FieldStart GetFieldStart()
	{
		return fieldStart;
	}

	private void SetFieldStart(FieldStart value)
	{
		fieldStart = value;
	}
}
