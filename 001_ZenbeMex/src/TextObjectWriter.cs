/// <summary>
/// Writes an object to a text writer by running a WriteObjectOperation through the inherited bhuu
/// call, and unwraps I/O failures from the wrapper exception.
/// </summary>
internal sealed class TextObjectWriter : Base64TextWriter {
	public TextObjectWriter(System.IO.TextWriter writer) : base(writer) {
	}
	/// <summary>
	/// This overload passes null for the text, the character array and the random source.
	/// </summary>
	public void WriteObject(object value) {WriteObject(value, (string)null, (char[])null, (RandomSource)null);}
	public void WriteObject(object value, string text, char[] chars, RandomSource random) {
		try {bhuu((IContextProvider2)new WriteObjectOperation(value, text, chars, random));} catch (WrappedException2 wrapped){
			// If the wrapper carries an IOException, that inner exception is rethrown so callers
			// see the I/O error directly. Any other wrapped exception propagates as is.
			System.IO.IOException ioException=(object)wrapped.InnerException as System.IO.IOException;
			if (ioException != null) { throw ioException;}
			throw;
		}
	}
}
