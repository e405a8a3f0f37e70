/*
 * Groups parsed records into recordings. Each comment record closes any active recording and
 * starts a new one, and later records are queued on the replayer while a recording runs. A flush
 * passes the replayer's result to the collector's formatter. BeginParse must run before ParseBox
 * or CreateResult, because it creates both helpers.
 */
using System;
using System.Diagnostics;

internal sealed class SessionHandler : BoxParser, IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private RecordProcessor recordProcessor;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private RecordReplayer replayer;

	public void Dispose()
	{
		EndParse();
	}

	protected override void BeginParse()
	{
		recordProcessor = new RecordProcessor(GetOptions(), GetContext());
		replayer = new RecordReplayer(GetOptions(), recordProcessor.GetProvider(), IsRecursive(), GetContext());
	}

	protected override CloneableNode CreateResult()
	{
		// Flushes a recording that is still open, so its records reach the formatter before the
		// main group is returned.
		if (recordProcessor.GetRecorder().IsRecording())
			Flush();
		return recordProcessor.GetCollector().GetFormatter().GetMainGroup();
	}

	protected override void EndParse()
	{
		if (replayer != null)
		{
			replayer.Dispose();
			// Clearing the field lets EndParse, and Dispose through it, run more than once without
			// disposing the replayer twice.
			replayer = null;
		}
	}

	protected override void ParseBox()
	{
		if (CurrentRecord.GetOpCode() == RecordOpCode.Comment)
		{
			if (recordProcessor.GetRecorder().IsRecording())
				Flush();
			recordProcessor.GetRecorder().StartRecording(IsCached(), IsRecursive());
		}
		else
		{
			if (recordProcessor.GetRecorder().IsRecording())
				replayer.Add(CurrentRecord.GetOpCode());
		}
	}

	private void Flush()
	{
		recordProcessor.GetCollector().GetFormatter().Refresh(replayer.TakeResult());
		// Clears the replayer so the next recording begins empty.
		replayer.Clear();
	}
}
