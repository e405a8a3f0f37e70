/*
 * Chooses an output reader by the record's runtime type and installs it on the handle from
 * GetHandle. Four record kinds get their own reader, and any other record falls back to
 * TextStreamLoader. Serialize never writes to the stream it receives, and TryRead always reports
 * false.
 */
using System.IO;
internal sealed class StreamElementWriter : CodecBase3
{
	private IBinaryRecord record;
	internal StreamElementWriter(RenderJob job, IBinaryRecord record) : base(job)
	{
		this.record = record;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool TryRead()
	{
		return false;
	}

	public override void Serialize(System.IO.BufferedStream stream)
	{
		if (record is CodePairSettings)
		{
			this.GetHandle().SetOutput(new TerminatedTokenReader(this.GetHandle(), record as CodePairSettings));
			return;
		}
		if (record is StepStringValue)
		{
			this.GetHandle().SetOutput(new DelimitedReader(this.GetHandle(), record as StepStringValue));
			return;
		}
		if (record is TiffPrefixTag)
		{
			this.GetHandle().SetOutput(new SemicolonCommand(this.GetHandle(), record as TiffPrefixTag));
			return;
		}
		if (record is TitleOption)
		{
			this.GetHandle().SetOutput(new DelimitedTextCommand(this.GetHandle(), record as TitleOption));
			return;
		}
		this.GetHandle().SetOutput(new TextStreamLoader(this.GetHandle(), record));
	}
}
