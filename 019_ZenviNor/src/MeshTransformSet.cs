/*
 * Parses three Header2 values from bytes 60 to 95 of a buffer and writes them back in the same
 * order.
 */
using System;
using ZenviNor;

internal sealed class MeshTransformSet
{
	private Header2 positionMatrix;

	private Header2 normalMatrix;

	private Header2 texCoordMatrix;

	public MeshTransformSet(byte[] buffer)
	{
		// Array.Copy throws unless buffer holds at least 96 bytes; position uses bytes 60–71,
		// normal 72–83, tex coord 84–95.
		byte[] array = new byte[36];
		Array.Copy(buffer, 60, array, 0, 36);
		byte[] array2 = new byte[12];
		Array.Copy(array, 0, array2, 0, 12);
		positionMatrix = new Header2(array2);
		Array.Copy(array, 12, array2, 0, 12);
		normalMatrix = new Header2(array2);
		Array.Copy(array, 24, array2, 0, 12);
		texCoordMatrix = new Header2(array2);
	}

	public Header2 GetPositionMatrix()
	{
		return positionMatrix;
	}

	public Header2 GetNormalMatrix()
	{
		return normalMatrix;
	}

	public Header2 GetTexCoordMatrix()
	{
		return texCoordMatrix;
	}

	internal void WriteTo(StreamContainer stream)
	{
		positionMatrix.Save(stream);
		normalMatrix.Save(stream);
		texCoordMatrix.Save(stream);
	}
}
