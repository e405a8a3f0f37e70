/*
 * Registers two listeners, each tagged with a resource string, on the job's handle, then sets the
 * handle's output to a command built from the stored value; nothing goes to the stream, and
 * TryRead always reports false.
 */
using System.IO;

internal sealed class CadAppRecord : CodecBase3
{
	private int commandValue;

	internal CadAppRecord(RenderJob job, int value)
		: base(job)
	{
		commandValue = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool TryRead()
	{
		return false;
	}

	public override void Serialize(BufferedStream stream)
	{
		BandTag bandTag = new BandTag();
		bandTag.IndexOf(ResourceStrings2.GetString(-922793006));
		GetHandle().RegisterListener(bandTag);
		CounterValue counter = new CounterValue();
		counter.IndexOf(ResourceStrings2.GetString(-922789600));
		GetHandle().RegisterListener(counter);
		GetHandle().SetOutput(new CharacterCommand(GetHandle(), commandValue));
	}
}
