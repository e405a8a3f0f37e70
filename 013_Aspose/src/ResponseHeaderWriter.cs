/*
 * Writes the shared base header fields, then the response header's length as an unsigned 32-bit
 * value, and always reports success.
 */
using System.IO;

	/// <summary>
	/// The cast throws when the header is not a ResponseHeader, after the base fields are already
	/// written.
	/// </summary>
	internal sealed class ResponseHeaderWriter : MetaWriterBase{public ResponseHeaderWriter():base()            {            }internal override bool WriteHeader(FileHeader3 header,BinaryWriter writer){MetaWriterBase.WriteBaseHeader(header,writer);ResponseHeader responseHeader=(ResponseHeader)header;writer.Write((uint)responseHeader.GetLength());return true;}}
