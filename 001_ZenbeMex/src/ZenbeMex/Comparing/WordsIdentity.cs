/*
 * Holds fifteen WUU values that move between a binary stream and memory as one record, in a fixed
 * field order. Read and Write visit the fields in the same sequence, so a change to one must be
 * matched in the other or every later field is misread. The presence checks look only at each
 * value's v.
 */
using System.IO;
using System.Diagnostics.CodeAnalysis;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
namespace ZenbeMex.Comparing
{
	internal sealed class WordsIdentity
	{
		internal readonly WUU First;

		internal readonly WUU Second;

		internal readonly WUU Third;

		internal readonly WUU Fourth;

		internal readonly WUU Fifth;

		internal readonly WUU Sixth;

		/// <summary>
		/// Unlike the others, Seventh is not readonly, so its WUU instance can be replaced after
		/// construction.
		/// </summary>
		internal WUU Seventh;

		internal readonly WUU Eighth;

		internal readonly WUU Ninth;

		internal readonly WUU Tenth;

		internal readonly WUU Eleventh;

		internal readonly WUU Twelfth;

		internal readonly WUU Thirteenth;

		internal readonly WUU Fourteenth;

		internal readonly WUU Fifteenth;

		/// <summary>
		/// Every field gets its own WUU so Read can fill them in place, and none is null
		/// afterwards.
		/// </summary>
		public WordsIdentity()
		{
			this.First = new WUU();
			this.Second = new WUU();
			this.Third = new WUU();
			this.Fourth = new WUU();
			this.Fifth = new WUU();
			this.Sixth = new WUU();
			this.Seventh = new WUU();
			this.Eighth = new WUU();
			this.Ninth = new WUU();
			this.Tenth = new WUU();
			this.Eleventh = new WUU();
			this.Twelfth = new WUU();
			this.Thirteenth = new WUU();
			this.Fourteenth = new WUU();
			this.Fifteenth = new WUU();
		}

		/// <summary>
		/// Only a positive v counts as present; zero or negative reads as absent.
		/// </summary>
		internal bool HasSecond()
		{
			return this.Second.v > 0;
		}

		internal bool HasFourth()
		{
			return this.Fourth.v > 0;
		}

		internal bool HasFifth()
		{
			return this.Fifth.v > 0;
		}

		internal bool HasSixth()
		{
			return this.Sixth.v > 0;
		}

		internal bool HasEighth()
		{
			return this.Eighth.v > 0;
		}

		/// <summary>
		/// Each c call consumes its value from the reader in turn, so the stream must already be
		/// positioned at First.
		/// </summary>
		internal void Read(BinaryReader reader)
		{
			this.First.c(reader);
			this.Second.c(reader);
			this.Third.c(reader);
			this.Fourth.c(reader);
			this.Fifth.c(reader);
			this.Sixth.c(reader);
			this.Seventh.c(reader);
			this.Eighth.c(reader);
			this.Ninth.c(reader);
			this.Tenth.c(reader);
			this.Eleventh.c(reader);
			this.Twelfth.c(reader);
			this.Thirteenth.c(reader);
			this.Fourteenth.c(reader);
			this.Fifteenth.c(reader);
		}

		internal void Write(BinaryWriter writer)
		{
			this.First.t(writer);
			this.Second.t(writer);
			this.Third.t(writer);
			this.Fourth.t(writer);
			this.Fifth.t(writer);
			this.Sixth.t(writer);
			this.Seventh.t(writer);
			this.Eighth.t(writer);
			this.Ninth.t(writer);
			this.Tenth.t(writer);
			this.Eleventh.t(writer);
			this.Twelfth.t(writer);
			this.Thirteenth.t(writer);
			this.Fourteenth.t(writer);
			this.Fifteenth.t(writer);
		}

		/// <summary>
		/// Only d on First changes; the other fields keep their values.
		/// </summary>
		internal void SetFirstId(int value)
		{
			this.First.d = value;
		}
	}
}
