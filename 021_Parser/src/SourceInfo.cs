/*
 * Owns a stream with a name, which becomes empty when null is given, and a file type. OpenStream
 * rewinds the stream and returns a non-closing wrapper, so consumers can dispose what they receive
 * while the stream stays open until Dispose closes it.
 */
using System;
internal sealed class SourceInfo : System.IDisposable {
	private System.IO.Stream stream;
	private GalnoRas.Parser.Options.FileType format;
	private string name;
	#region Constructors
	public SourceInfo(System.IO.Stream stream, string name, GalnoRas.Parser.Options.FileType format) {
		if(stream == null) {
			throw new System.ArgumentNullException(ResourceStrings.azv(844097952));
		} 
		this.stream = stream;
		SetName(name == null ? string.Empty : name);
		SetFormat(format);
	}
	#endregion
	public GalnoRas.Parser.Options.FileType Format() {
		return format;
	}
	private void SetFormat(GalnoRas.Parser.Options.FileType value) {
		format = value;
	}
	public string Name() {
		return name;
	}
	private void SetName(string value) {
		name = value;
	}
	public System.IO.Stream OpenStream() {
		// All wrappers share this position, so opening a new one resets any reader that still uses
		// an earlier one.
		stream.Position = 0;
		return new NonClosingStream(stream,true);
	}
	public long Length() {
		return stream.Length;
	}
	#region Destructors
	public void Dispose() {
		Dispose(true);System.GC.SuppressFinalize(this);
	}
	private void Dispose(bool disposing) {if(disposing && stream != null) {
		
		stream.Dispose();
		stream = null;
	}
	}
	#endregion
}
