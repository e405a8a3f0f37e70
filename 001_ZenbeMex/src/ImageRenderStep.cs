/*
 * Applies one step read from the byte reader. After the base step, it reads a count into its stats
 * buffer, may read four signed values, and then builds a new BitSource from either a reader-held
 * source or a region of the current endpoint. The mode and append flags choose the path. A mode
 * above 1 stops after the endpoint check, and append merges the result into the current endpoint
 * instead of passing it to the reader.
 */
using System;
internal sealed class ImageRenderStep : ttv
{
	private bool append;

	private int mode;

	private int[] sourceIds;

	private evk stats = new evk();

	public ImageRenderStep(ByteReader source, bool append, int[] sourceIds, int mode)
		: base(source)
	{
		this.append = append;
		this.sourceIds = sourceIds;
		this.mode = mode;
	}

	public override void Apply()
	{
		if (ByteReader.ebxr)
		{
			Console.WriteLine(StringTable.cgza(1247514712));
		}
		base.Apply();
		// ReadStats consumes the next short from the reader, so it must run before the stats
		// lookups below.
		ReadStats();
		short[] panose = new short[2];
		short[] fontSignature = new short[2];
		int value = stats.cuts(StringTable.cgza(1247514730));
		// The four signed reads happen only when the value is zero, in the order panose[0],
		// fontSignature[0], panose[1], fontSignature[1]. Otherwise both arrays stay {0, 0}.
		if (value == 0)
		{
			panose[0] = ReadSignedByte();
			fontSignature[0] = ReadSignedByte();
			panose[1] = ReadSignedByte();
			fontSignature[1] = ReadSignedByte();
		}
		if (mode == 0 || append)
		{
			SessionSeedGenerator generator = reader.ebyd(context.aaod());
			BitSource endpoint = generator.GetEndpoint();
			// The endpoint is extended only when the secondary seed is -1 and ehqf + ehqd exceeds
			// its current balx() value. For example, ehqf 10, ehqd 5 and balx 12 lead to a call
			// with 15.
			if (generator.GetSecondarySeed() == -1 && ehqf + ehqd > endpoint.balx())
			{
				endpoint.balx(ehqf + ehqd, generator.GetRegistry().cuts(SeedRegistry.airr));
			}
		}
		if (mode > 1)
		{
			if (ByteReader.ebxr)
			{
				Console.WriteLine(StringTable.cgza(1247514670));
			}
			return;
		}
		BitSource source;
		// Mode 1 takes the first id in sourceIds, so that array needs at least one element. Any
		// mode at or below 0 takes a region of the current endpoint.
		if (mode == 1)
		{
			source = reader.ebyi(sourceIds[0]);
		}
		else
		{
			source = reader.ebyd(context.aaod()).GetEndpoint().balw(ehqe, ehqf, ehqc, ehqd);
		}
		index.admh(value, null);
		index.admg();
		bool altName = stats.cuts(StringTable.cgza(1247517972)) != 0;
		BitSource output = new BitSource(ehqc, ehqd, index, epry, epsa);
		output.balw(value, altName, source, 0L, 0L, panose, fontSignature);
		// Append merges output into the current endpoint using ehqe and ehqf. Otherwise output
		// receives the context value and is handed to the reader through ebyc.
		if (append)
		{
			BitSource target = reader.ebyd(context.aaod()).GetEndpoint();
			int panose2 = ehqg.cuts(wou.euzd);
			target.balw(output, ehqe, ehqf, panose2);
		}
		else
		{
			output.balx(GetContext().aany());
			reader.ebyc(output);
		}
	}

	private void ReadStats()
	{
		short count = reader.ebym();
		stats.ahfd(count);
		if (ByteReader.ebxr)
		{
			Console.WriteLine(StringTable.cgza(1247517910) + count.ToString());
		}
	}

	public evk GetStatsBuffer()
	{
		return stats;
	}
}
