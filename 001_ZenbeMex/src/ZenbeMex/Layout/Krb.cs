/*
 * Reads or builds a versioned key record: a version byte, a four-byte timestamp, a two-byte
 * validity count only for versions up to 3, an algorithm byte and key material. k() serializes the
 * fields in that same order, and Dqb1RIb writes the result under tag 6.
 */
using System;
using System.IO;

namespace ZenbeMex.Layout
{
	internal class Krb : Dqb
	{
		internal Krb(wqb reader)
		{
			this.version = reader.ReadByte();
			// Four bytes are combined big-endian and cast through uint, so a set top bit does not
			// make the stored value negative.
			this.timestamp = (long)(unchecked((uint)(reader.ReadByte() << 24 | reader.ReadByte() << 16 | reader.ReadByte() << 8 | reader.ReadByte())));
			// Versions 4 and above carry no validity field, so validDays stays 0 for them.
			if (this.version <= 3)
			{
				this.validDays = (int)(reader.ReadByte() << 8 | reader.ReadByte());
			}
			this.algorithm = (Irb)reader.ReadByte();
			int algorithmId = (int)this.algorithm;
			// The algorithm id selects the key parser: 1–3 use Mrb, 16 and 20 use Iqb, and 17 uses
			// Gqb. Any other id throws.
			if (algorithmId == 1 || algorithmId == 2 || algorithmId == 3)
			{
				this.key = new Mrb(reader);
				return;
			}
			if (algorithmId == 16 || algorithmId == 20)
			{
				this.key = new Iqb(reader);
				return;
			}
			if (algorithmId != 17)
			{
				throw new IOException(iEb.i(-612726451));
			}
			this.key = new Gqb(reader);
		}

		public Krb(Irb algorithm, DateTime time, Fqb key)
		{
			this.version = 4;
			// The stored value is divided by 1000, and i() multiplies it back, so any remainder of
			// that division is lost.
			this.timestamp = wCb.b(time) / 1000L;
			this.algorithm = algorithm;
			this.key = key;
		}

		public int f()
		{
			return this.version;
		}

		public Irb h()
		{
			return this.algorithm;
		}

		public int g()
		{
			return this.validDays;
		}

		public DateTime i()
		{
			return wCb.c(this.timestamp * 1000L);
		}

		public Fqb j()
		{
			return this.key;
		}

		public byte[] k()
		{
			MemoryStream memoryStream = new MemoryStream();
			yqb writer = new yqb(memoryStream);
			writer.WriteByte((byte)this.version);
			writer.yqb1RIn((int)this.timestamp);
			if (this.version <= 3)
			{
				writer.yqb1RIm((short)this.validDays);
			}
			writer.WriteByte((byte)this.algorithm);
			Fqb fqb = this.key;
			writer.mp90tNSFfvhCoIz(fqb);
			return memoryStream.ToArray();
		}

		public override void Dqb1RIb(yqb writer)
		{
			writer.o((Hrb)6, this.k(), true);
		}

		private int version;

		private long timestamp;

		private int validDays;

		private Irb algorithm;

		private Fqb key;
	}
}
