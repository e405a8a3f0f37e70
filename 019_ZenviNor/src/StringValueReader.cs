/*
 * Reads a named attribute whose name is stored in the state's header as one length byte followed
 * by that many characters. A missing state, header or attribute, a failed base read or any
 * exception yields false.
 */
using System;

internal sealed class StringValueReader : VertexFormatReader
{
	internal override StyledElement CreateElement()
	{
		return new NamedAttribute();
	}

	internal override bool ReadEntity(IRenderState2 state, StyledElement element)
	{
		if (state == null)
		{
			return false;
		}

		NamedAttribute attribute = element as NamedAttribute;
		if (attribute == null)
		{
			return false;
		}

		if (state.GetHeader() == null)
		{
			return false;
		}

		if (!base.ReadEntity(state, attribute))
		{
			return false;
		}

		try
		{
			// The name is reset first, so a length byte of 0 leaves it empty; a single byte limits
			// names to 255.
			attribute.SetName(string.Empty);

			int length = state.GetHeader().ReadBytes(1)[0];
			if (length > 0)
			{
				attribute.SetName(state.GetHeader().ReadString(length));
			}
		}
		catch (Exception)
		{
			return false;
		}

		return true;
	}
}
