/*
 * Parses shape geometry from the reader's current element into transform objects. Each static
 * entry point checks the element's local name and returns null on a mismatch. Otherwise it reads
 * flip and rotation attributes first, then loops over child elements, using ReadFrame for
 * ScaledElement and ReadTransform for ShapeTransform2. Child values are read with a 0.0 default
 * through ReadDoubleOr, and unrecognised children go to ReaderBase.agve.
 */
using ZenbeMex.Drawing;

internal sealed class ShapeTransformReader2 : ReaderBase
{
	private readonly ReaderBase2 reader;

	/// <summary>
	/// Passed to every ReadDoubleOr call.
	/// </summary>
	private readonly ParseState3 parseState;

	private ShapeTransformReader2(ReaderBase2 reader, ParseState3 parseState)
	{
		this.reader = reader;
		this.parseState = parseState;
	}

	internal static ScaledElement ParseShapeFrame(ReaderBase2 reader, ParseState3 parseState)
	{
		if (reader.GetLocalName() != StringTable2.Lookup(-2076322068))
		{
			return null;
		}
		ShapeTransformReader2 transformReader = new ShapeTransformReader2(reader, parseState);
		ScaledElement frame = new ScaledElement();
		transformReader.ReadFrame(frame);
		return frame;
	}

	/// <summary>
	/// Accepts one more element name than ParseShapeFrame does.
	/// </summary>
	internal static ShapeTransform2 ParseTransformedShape(ReaderBase2 reader, ParseState3 parseState)
	{
		if (reader.GetLocalName() != StringTable2.Lookup(-2076322068) && reader.GetLocalName() != StringTable2.Lookup(-2076316901))
		{
			return null;
		}
		ShapeTransformReader2 transformReader = new ShapeTransformReader2(reader, parseState);
		ShapeTransform2 transform = new ShapeTransform2();
		transformReader.ReadTransform(transform);
		return transform;
	}

	private void ReadFrame(ScaledElement frame)
	{
		this.ReadFlipAndRotation(frame);
		while (this.reader.bcub(StringTable2.Lookup(-2076322068)))
		{
			string attribute = this.reader.GetLocalName();
			// The nesting maps four names. The first goes to ReadSize, the second to ReadPosition,
			// and the fourth to the offset pair. The third falls through to the source size lines
			// after the chain, and anything else goes to agve.
			if (!(attribute == StringTable2.Lookup(-2076325249)))
			{
				if (!(attribute == StringTable2.Lookup(-2076767933)))
				{
					if (!(attribute == StringTable2.Lookup(-2076316105)))
					{
						if (!(attribute == StringTable2.Lookup(-2076316125)))
						{
							ReaderBase.agve(this.reader);
							continue;
						}
						frame.SetOffsetX(this.reader.ReadDoubleOr(StringTable2.Lookup(-2076896511), 0.0, this.parseState));
						frame.SetOffsetY(this.reader.ReadDoubleOr(StringTable2.Lookup(-2076887426), 0.0, this.parseState));
						continue;
					}
				}
				else
				{
					this.ReadPosition(frame);
					continue;
				}
			}
			else
			{
				this.ReadSize(frame);
				continue;
			}
			// Reached only for the third name; these values come from attributes of the current
			// element rather than through ReadDoubleOr.
			frame.SetSourceWidth(this.reader.GetAttributeDouble(StringTable2.Lookup(-2076717929), 0.0));
			frame.SetSourceHeight(this.reader.GetAttributeDouble(StringTable2.Lookup(-2076717938), 0.0));
		}
	}

	private void ReadTransform(ShapeTransform2 transform)
	{
		// The starting name is captured before reading, so the loop is driven by whichever of the
		// two accepted names the reader was on.
		string b = this.reader.GetLocalName();
		this.ReadFlipAndRotation(transform);
		while (this.reader.bcub(b))
		{
			string attribute = this.reader.GetLocalName();
			if (!(attribute == StringTable2.Lookup(-2076325249)))
			{
				if (!(attribute == StringTable2.Lookup(-2076767933)))
				{
					ReaderBase.agve(this.reader);
					continue;
				}
				this.ReadPosition(transform);
				continue;
			}
			else
			{
				this.ReadSize(transform);
				continue;
			}
		}
	}

	/// <summary>
	/// With both flags set the third call overrides the first two, leaving Both. A missing rotation
	/// attribute reads as 0.0 before Angle.etel converts it.
	/// </summary>
	private void ReadFlipAndRotation(ShapeTransform2 transform)
	{
		bool flag = this.reader.GetAttributeBool(StringTable2.Lookup(-2076316065), false);
		bool flag2 = this.reader.GetAttributeBool(StringTable2.Lookup(-2076316085), false);
		if (flag)
		{
			transform.SetFlipOrientation(FlipOrientation.Horizontal);
		}
		if (flag2)
		{
			transform.SetFlipOrientation(FlipOrientation.Vertical);
		}
		if (flag && flag2)
		{
			transform.SetFlipOrientation(FlipOrientation.Both);
		}
		transform.SetRotation(Angle.etel(this.reader.GetAttributeDouble(StringTable2.Lookup(-2076312389), 0.0)));
	}

	private void ReadPosition(ShapeTransform2 transform)
	{
		transform.SetLeft(this.reader.ReadDoubleOr(StringTable2.Lookup(-2076896511), 0.0, this.parseState));
		transform.SetTop(this.reader.ReadDoubleOr(StringTable2.Lookup(-2076887426), 0.0, this.parseState));
	}

	private void ReadSize(ShapeTransform2 transform)
	{
		transform.SetWidth(this.reader.ReadDoubleOr(StringTable2.Lookup(-2076717929), 0.0, this.parseState));
		transform.SetHeight(this.reader.ReadDoubleOr(StringTable2.Lookup(-2076717938), 0.0, this.parseState));
	}
}
