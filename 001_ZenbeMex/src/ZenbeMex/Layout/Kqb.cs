/*
 * Holds a tag and the raw bytes read from a reader, hands out copies of those bytes, and writes
 * both back unchanged.
 */
namespace ZenbeMex.Layout
{
	internal sealed class Kqb : Dqb
	{
		internal Kqb(Hrb tag, wqb reader)
		{
			this.tag = tag;
			this.data = reader.GzQbiTIeZ8VLl7IOGy();
		}

		public Hrb c()
		{
			return this.tag;
		}

		public byte[] d()
		{
			return (byte[])this.data.Clone();
		}

		public override void Dqb1RIb(yqb writer)
		{
			writer.o(this.tag, this.data, true);
		}

		private readonly Hrb tag;

		private readonly byte[] data;
	}
}
