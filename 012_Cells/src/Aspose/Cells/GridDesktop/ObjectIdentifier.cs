/*
 * Represents an ASN.1 object identifier as a dotted digit string and converts between that text
 * and the base-128 content bytes written under tag 6. Text is checked on construction, and bytes
 * are decoded at once by MakeIdentifier. For objects built from text, GetEncoded makes the
 * encoding lazily and keeps it. FromBytes keeps a 1024-slot shared cache. Equality and hashing use
 * only the identifier string.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
namespace Aspose.Cells.GridDesktop
{
	internal class ObjectIdentifier : Asn1Object
	{
		private readonly string identifier;
		private byte[] encoded;
		public ObjectIdentifier(string identifier)
		{
			if (identifier == null)
			{
				throw new ArgumentNullException(StringPool.Lookup(-188341457));
			}
			if (!IsValidIdentifier(identifier))
			{
				throw new FormatException(StringPool.Lookup(-188341456) + identifier + StringPool.Lookup(-188341498));
			}
			this.identifier = identifier;
		}
		internal ObjectIdentifier(ObjectIdentifier parent, string branchId)
		{
			// The branch text is checked on its own from index 0, so it may hold several
			// components, e.g. "5.7". It is joined to the parent's identifier with a pooled
			// separator.
			if (!IsValidBranchId(branchId, 0))
			{
				throw new ArgumentException(StringPool.Lookup(-188341456) + branchId + StringPool.Lookup(-188341488), StringPool.Lookup(-188341258));
			}
			identifier = parent.GetIdentifier() + StringPool.Lookup(-187749589) + branchId;
		}
		internal ObjectIdentifier(byte[] contents)
		{
			identifier = MakeIdentifier(contents);
			encoded = ByteUtil.mhb(contents);
		}
		private static readonly ObjectIdentifier[] cache = new ObjectIdentifier[1024];
		public static ObjectIdentifier FromObject(object obj)
		{
			if (obj == null || obj is ObjectIdentifier)
			{
				return (ObjectIdentifier)obj;
			}
			if (obj is SerializableBase)
			{
				Asn1Object identity = ((SerializableBase)obj).GetIdentity();
				if (identity is ObjectIdentifier)
				{
					return (ObjectIdentifier)identity;
				}
			}
			if (obj is byte[])
			{
				return FromBytes((byte[])obj);
			}
			throw new ArgumentException(StringPool.Lookup(-188223267) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188341253));
		}
		public static ObjectIdentifier GetInstance(Source source, bool isExplicit)
		{
			Asn1Object inner = source.GetInner();
			// With explicit tagging, or when the inner object already is an identifier, it is
			// converted directly; otherwise the inner object's bytes are decoded as identifier
			// contents.
			if (isExplicit || inner is ObjectIdentifier)
			{
				return FromObject(inner);
			}
			return FromBytes(BlobValue.FromObject(inner).bjvb());
		}
		public string GetIdentifier()
		{
			return identifier;
		}
		public virtual ObjectIdentifier Branch(string branchId)
		{
			return new ObjectIdentifier(this, branchId);
		}
		public virtual bool IsBranchOf(ObjectIdentifier stem)
		{
			string id = GetIdentifier();
			string stemId = stem.GetIdentifier();
			if (id.Length <= stemId.Length)
			{
				return false;
			}
			// The dot check stops "1.23" from counting as a branch of "1.2" before
			// StreamUtil.CreateList gives the final answer.
			if (id[stemId.Length] != '.')
			{
				return false;
			}
			return StreamUtil.CreateList(id, stemId);
		}
		private void WriteField(Stream stream, long fieldValue)
		{
			byte[] array = new byte[9];
			int position = 8;
			// Base-128, most significant group first, with the high bit set on every byte but the
			// last; e.g. 300 becomes 0x82 0x2C.
			array[position] = (byte)(fieldValue & 127);
			while (fieldValue >= 128)
			{
				fieldValue >>= 7;
				array[--position] = (byte)(((fieldValue & 127) | 128) & 255);
			}
			stream.Write(array, position, 9 - position);
		}
		private void WriteField(Stream stream, BigNumber2 fieldValue)
		{
			// byteCount is anwa() divided by 7 and rounded up. A count of zero writes one zero
			// byte; otherwise the high bit is set on every byte and then cleared again on the last
			// one.
			int byteCount = (fieldValue.anwa() + 6) / 7;
			if (byteCount == 0)
			{
				stream.WriteByte(0);
				return;
			}
			BigNumber2 remaining = fieldValue;
			byte[] array = new byte[byteCount];
			for (int i = byteCount - 1; i >= 0; i--)
			{
				array[i] = (byte)((remaining.anwg() & 127) | 128);
				remaining = remaining.anwl(7);
			}
			array[byteCount - 1] &= 127;
			stream.Write(array, 0, array.Length);
		}
		private void WriteContents(MemoryStream stream)
		{
			fmc tokenizer = new fmc(identifier);
			string text = tokenizer.azri();
			// The first two components share one field, 40 times the first plus the second, so
			// "1.2.3" is encoded as 0x2A 0x03.
			int first = int.Parse(text) * 40;
			text = tokenizer.azri();
			// Up to 18 digits always fits in a long; longer components go through BigNumber2.
			if (text.Length <= 18)
			{
				WriteField(stream, first + long.Parse(text));
			}
			else
			{
				WriteField(stream, new BigNumber2(text).anvv(BigNumber2.anvy(first)));
			}
			while (tokenizer.azrh())
			{
				text = tokenizer.azri();
				if (text.Length <= 18)
				{
					WriteField(stream, long.Parse(text));
				}
				else
				{
					WriteField(stream, new BigNumber2(text));
				}
			}
		}
		internal byte[] GetEncoded()
		{
			// The encoding is built at most once, under a lock on this object; objects made from
			// bytes already hold their encoding.
			Monitor.Enter(this);
			try
			{
				if (encoded == null)
				{
					MemoryStream stream = new MemoryStream();
					WriteContents(stream);
					encoded = stream.ToArray();
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
			return encoded;
		}
		internal override void kdz(TaggedWriter writer)
		{
			writer.WriteTaggedBytes(6, GetEncoded());
		}
		protected override int kdz()
		{
			return identifier.GetHashCode();
		}
		protected override bool kdz(Asn1Object other)
		{
			ObjectIdentifier otherId = other as ObjectIdentifier;
			if (otherId == null)
			{
				return false;
			}
			return identifier.Equals(otherId.identifier);
		}
		public override string ToString()
		{
			return identifier;
		}
		private static bool IsValidBranchId(string branchId, int start)
		{
			int digits = 0;
			int position = branchId.Length;
			// Scans backwards from the end down to start, counting the digits of each component.
			// Every component must be non-empty digits with no leading zero unless it is just "0",
			// so "3..4" and "1.05" fail.
			while (--position >= start)
			{
				char c = branchId[position];
				if (c == '.')
				{
					if (digits == 0)
					{
						return false;
					}
					if (digits > 1 && branchId[position + 1] == '0')
					{
						return false;
					}
					digits = 0;
				}
				else
				{
					if ('0' > c || '9' < c)
					{
						return false;
					}
					digits++;
				}
			}
			if (digits == 0 || (digits > 1 && branchId[position + 1] == '0'))
			{
				return false;
			}
			return true;
		}
		private static bool IsValidIdentifier(string id)
		{
			// The first component must be a single digit 0, 1 or 2 followed by a dot, and the rest
			// is checked as a branch from index 2.
			if (id.Length < 3 || id[1] != '.')
			{
				return false;
			}
			char c = id[0];
			if (c < '0' || c > '2')
			{
				return false;
			}
			return IsValidBranchId(id, 2);
		}
		private static string MakeIdentifier(byte[] contents)
		{
			StringBuilder stringBuilder = new StringBuilder();
			long value = 0L;
			BigNumber2 bigValue = null;
			bool first = true;
			for (int i = 0; i != contents.Length; i++)
			{
				int current = contents[i];
				// While value stays at or below this bound, shifting in 7 more bits still fits in
				// a long; past it the component continues in a BigNumber2.
				if (value <= 72057594037927808L)
				{
					value += (current & 127);
					if ((current & 128) == 0)
					{
						if (first)
						{
							// The first field holds two components: below 40 gives 0, below 80
							// gives 1 with 40 taken off, and anything else gives 2 with 80 taken
							// off; e.g. 42 gives "1.2".
							if (value < 40)
							{
								stringBuilder.Append('0');
							}
							else if (value < 80)
							{
								stringBuilder.Append('1');
								value -= 40;
							}
							else
							{
								stringBuilder.Append('2');
								value -= 80;
							}
							first = false;
						}
						stringBuilder.Append('.');
						stringBuilder.Append(value);
						value = 0L;
					}
					else
					{
						value <<= 7;
					}
				}
				else
				{
					if (bigValue == null)
					{
						bigValue = BigNumber2.anvy(value);
					}
					bigValue = bigValue.anwb(BigNumber2.anvy(current & 127));
					if ((current & 128) == 0)
					{
						if (first)
						{
							stringBuilder.Append('2');
							bigValue = bigValue.anwn(BigNumber2.anvy(80L));
							first = false;
						}
						stringBuilder.Append('.');
						stringBuilder.Append(bigValue);
						bigValue = null;
						value = 0L;
					}
					else
					{
						bigValue = bigValue.anwk(7);
					}
				}
			}
			return stringBuilder.ToString();
		}
		internal static ObjectIdentifier FromBytes(byte[] contents)
		{
			// A slot is chosen from ByteUtil.mha of the bytes, masked to 0..1023. A slot holding
			// different contents is overwritten by the new object.
			int index = ByteUtil.mha(contents) & 1023;
			ObjectIdentifier[] obj = cache;
			Monitor.Enter(obj);
			try
			{
				ObjectIdentifier cached = cache[index];
				if (cached != null && ByteUtil.mha(contents, cached.GetEncoded()))
				{
					return cached;
				}
				return cache[index] = new ObjectIdentifier(contents);
			}
			finally
			{
				Monitor.Exit(obj);
			}
		}
	}
}
