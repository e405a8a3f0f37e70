/*
 * Wraps an output stream according to sign options and returns the wrapping stream.
 */
using System.IO;
using GalnoRas.Signature.Options;

internal interface IStreamDecorator
{
	Stream Wrap(SignOptions signOptions, Stream streamOut);
}
