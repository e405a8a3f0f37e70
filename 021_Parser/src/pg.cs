/*
 * Collects several helpers. ChannelTextReader derives three byte tables from a password and a
 * shared lookup grid and reads characters through them. ParagraphTextExtractor walks a Document
 * with a visitor that passes on only the stretch starting at one counted paragraph. XxteaCipher
 * encrypts a byte range in place with XXTEA. EbookFormatDetector probes a stream for e-book
 * formats in a fixed order.
 */
using System;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.Tables;
using GalnoRas.Parser.Options;

internal sealed class ChannelTextReader : CodecBase
{
	internal ChannelTextReader(string password) : base(password)
	{
		// Table slot i reads password byte i, so the password needs at least as many ASCII
		// characters as the tables have slots. The reversed copy pairs slot 0 with the last
		// character.
		byte[] bytes = Encoding.ASCII.GetBytes(password);
		byte[] reversed = Encoding.ASCII.GetBytes(password);
		Array.Reverse(reversed, 0, reversed.Length);
		for (int i = 0; i < this.etq().Length; i++)
		{
			this.etq()[i] = (byte)(LookupData.Grid[0, i] / bytes[i]);
			this.etr()[i] = (byte)(LookupData.Grid[1, i] ^ reversed[i]);
			this.aqs()[i] = (byte)(LookupData.Grid[2, i] | bytes[i]);
		}
	}
	internal override char ReadFirstChannel(string text, int index)
	{
		return (char)(this.etq()[index] ^ text[index]);
	}
	internal override char ReadSecondChannel(string text, int index)
	{
		// The text argument is not read, so the result depends only on index.
		return (char)(this.etr()[index] | LookupData.Grid[1, index]);
	}
	internal override char ReadThirdChannel(string text, int index)
	{
		char result = '0';
		// Indices 0, 3, 6 and so on mask grid row 0 with 100, and the others mask row 1 with 26.
		// Because & binds tighter than |, the mask applies to the grid value before the OR.
		if (index % 3 == 0)
		{
			result = (char)(this.aqs()[index] | LookupData.Grid[0, index] & 100);
		}
		else
		{
			result = (char)(this.aqs()[index] | LookupData.Grid[1, index] & 26);
		}
		return result;
	}
	internal override CodecBase Create(string password)
	{
		return new ChannelTextReader(password);
	}
}
internal sealed class ParagraphTextExtractor
{
	public ParagraphTextExtractor(Document doc)
	{
		if (doc == null)
		{
			throw new ArgumentNullException(ResourceStrings.azv(844073566));
		}
		this.document = doc;
	}
	public string GetParagraphText(int pageIndex)
	{
		if (pageIndex < 0)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings.azv(844073539));
		}
		ParagraphTextExtractor.ParagraphSelectingVisitor visitor = new ParagraphTextExtractor.ParagraphSelectingVisitor(pageIndex);
		this.document.Accept(visitor);
		return visitor.GetText();
	}
	private readonly Document document;
	private sealed class ParagraphSelectingVisitor : PlainTextVisitor
	{
		public ParagraphSelectingVisitor(int pageIndex)
		{
			this.targetIndex = pageIndex;
			this.currentIndex = -1;
			// Skipping starts true, so paragraphs before the first counted one are never
			// collected.
			this.skipping = true;
		}
		public override VisitorAction VisitParagraphStart(Paragraph paragraph)
		{
			// Only paragraphs for which DocumentFactory.api returns more than -1 advance the
			// count, and others keep the current skipping state. For example, with pageIndex 1 the
			// first counted paragraph is skipped, the second and any uncounted paragraphs after it
			// reach the base visitor, and the third stops the walk.
			if (DocumentFactory.api(paragraph) > -1)
			{
				this.currentIndex++;
				if (this.currentIndex < this.targetIndex)
				{
					this.skipping = true;
					return VisitorAction.SkipThisNode;
				}
				if (this.currentIndex > this.targetIndex)
				{
					return VisitorAction.Stop;
				}
				this.skipping = false;
			}
			if (this.skipping)
			{
				return VisitorAction.SkipThisNode;
			}
			return base.VisitParagraphStart(paragraph);
		}
		public override VisitorAction VisitTableStart(Table table)
		{
			// Tables share the same state, so only tables between the selected paragraph and the
			// next counted one are visited.
			if (this.skipping)
			{
				return VisitorAction.SkipThisNode;
			}
			return base.VisitTableStart(table);
		}
		private readonly int targetIndex;
		private int currentIndex;
		private bool skipping;
	}
}
internal static class XxteaCipher
{
	private static uint Mix(uint sum, uint y, uint z, int p, uint e, uint[] key)
	{
		// Standard XXTEA mixing step, where the key word is chosen by (p & 3) ^ e.
		return ((z >> 5 ^ y << 2) + (y >> 3 ^ z << 4)) ^ ((sum ^ y) + (key[(uint)(p & 3) ^ e] ^ z));
	}
	public static void EncryptBytes(byte[] data, int data_start, int data_length, byte[] password)
	{
		// Only a zero-length array returns early. Otherwise the range must lie inside data, be a
		// multiple of 4 bytes and hold at least two words.
		if (data.Length == 0)
		{
			return;
		}
		if (data_start + data_length > data.Length || data_length % 4 != 0 || data_length < 8)
		{
			throw new ArgumentException(ResourceStrings.azv(844092282));
		}
		if (password == null || password.Length > 16)
		{
			throw new ArgumentNullException(ResourceStrings.azv(844092271));
		}
		uint[] v = new uint[data_length / 4];
		XxteaCipher.ToUInt32Array(data, data_start, data_length, v, 0);
		uint[] key = new uint[4];
		// Only whole 4-byte groups of the password are read, and the remaining key words stay 0. A
		// 10-byte password therefore fills key words 0 and 1 from bytes 0 to 7.
		XxteaCipher.ToUInt32Array(password, 0, password.Length, key, 0);
		XxteaCipher.Encrypt(v, key);
		XxteaCipher.ToByteArray(v, 0, v.Length, data, data_start);
	}
	private static void Encrypt(uint[] v, uint[] key)
	{
		int n = v.Length - 1;
		if (n < 1)
		{
			return;
		}
		uint z = v[n];
		uint sum = 0u;
		// The round count depends on the word count: 2 words give 6 + 26 = 32 rounds, and 4 words
		// give 6 + 13 = 19.
		for (int rounds = 6 + 52 / (n + 1); rounds > 0; rounds--)
		{
			sum += 2654435769u;
			uint e = sum >> 2 & 3u;
			int p;
			for (p = 0; p < n; p++)
			{
				z = (v[p] += XxteaCipher.Mix(sum, v[p + 1], z, p, e, key));
			}
			// After the inner loop p equals n, so the last word's mix uses p = n and wraps around
			// to v[0].
			z = (v[n] += XxteaCipher.Mix(sum, v[0], z, p, e, key));
		}
	}
	private static uint[] ToUInt32Array(byte[] byteSequence, int byteStart, int byteCount, uint[] dest, int intStart)
	{
		if (byteStart + byteCount > byteSequence.Length)
		{
			throw new ArgumentException();
		}
		int count = byteCount / 4;
		if (intStart + count > dest.Length)
		{
			throw new ArgumentException();
		}
		for (int end = byteStart + count * 4, i = byteStart; i < end; i += 4)
		{
			// Little-endian order: bytes 01 02 03 04 become 0x04030201, and ToByteArray writes
			// them back low byte first.
			dest[intStart + (i - byteStart) / 4] = (uint)byteSequence[i] | (uint)byteSequence[i + 1] << 8 | (uint)byteSequence[i + 2] << 16 | (uint)byteSequence[i + 3] << 24;
		}
		return dest;
	}
	private static void ToByteArray(uint[] int32Sequence, int int32Start, int int32Count, byte[] dest, int destStart)
	{
		if (int32Start + int32Count > int32Sequence.Length)
		{
			throw new ArgumentException();
		}
		int count = int32Count * 4;
		if (destStart + count > dest.Length)
		{
			throw new ArgumentException();
		}
		for (int end = destStart + count, i = destStart; i < end; i += 4)
		{
			uint value = int32Sequence[(i - destStart) / 4 + int32Start];
			dest[i] = (byte)value;
			dest[i + 1] = (byte)(value >> 8);
			dest[i + 2] = (byte)(value >> 16);
			dest[i + 3] = (byte)(value >> 24);
		}
	}
}
internal sealed class TextContainer : ReaderBase
{
	public TextContainer(string uri) : base(ItemKind.Text)
	{
		// A null argument is stored as an empty string, so GetText never returns null.
		this.SetText(uri ?? string.Empty);
	}
	public string GetText()
	{
		return this.text;
	}
	private void SetText(string value)
	{
		this.text = value;
	}
	private string text;
}
internal sealed class EbookFormatDetector : FileSignatureDetector
{
	public override GalnoRas.Parser.Options.FileInfo GetFileInfo(Stream inputStream, LoadOptions parameters)
	{
		if (inputStream == null)
		{
			throw new global::System.ArgumentNullException(ResourceStrings.azv(844075874));
		}
		// Every probe except the last reads through this wrapper, which is disposed in finally on
		// every path.
		Stream stream = new NonClosingStream(inputStream, true);
		try
		{
			// The first match wins, in the order CHM, FB2, EPUB, then the AZW3/MOBI probe on
			// inputStream itself.
			if (ArchiveReader.HasValidSignature(stream))
			{
				return new GalnoRas.Parser.Options.FileInfo(FileType.CHM, inputStream.Length, false);
			}
			if (MetadataXmlParser.TryValidate(stream))
			{
				return new GalnoRas.Parser.Options.FileInfo(FileType.FB2, inputStream.Length, false);
			}
			if (PackageDocument.IsValidPackage(stream))
			{
				return new GalnoRas.Parser.Options.FileInfo(FileType.EPUB, inputStream.Length, false);
			}
			try
			{
				ZenbeMex.FileFormatInfo fileFormatInfo = DocumentFactory.etm(inputStream, parameters);
				if (fileFormatInfo.LoadFormat == LoadFormat.Azw3)
				{
					return new GalnoRas.Parser.Options.FileInfo(FileType.AZW3, inputStream.Length, false);
				}
				if (fileFormatInfo.LoadFormat != LoadFormat.Mobi)
				{
					return FileSignatureDetector.UnknownFileInfo;
				}
				return new GalnoRas.Parser.Options.FileInfo(FileType.MOBI, inputStream.Length, false);
			}
			catch (GalnoRas.Parser.Exceptions.InvalidPasswordException)
			{
				// Unlike SpreadsheetFormatDetector, this reports a password error as encrypted
				// with no type even when a password was given.
				return new GalnoRas.Parser.Options.FileInfo(null, inputStream.Length, true);
			}
		}
		finally
		{
			((global::System.IDisposable)stream).Dispose();
		}
	}
}
