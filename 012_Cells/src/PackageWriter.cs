/*
 * Builds a Zip32 package on a stream from a template archive. WriteAll writes the index entry
 * first, then copies entries matching certain name patterns unchanged. It parses and rewrites
 * other entries for which qtn() is false. WriteSection sets the shared Root, which WriteChunk
 * appends to.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
internal sealed class PackageWriter : IStreamTarget, IDisposable {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal PointReader Output;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private eow options;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ImageContext Root;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal epr Metadata;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private jty archive;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private HeaderOptions headerOptions;
	/// <summary>
	/// Options that are not already an eow are wrapped in a new one.
	/// </summary>
	public PackageWriter(HeaderOptions a, eni b) {
		this.headerOptions = a;
		if (!(b is eow)) {
			this.options = new eow(b);
			return;
		}
		this.options = (eow)b;
	}
	public void WriteFromStream(Stream a) {
		this.WriteToStream(a);
	}
	public void Close() {
		this.Dispose();
	}
	public void Dispose() {
	}
	/// <summary>
	/// Root must already be set by WriteSection.
	/// </summary>
	internal void WriteChunk(string a, int b) {
		ebd instruction = InstructionFactory.boet(StringTable.buhs(-1669448212), b, a);
		ImageContext.qlu(this.Root, StringTable.buhs(-1669448434), StringTable.buhs(-1669448434), instruction, -1);
		ImageContext.qlz(this.Root);
	}
	/// <summary>
	/// String cells of the first sheet are numbered from 1 in row order, so the third string cell
	/// becomes chunk 3.
	/// </summary>
	internal void WriteStringEntries(HeaderOptions a) {
		int num = 0;
		ISheetData sheet = a.boxt()[0];
		sheet.aqml();
		foreach (RowData row in sheet.aqml().acke()) {
			foreach (Cell cell in row) {
				if (cell.akxr() == CellValueType.IsString) {
					num++;
					this.WriteChunk((string)cell.alad(), num);
				}
			}
		}
	}
	internal void WriteSection(HeaderOptions a, ImageContext b, jty e, string g, bool r) {
		this.Root = b;
		// When the name matches but r is false, the method returns before writing anything for
		// this entry.
		if (g.Contains(StringTable.buhs(-1669448407))) {
			if (!r) {
				return;
			}
			BodyRewriter.RewriteHeader(this.Root);
			ISheetData sheet = a.boxt()[0];
			CellGrid grid = sheet.aqml();
			// Range fields are rewritten only when aclo() is at least 22 or aclq() at least 7.
			if (grid.aclo() >= 22 || grid.aclq() >= 7) {
				BodyRewriter.RewriteRangeFields(this.Root, sheet, grid);
			}
		}
		if (g.Contains(StringTable.buhs(-1669448379))) {
			this.WriteStringEntries(a);
		}
		if (g.Contains(StringTable.buhs(-1669448351))) {
			gsk.bfzr(a, this.options);
			gsk.bfzr(a, b);
		}
		int num;
		byte[] array;
		byte[] array2;
		using (MemoryStream memoryStream = new MemoryStream()) {
			ValueWriter writer = ValueWriter.aupd(memoryStream);
			foreach (ImageContext child in b.qlq) {
				ImageContext.qlu(child, writer);
			}
			writer.aupj();
			byte[] buffer = memoryStream.ToArray();
			frb compressor = new frb();
			array = new byte[compressor.azmg(buffer.Length)];
			num = compressor.azmg(buffer, 0, buffer.Length, array);
			// The length must fit in three bytes, because only three are stored.
			if (num < 0 || num > 16777215) {
				throw new DataTypeException(LoadErrorKind.IO, StringTable.buhs(-1669448338));
			}
			byte[] bytes = BitConverter.GetBytes(num);
			byte[] array3 = new byte[4];
			// Copies the low three bytes of the length into bytes 1-3 and leaves byte 0 zero. On a
			// little-endian machine, length 300 gives the header 00 2C 01 00.
			Array.Copy(bytes, 0, array3, 1, 3);
			array2 = new byte[4 + num];
			Array.Copy(array3, 0, array2, 0, 4);
			Array.Copy(array, 0, array2, 4, num);
		}
		aab entry = e.bzlo(g);
		entry.qsx(fnr.FileAttributes);
		entry.qsx(true);
		entry.qsx(aqj.Deflate);
		e.Write(array2, 0, array2.Length);
		e.Flush();
	}
	/// <summary>
	/// Reads the whole input, parses it into a new root ImageContext and passes that root to
	/// WriteSection under name b.
	/// </summary>
	internal void WriteEntry(HeaderOptions a, string b, Stream e, jty g, bool r) {
		ezd reader = new ezd();
		byte[] data = reader.avye(e);
		ImageContext context = new ImageContext(null);
		OperandFactory.bcnt(data, context);
		this.WriteSection(a, context, g, b, r);
	}
	private byte[] ReadAllBytes(Stream a) {
		// Seekable streams are rewound and read in one pass; others are copied in 8192-byte blocks
		// until Read returns 0.
		if (a.CanSeek) {
			a.Seek(0L, SeekOrigin.Begin);
			byte[] array = new byte[(int)a.Length];
			StreamHelpers.ReadInto(a, array);
			return array;
		}
		byte[] result;
		using (MemoryStream memoryStream = new MemoryStream()) {
			byte[] array2 = new byte[8192];
			for (int i; (i = a.Read(array2, 0, array2.Length)) > 0; memoryStream.Write(array2, 0, i)) {}
			result = memoryStream.ToArray();
		}
		return result;
	}
	private void CopyEntry(jty a, string b, Stream e) {
		aab entry = a.bzlo(b);
		byte[] array = this.ReadAllBytes(e);
		entry.qsx(fnr.FileAttributes);
		entry.qsx(true);
		entry.qsx(aqj.Deflate);
		a.Write(array, 0, array.Length);
		a.Flush();
	}
	/// <summary>
	/// Only this call passes r as true, so only the index entry can get header and range rewriting.
	/// </summary>
	internal void WriteIndex(ddy a, jty b) {
		aab entry = a.akod(StringTable.buhs(-1669451106));
		Stream stream = a.aknu(entry);
		try {
			this.WriteEntry(this.headerOptions, entry.qtf(), stream, b, true);
		} finally {
			stream.Close();
		}
	}
	internal void WriteAll(jty a) {
		Stream stream = FeatureFlags.axrd(StringTable.buhs(-1669451072));
		try {
			ddy source = ddy.aknu(stream);
			this.WriteIndex(source, a);
			IEnumerator enumerator = source.GetEnumerator();
			while (enumerator.MoveNext()) {
				aab entry = (aab)enumerator.Current;
				if (entry.qtf().Contains(StringTable.buhs(-1669451034)) || entry.qtf().EndsWith(StringTable.buhs(-1669451263)) || entry.qtf().EndsWith(StringTable.buhs(-1669528129))) {
					Stream stream2 = source.aknu(entry);
					try {
						this.CopyEntry(a, entry.qtf(), stream2);
					} finally {
						if (stream2 != null) {
							((IDisposable)stream2).Dispose();
						}
					}
				} else if (!entry.qtn()) {
					try {
						Stream stream3 = source.aknu(entry);
						try {
							this.WriteEntry(this.headerOptions, entry.qtf(), stream3, a, false);
						} finally {
							stream3.Close();
						}
					} catch (Exception ex) {
						throw new DataTypeException(LoadErrorKind.InvalidData, ex.Message);
					}
				}
			}
		} finally {
			stream.Close();
		}
		a.bzlr();
	}
	internal static epr CreateEntry(string a, jty b, string e) {
		aab entry = b.bzlo(a);
		entry.qsx(e);
		entry.qsz(DateTime.Now);
		return new epr();
	}
	internal void WriteToStream(Stream a) {
		this.archive = new jty(a);
		this.archive.bzlb(flr.Zip32);
		this.archive.bzlh(fli.None);
		this.WriteAll(this.archive);
	}
}
