/*
 * Reads a ColorStopPaint from the reader's header stream. It sizes the component array, decodes a
 * brush kind stored in one to four bytes, reads one alpha byte and then one float per component. A
 * null reader throws, while a wrong object type, a missing header or any exception inside the try
 * makes ReadEntity return false.
 */
using System;

internal sealed class ObjectReader4 : ScopedDeclarationTracker
{
		internal override StyledElement CreateEntity()
		{
			return new ColorStopPaint();
		}

		internal override bool ReadEntity(IRenderState2 reader, StyledElement dObj)
		{
			if (reader == null)
			{
				throw new Exception(ResourceStrings2.GetString(-923393497));
			}
			ColorStopPaint paint = dObj as ColorStopPaint;
			if (paint == null)
			{
				return false;
			}
			if (reader.GetHeader() == null)
			{
				return false;
			}
			try
			{
				paint.SetComponents(new float[paint.GetComponentCount()]);
				// Bits 0x80, 0x8000 and 0x800000 each signal that another byte follows, and they
				// are kept in the value: bytes 0x81 and 0x01 give 0x181.
				int num = reader.GetHeader().ReadBytes(1)[0];
				if ((num & 0x80) != 0)
				{
					num |= reader.GetHeader().ReadBytes(1)[0] << 8;
				}
				if ((num & 0x8000) != 0)
				{
					num |= reader.GetHeader().ReadBytes(1)[0] << 16;
				}
				if ((num & 0x800000) != 0)
				{
					num |= reader.GetHeader().ReadBytes(1)[0] << 24;
				}
				try
				{
					paint.SetBrush((DrawableKind)num);
				}
				catch
				{
					// This exception is caught by the outer handler, so the method returns false.
					throw new Exception(ResourceStrings2.GetString(-923393474));
				}
				paint.SetAlpha(reader.GetHeader().ReadBytes(1)[0]);
				for (int i = 0; i < paint.GetComponentCount(); i++)
				{
					paint.GetComponents()[i] = reader.GetHeader().ReadSingle();
				}
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}
}
