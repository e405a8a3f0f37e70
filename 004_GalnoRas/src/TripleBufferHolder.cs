/*
 * Wraps three memory streams, for image, popup and annotation data, in binary readers. The readers
 * are created once and returned by the first, second and third buffer getters in that order.
 */
using System.IO;

internal sealed class TripleBufferHolder
{
    private readonly BinaryStreamReader2 imageReader;
    private readonly BinaryStreamReader2 popupReader;
    private readonly BinaryStreamReader2 annotationReader;

    internal TripleBufferHolder(MemoryStream image, MemoryStream popup, MemoryStream annotation)
    {
		this.imageReader = new BinaryStreamReader2(image);
		this.popupReader = new BinaryStreamReader2(popup);
		this.annotationReader = new BinaryStreamReader2(annotation);
	}

    internal BinaryStreamReader2 GetFirstBuffer() => this.imageReader;

    internal BinaryStreamReader2 GetSecondBuffer() => this.popupReader;

    internal BinaryStreamReader2 GetThirdBuffer() => this.annotationReader;
}
