/*
 * Reads and writes a label control's binary property block, keeping its values in the shared
 * property store `base.d` under numeric ids. The reader takes a 32-bit mask of present properties
 * and hands it to `GUY`, whose calls pair each mask bit with a byte size and property id. The
 * writer builds the same kind of mask from what `ZUY` reports for each id and passes it to `T`
 * with the block's start position. Both then handle optional blocks for bits 1024 and 4096, and
 * finally the trailing `dU7` block.
 */
using System;
using System.Diagnostics;
using System.IO;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Ole;
using ZenbeMex.Fonts;

namespace TALU;

internal sealed class Forms2LabelControl : Forms2OleControl
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly VU7 defaultSize = VU7.b(72.0, 18.0);

	/// <summary>
	/// A new label starts with `defaultSize` applied through `W`.
	/// </summary>
	internal Forms2LabelControl(string name) : base(name, new bU7())
	{
		W(defaultSize);
	}

	internal override void s48xxcv7xygns7bjt63vs4ru8axg4xwviFO(BinaryReader reader)
	{
		reader.ReadInt16();
		reader.ReadUInt16();
		// Each set bit in this mask marks a property present in the stream.
		uint propMask = reader.ReadUInt32();
		GUY dataReader = new GUY(reader, base.d);
		dataReader.d = propMask;
		dataReader.n(1u, 4, 31000);
		dataReader.n(2u, 4, 31005);
		dataReader.n(4u, 4, 31010);
		// Bit 8 yields the caption length here, but the caption bytes are read only later by `O`.
		uint captionLength = dataReader.b(8u, 4);
		dataReader.n(16u, 4, 31040);
		dataReader.n(64u, 1, 31045);
		dataReader.n(128u, 4, 31050);
		dataReader.n(256u, 2, 31020);
		dataReader.n(512u, 2, 31055);
		dataReader.n(1024u, 2, 31060);
		dataReader.n(2048u, 2, 31065);
		dataReader.n(4096u, 2, 31070);
		dataReader.O(propMask & 8u, captionLength, 31015);
		dataReader.B(propMask & 32u, 8, 31025);
		dataReader.g(4);
		// Bits 1024 and 4096 mark extra data stored after the main block.
		if ((propMask & 1024u) != 0)
		{
			dataReader.e(31060);
		}
		if ((propMask & 4096u) != 0)
		{
			dataReader.e(31070);
		}
		dU7.d(reader, base.d);
	}

	internal override uint s48xxcv7xygns7bjt63vs4ru8axg4xwviFu(BinaryWriter writer)
	{
		// `start` is passed to `T` and used to compute the returned length.
		int start = (int)writer.BaseStream.Position;
		writer.Write((short)512);
		// These two seeks skip six bytes without writing them.
		writer.Seek(2, SeekOrigin.Current);
		writer.Seek(4, SeekOrigin.Current);
		ZUY dataWriter = new ZUY(writer, base.d);
		// A bit is set only when the matching `m` or `O` call returns true.
		uint propMask = 0u;
		if (dataWriter.m(31000, 4)) propMask |= 1u;
		if (dataWriter.m(31005, 4)) propMask |= 2u;
		if (dataWriter.m(31010, 4)) propMask |= 4u;
		byte[] caption = dataWriter.e(Caption);
		if (dataWriter.m(31040, 4)) propMask |= 16u;
		if (dataWriter.m(31045, 1)) propMask |= 64u;
		if (dataWriter.m(31050, 4)) propMask |= 128u;
		if (dataWriter.m(31020, 2)) propMask |= 256u;
		if (dataWriter.m(31055, 2)) propMask |= 512u;
		if (dataWriter.m(31060, 2)) propMask |= 1024u;
		if (dataWriter.m(31065, 2)) propMask |= 2048u;
		if (dataWriter.m(31070, 2)) propMask |= 4096u;
		dataWriter.n(4);
		if (dataWriter.O(caption, 4)) propMask |= 8u;
		if (dataWriter.m(31025, 8)) propMask |= 32u;
		dataWriter.n(4);
		dataWriter.T(start, propMask);
		if ((propMask & 1024u) != 0u)
		{
			dataWriter.N(z());
		}
		if ((propMask & 4096u) != 0u)
		{
			dataWriter.N(w());
		}
		dU7.v(writer, base.d);
		// The count covers every byte written from `start`, including the `dU7` block.
		return (uint)(writer.BaseStream.Position - start);
	}

	public override Forms2OleControlType Type
	{
		get
		{
			return Forms2OleControlType.Label;
		}
	}

	internal override zUY nypflhg7vgpvujfr2ufkjue4rldrbrw3iFQ()
	{
		return zUY.Label;
	}

	protected override string ClsidVirtual
	{
		get
		{
			return YFP.O(-746055149);
		}
	}

	/// <summary>
	/// These font and alignment accessors cast values read from `base.d` under fixed ids.
	/// </summary>
	internal string GetFontName()
	{
		return (string)base.d.B(31600);
	}

	internal void SetFontName(string value)
	{
		base.d.m(31600, value);
	}

	internal uint GetFontHeight()
	{
		return (uint)base.d.B(31610);
	}

	internal void SetFontHeight(uint value)
	{
		base.d.m(31610, (object)value);
	}

	internal EUY GetFontEffects()
	{
		return (EUY)base.d.B(31605);
	}

	internal void SetFontEffects(EUY value)
	{
		base.d.m(31605, (object)value);
	}

	internal UU7 GetParagraphAlign()
	{
		return (UU7)base.d.B(31625);
	}

	internal void SetParagraphAlign(UU7 value)
	{
		base.d.m(31625, (object)value);
	}
}
