/*
 * Wraps steps of the inherited handler. ReadBody clears the buffer first, and Process runs the
 * base work between StartNewBuffer and CommitBuffer. ReadTail seeks to the owner handle first, and
 * WriteFields resets the handle base first. Text maps to ReadString and WriteString.
 */
using ZenviNor.FileFormats.Wmf.Core;
using ZenviNor.System.Collections;
using ZenviNor.System.Drawing;
using ZenviNor.FileFormats.Svg.Paths;
using ZenviNor.FileFormats.Cgm.Generators.ImageGenerator;


internal sealed class ClipRenderer : TraceEntityHandler
{

	public override void ReadBody()
	{
		ClearBuffer();
		base.ReadBody();
	}

	public override void Process(BitWriter5 a)
	{
		StartNewBuffer();
		base.Process(a);
		CommitBuffer();
	}

	internal override string ReadText()
	{
		return ReadString();
	}

	internal override void WriteText(string a)
	{
		WriteString(a);
	}

	protected override void ReadTail()
	{
		SeekToOwnerHandle();
		base.ReadTail();
	}

	protected override void WriteFields(BitWriter5 a)
	{
		ResetHandleBase();
		base.WriteFields(a);
	}
}
