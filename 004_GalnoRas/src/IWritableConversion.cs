/*
 * Convertible document that can also write named content into a stream.
 */
using System.IO;

internal interface IWritableConversion : IConvertibleDocument, System.IDisposable, IConvertTask
{
	void Write(string name, System.IO.Stream stream);
}
