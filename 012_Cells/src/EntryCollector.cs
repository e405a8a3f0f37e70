/*
 * Collects certificate data and numbers in pairs, then Build turns each pair into an Item2 whose
 * bytes come from Decryptor.azak. The Algorithm for each entry is found through the shared static
 * fontTable and then the labelTable, and the results are wrapped as a DerSequence inside an
 * ItemBinder.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class EntryCollector
{
	private readonly LabelTable2 labelTable;

	/// <summary>
	/// certificates and numbers are parallel lists: index i in each comes from the same AddEntry
	/// call, and Build reads them by that shared index.
	/// </summary>
	private readonly IList certificates = StreamUtil.CreateArrayList();

	private readonly IList numbers = StreamUtil.CreateArrayList();

	public EntryCollector(LabelTable2 A_0)
	{
		labelTable = A_0;
	}

	private static readonly FontTable fontTable = new FontTable();

	/// <summary>
	/// Returns this so calls can be chained before Build.
	/// </summary>
	public EntryCollector AddEntry(CertificateData A_0, BigNumber2 A_1)
	{
		certificates.Add(A_0);
		numbers.Add(A_1);
		return this;
	}

	public ItemBinder Build()
	{
		ElementCollection val = new ElementCollection();
		for (int i = 0; i != certificates.Count; i++)
		{
			CertificateData val2 = (CertificateData)certificates[i];
			BigNumber2 val3 = (BigNumber2)numbers[i];
			Algorithm val4 = fontTable.GetFont(val2.bvcs());
			// A null result means the labelTable has no match. The first such entry makes Build
			// throw ahk, so no partial ItemBinder is returned.
			Algorithm val5 = labelTable.mqn(val4);
			if (val5 == null)
			{
				throw new ahk(StringPool.Lookup(-188286757));
			}
			byte[] buffer = Decryptor.azak(val5.cbad(), val2.bvdd());
			val.xgz((SerializableBase)new Item2(buffer, val3));
		}
		// With no entries the sequence is empty. The same labelTable given to the constructor goes
		// into the result.
		return new ItemBinder(CollectionWrapper.FromObject(new DerSequence(val)), labelTable);
	}
}
