/*
 * Carries the data of one result as event arguments: a label and a ContentKind set at
 * construction, plus a code, an ArchiveEntry payload, a handled flag and two long start and end
 * values filled in later through setters.
 */
using System;

internal class ResultEventArgs: EventArgs
{
	private int code;

	private bool handled;

	private ArchiveEntry payload;

	private ContentKind request;

	private string label;

	private long started;

	private long ended;

	internal ResultEventArgs(string label, ContentKind request)
	{
		this.label = label;
		this.request = request;
	}

	public int GetCode()
	{
		return code;
	}

	public void SetCode(int value)
	{
		code = value;
	}

	public ArchiveEntry GetPayload()
	{
		return payload;
	}

	public void SetPayload(ArchiveEntry value)
	{
		payload = value;
	}

	public bool GetHandled()
	{
		return handled;
	}

	/// <summary>
	/// Ors the argument into the flag, so once true it stays true; passing false never clears it.
	/// </summary>
	public void MarkHandled(bool value)
	{
		handled |= value;
	}

	public ContentKind GetRequest()
	{
		return request;
	}

	public void SetRequest(ContentKind value)
	{
		request = value;
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string value)
	{
		label = value;
	}

	public long GetStarted()
	{
		return started;
	}

	public void SetStarted(long value)
	{
		started = value;
	}

	public long GetEnded()
	{
		return ended;
	}

	public void SetEnded(long value)
	{
		ended = value;
	}
}
