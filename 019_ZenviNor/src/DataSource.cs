/*
 * Holds a single input, either text or a stream, picked from up to four candidates by fixed
 * priority. The constructor takes the first of these that is present: non-empty primary text,
 * primary stream, non-empty secondary text, then secondary stream. It records which one it took in
 * kind, and leaves everything at its default if none is given. HasData then checks that the stored
 * field agrees with kind.
 */
using System.IO;

internal sealed class DataSource
{
	private GuardLevel kind;

	private Stream stream;

	private string text;

	private bool flag;

	public DataSource(string primaryText, Stream primaryStream, string secondaryText = null, Stream secondaryStream = null)
	{
		if (primaryText != string.Empty && primaryText != null)
		{
			text = primaryText;
			kind = GuardLevel.PrimaryText;
		}
		else if (primaryStream != null)
		{
			stream = primaryStream;
			kind = GuardLevel.PrimaryStream;
		}
		else if (secondaryText != string.Empty && secondaryText != null)
		{
			text = secondaryText;
			kind = GuardLevel.SecondaryText;
		}
		else if (secondaryStream != null)
		{
			stream = secondaryStream;
			kind = GuardLevel.SecondaryStream;
		}
	}

	public bool HasData()
	{
		// Text counts only under a text kind, and a stream only under a stream kind, so a setter
		// that changes a field without kind can make HasData false.
		if (text != string.Empty && text != null && (kind == GuardLevel.PrimaryText || kind == GuardLevel.SecondaryText))
		{
			return true;
		}
		if (stream != null)
		{
			return kind == GuardLevel.PrimaryStream || kind == GuardLevel.SecondaryStream;
		}
		return false;
	}

	internal GuardLevel GetKind()
	{
		return kind;
	}

	internal void SetKind(GuardLevel value)
	{
		kind = value;
	}

	internal Stream GetStream()
	{
		return stream;
	}

	internal void SetStream(Stream value)
	{
		stream = value;
	}

	internal string GetText()
	{
		return text;
	}

	internal void SetText(string value)
	{
		text = value;
	}

	internal bool GetFlag()
	{
		return flag;
	}

	internal void SetFlag(bool value)
	{
		flag = value;
	}
}
