/*
 * Gathers dither-related print elements, writes them back out, and applies them to the current
 * settings of a record buffer. WriteValue stores each incoming element in the field that matches
 * its PrintCommand payload. WriteMarker emits the stored elements in a fixed order followed by the
 * 109 marker byte. Accept reads the stored values and sets them on the buffer's current settings,
 * where a device matrix takes precedence over the text, vector and raster modes, and those modes
 * take precedence over the dither matrix.
 */
using System.Runtime.CompilerServices;

internal sealed class DitherSettings : RecordBase4
{
	private ElementHolder2 ditherOrigin;

	private ElementHolder2 deviceMatrix;

	private ElementHolder2 ditherMatrixDataType;

	private ElementHolder2 ditherMatrixSize;

	private ElementHolder2 ditherMatrixDepth;

	private ElementHolder2 textObjects;

	private ElementHolder2 vectorObjects;

	private ElementHolder2 rasterObjects;

	public override void Accept(IDocumentState a)
	{
		IRecordBuffer buffer = (IRecordBuffer)a;
		// The origin is applied whatever else is present; the pair gives X then Y.
		if (ditherOrigin != null)
		{
			float[] origin = RecordBase4.GetFloatPair(ditherOrigin);
			buffer.GetCurrent().SetDitherOrigin(new Offset2D(origin[0], origin[1]));
		}
		if (deviceMatrix != null)
		{
			int matrix = RecordBase4.GetInt(deviceMatrix);
			// Zero maps to CadEnumValue.Default; any other number is cast directly.
			if (matrix == 0)
			{
				buffer.GetCurrent().SetDeviceMatrix(CadEnumValue.Default);
			}
			else
			{
				buffer.GetCurrent().SetDeviceMatrix((CadEnumValue)matrix);
			}
		}
		else
		{
			// Only the first present of text, vector and raster is applied, and the return skips
			// the dither matrix even when its size is set.
			if (textObjects != null || vectorObjects != null || rasterObjects != null)
			{
				if (textObjects != null)
				{
					int textMode = RecordBase4.GetInt(textObjects);
					buffer.GetCurrent().GetTextSettings().SetMode((IBindingSource)textMode);
				}
				else if (vectorObjects != null)
				{
					int vectorMode = RecordBase4.GetInt(vectorObjects);
					buffer.GetCurrent().GetVectorSettings().SetMode((IBindingSource)vectorMode);
				}
				else
				{
					int rasterMode = RecordBase4.GetInt(rasterObjects);
					buffer.GetCurrent().GetRasterSettings().SetMode((IBindingSource)rasterMode);
				}
				return;
			}
			if (ditherMatrixSize != null)
			{
				int[] size = RecordBase4.GetIntPair(ditherMatrixSize);
				int width = size[0];
				int height = size[1];
				byte[] data = GetData();
				// The data must fill the matrix exactly and the width must be a multiple of 4:
				// width 8 and height 4 need 32 bytes, while width 6 is rejected. A rejected matrix
				// is not set and nothing is reported.
				if (data != null && width % 4 == 0 && data.Length == width * height)
				{
					RawRecord matrixRecord = new RawRecord(width, height, data);
					buffer.GetCurrent().SetDitherMatrix(matrixRecord);
				}
			}
		}
	}

	[SpecialName]
	public override string GetName()
	{
		// Built from the same 109 that WriteMarker writes as its final byte.
		return RecordBase4.ToHexString(109);
	}

	public override void WriteMarker(ExtendedBinaryWriter a)
	{
		// Text, vector and raster come before data type, size and depth here, unlike the field
		// order.
		RecordBase4.WriteObject(ditherOrigin, a);
		RecordBase4.WriteObject(deviceMatrix, a);
		RecordBase4.WriteObject(textObjects, a);
		RecordBase4.WriteObject(vectorObjects, a);
		RecordBase4.WriteObject(rasterObjects, a);
		RecordBase4.WriteObject(ditherMatrixDataType, a);
		RecordBase4.WriteObject(ditherMatrixSize, a);
		RecordBase4.WriteObject(ditherMatrixDepth, a);
		a.WriteByte(109);
	}

	protected internal override void WriteValue(ElementHolder2 a)
	{
		// The checks are independent, so a later element with the same payload replaces the
		// earlier one, and unmatched payloads are ignored.
		if (a.GetPayload() == PrintCommand.DitherOrigin)
		{
			ditherOrigin = a;
		}
		if (a.GetPayload() == PrintCommand.DeviceMatrix)
		{
			deviceMatrix = a;
		}
		if (a.GetPayload() == PrintCommand.TextObjects)
		{
			textObjects = a;
		}
		if (a.GetPayload() == PrintCommand.VectorObjects)
		{
			vectorObjects = a;
		}
		if (a.GetPayload() == PrintCommand.RasterObjects)
		{
			rasterObjects = a;
		}
		if (a.GetPayload() == PrintCommand.DitherMatrixDataType)
		{
			ditherMatrixDataType = a;
		}
		if (a.GetPayload() == PrintCommand.DitherMatrixSize)
		{
			ditherMatrixSize = a;
		}
		if (a.GetPayload() == PrintCommand.DitherMatrixDepth)
		{
			ditherMatrixDepth = a;
		}
	}

	public ElementHolder2 GetDitherOrigin()
	{
		return ditherOrigin;
	}

	public void SetDitherOrigin(ElementHolder2 value)
	{
		ditherOrigin = value;
	}

	public ElementHolder2 GetDeviceMatrix()
	{
		return deviceMatrix;
	}

	public void SetDeviceMatrix(ElementHolder2 value)
	{
		deviceMatrix = value;
	}

	public ElementHolder2 GetDitherMatrixDataType()
	{
		return ditherMatrixDataType;
	}

	public void SetDitherMatrixDataType(ElementHolder2 value)
	{
		ditherMatrixDataType = value;
	}

	public ElementHolder2 GetDitherMatrixSize()
	{
		return ditherMatrixSize;
	}

	public void SetDitherMatrixSize(ElementHolder2 value)
	{
		ditherMatrixSize = value;
	}

	public ElementHolder2 GetDitherMatrixDepth()
	{
		return ditherMatrixDepth;
	}

	public void SetDitherMatrixDepth(ElementHolder2 value)
	{
		ditherMatrixDepth = value;
	}

	public ElementHolder2 GetTextObjects()
	{
		return textObjects;
	}

	public void SetTextObjects(ElementHolder2 value)
	{
		textObjects = value;
	}

	public ElementHolder2 GetVectorObjects()
	{
		return vectorObjects;
	}

	public void SetVectorObjects(ElementHolder2 value)
	{
		vectorObjects = value;
	}

	public ElementHolder2 GetRasterObjects()
	{
		return rasterObjects;
	}

	public void SetRasterObjects(ElementHolder2 value)
	{
		rasterObjects = value;
	}
}
