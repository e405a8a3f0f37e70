/*
 * Exposes only the selected entries of the wrapped table, and packs the bytes of the selected
 * sections for encoding. EncodeSections reads each selected section from a record reader over the
 * table's data and appends it to a StreamWriter2 over a MemoryStream. It then hands the writer and
 * stream to d, which fills all three outputs. SetSelection must be called first, since every
 * member reads the selection.
 */
using System.IO;

internal sealed class CompressedSectionWriter : TableSubsetBase {
	private FileSource2 selection;

	internal CompressedSectionWriter(TableSubsetBase source) : base(source.kkx(), 0, 0, 0){
	}

	internal void SetSelection(FileSource2 value){
		selection = value;
	}

	public override bool ContainsIndex(int index){
		return selection.d().obt(index) && kkx().d().htc().ContainsIndex(index);
	}

	/// <summary>
	/// Unselected indexes return null without asking the wrapped table.
	/// </summary>
	public override FallbackSample GetEntry(int index, LookupOptions options){
		if(selection.d().obt(index))
			return kkx().d().htc().GetEntry(index, options);
		return null;
	}

	internal override void EncodeSections(out byte[] data, out uint rawLength, out uint encodedLength){
		int
			index;
		MemoryStream stream;
		byte[] buffer;
		int
			length;
		RecordWriter6
			source;
		source = new RecordWriter6(kkx().kYiFd());
		try{
			rawLength = 0;
			foreach(int section in selection.d()){
				uint start =
					this.d().htb().I7iFd().d(section);
				uint end =
					this.d().htb().I7iFd().d(section + 1);
				rawLength =
					rawLength + (uint)System.Math.Abs((long)(end - start));
			}

			stream = new MemoryStream();
			{
				try{
					using
					var
						writer = new StreamWriter2(stream, true);
					{
						// Starts at 256 bytes and is reused, growing only for a larger section.
						buffer = new byte[256];
						for(index = 0;index < this.d().htb().I7iFd().d();index++){
							if(selection.d().obt(index)){
								uint sectionStart = this.d().htb().I7iFd().d(index);
								uint sectionEnd =
									this.d().htb().I7iFd().d(index + 1);
								// Seeks to htc().v() plus the section's start boundary; the next
								// boundary marks its end.
								source.d((long)(this.d().htc().v() + sectionStart));
								length = (int)System.Math.Abs((long)(sectionEnd - sectionStart));
								((FontProvider)selection).GYiFd().htb().I7iFd()
									.d(index);
								if(buffer.Length < length)
									buffer = new byte[length];
								source.d(length, buffer, 0);
								writer.d(buffer, length);
							}
						}

						this.d(writer, stream, out data, out rawLength, out encodedLength);
					}
				} finally{
					stream?.Dispose();
				}
			}
		} finally{
			((System.IDisposable)source).Dispose();
		}
	}
}
