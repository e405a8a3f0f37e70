/*
 * Writes text in segments, each backed by a temporary-file writer, while also copying all text
 * into a shared buffer. WriteInt opens a new segment, writes go to the newest one, and WriteLine
 * closes it. Flush passes every segment, together with the buffer, to a combiner that writes into
 * the output stream, and then releases the output.
 */
using System.Collections.Generic;
using System.IO;
internal sealed class SegmentWriter2 : ITextWriter {
	public void WriteString(string text) {
		currentWriter.WriteString(text);
		textBuffer.bhbx(text);
	}
	public void WriteChars(char[] buffer, int index, int count) {
		currentWriter.WriteChars(buffer, index, count);
		textBuffer.bhbx(buffer, index, count);
	}
	/// <summary>
	/// Despite its name, the parameter sets the new segment's capacity. Each call starts a new
	/// temporary-file segment and appends it to the segment list.
	/// </summary>
	public void WriteInt(int capacity) {
		currentWriter = new TempFileStreamWriter(allocator, baseName, capacity);
		writers.Add(currentWriter);
	}
	/// <summary>
	/// Ends the current segment; text writes need a new WriteInt first.
	/// </summary>
	public void WriteLine() {
		currentWriter = null;
	}
	/// <summary>
	/// Segments are combined into the output in creation order, each with its capacity, and each is
	/// disposed once combined.
	/// </summary>
	public void Flush() {
		lhj combiner = new lhj(textBuffer, output);
		for(int i=0;i<writers.Count;i++) {
			TempFileStreamWriter writer = writers[i];
			combiner.bncr(writer.GetCapacity(), writer.GetStream());
			writer.Dispose();
		}
		output = null;
	}
	private readonly TempFileAllocator allocator=null;
	private readonly string baseName=null;
	private Stream output=null;
	private jwi textBuffer=new jwi();
	private TempFileStreamWriter currentWriter=null;
	private List<TempFileStreamWriter> writers=new List<TempFileStreamWriter>(10);
	public SegmentWriter2(TempFileAllocator allocator, string baseName, Stream output) {
		this.allocator = allocator;
		this.baseName = baseName;
		this.output = output;
	}
}
