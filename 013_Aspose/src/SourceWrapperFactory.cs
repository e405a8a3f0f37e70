/*
 * Replaces the record with a WrappedDataSource built around it and returns true; the stream is not
 * read.
 */
using System.IO;
internal sealed class SourceWrapperFactory : ArrayReaderBase {
public SourceWrapperFactory() {
}
internal override bool WrapSource(ref BoxRecord record,Stream stream) {
WrappedDataSource wrapped=new WrappedDataSource(record);
record=wrapped;
return true;
}
}
