/*
 * Encodes each element into a private memory buffer through a fresh vib, then flushes all buffered
 * bytes at once.
 */
using System.IO;

internal sealed class Llb : Flb
{
	private readonly MemoryStream buffer = new MemoryStream();

	public Llb(Stream stream) : base(stream)
	{
	}

	public Llb(Stream stream, int size, bool flag) : base(stream, size, flag)
	{
	}

	public override void oib1RId(lib element)
	{
		new vib(this.buffer).vib1RIHj4TVxtGw1hLkqbR7(element);
	}

	public override Stream oib1RIc()
	{
		return this.buffer;
	}

	public override void oib1RIe()
	{
		// ToArray takes every byte written so far, whatever the stream position.
		this.f(48, this.buffer.ToArray());
	}
}
