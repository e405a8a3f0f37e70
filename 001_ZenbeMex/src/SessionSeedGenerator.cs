/*
 * Reads a fixed sequence of fields from the shared reader: four 4-element big-endian values
 * (primary seed, secondary seed, height, width), one attribute short passed to the registry, and a
 * 2-element packed height. It then builds a BitSource from the seeds and sets it up with a value
 * from the registry. Callers read the registry and endpoint after Apply; until then the endpoint
 * is null.
 */
using System;

internal sealed class SessionSeedGenerator : ContextReaderBase
{
	private int secondarySeed; private int primarySeed; private int originalWidth; private int originalHeight; private int packedHeight; private BitSource endpoint;
	private SeedRegistry registry = new SeedRegistry();
	public SessionSeedGenerator(ByteReader d) : base(d)
	{
	}
	public SeedRegistry GetRegistry()
	{
		return this.registry;
	}
	public BitSource GetEndpoint()
	{
		return this.endpoint;
	}
	public override void Apply()
	{
		if (ByteReader.ebxr)
		{
			Console.WriteLine("================ WOXtBlock ================");
		}
		short[] d = new short[4];
		reader.ebyc(d);
		this.primarySeed = BitPacking.CombineBigEndian4(d);
		d = new short[4];
		reader.ebyc(d);
		this.secondarySeed = BitPacking.CombineBigEndian4(d);
		if (ByteReader.ebxr)
		{
			Console.WriteLine("ShapeId = " + this.primarySeed.ToString() + " TextId = " + this.secondarySeed.ToString());
		}
		d = new short[4];
		reader.ebyc(d);
		this.originalHeight = BitPacking.CombineBigEndian4(d);
		d = new short[4];
		reader.ebyc(d);
		this.originalWidth = BitPacking.CombineBigEndian4(d);
		if (ByteReader.ebxr)
		{
			Console.WriteLine("OriHeight = " + this.originalHeight.ToString() + " HorigWidth = " + this.originalWidth.ToString());
		}
		short e = reader.ebym();
		this.registry.ahfd(e);
		if (ByteReader.ebxr)
		{
			Console.WriteLine("WOAttr = " + e.ToString());
		}
		d = new short[2];
		reader.ebyc(d);
		this.packedHeight = BitPacking.CombineBigEndian2(d);
		if (ByteReader.ebxr)
		{
			Console.WriteLine("WOHeight = " + this.packedHeight.ToString());
		}
		// The lookup comes after ahfd has received the attribute.
		int x = this.registry.cuts(SeedRegistry.airr);
		int y;
		// A secondary seed of -1 falls back to the packed height with its top bit cleared, so
		// 0x8005 gives 5.
		if (this.secondarySeed == -1)
		{
			y = (this.packedHeight & 0x7FFF);
		}
		else
		{
			y = this.secondarySeed;
		}
		this.endpoint = new BitSource(this.primarySeed, y, index, epry, epsa);
		this.endpoint.balw(x);
	}
	public int GetSecondarySeed()
	{
		return this.secondarySeed;
	}
}
