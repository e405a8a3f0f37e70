/*
 * Keeps one slot's settings as parallel arrays of raw strings and parsed integers, positioned by
 * the entry at Index in ejb.asdx(). ResolveFrom and the Get methods parse only the position they
 * need, allocating CachedValues on first use. The Initialize methods fill both arrays up front
 * from an int and record the written position in b.bwzb. MatchesTarget uses a cached integer as a
 * position into an ejb table and compares what it finds with a RenderNode.
 */
using System;

internal sealed class CachedSlot
{
	internal string[] Names;

	internal int Index;

	internal string[] RawValues;

	internal object[] CachedValues;

	internal static CachedSlot Default = new CachedSlot();

	/// <summary>
	/// None means CacheNumber has not stored a number yet; after the first store, later calls leave
	/// CurrentKind and CachedNumber unchanged.
	/// </summary>
	internal aso CurrentKind = aso.None;

	internal int CachedNumber;

	public CachedSlot()
	{
	}

	public CachedSlot(int a)
	{
		Index = a;
	}

	/// <summary>
	/// The position comes from a.bwzc(b). When CachedValues is null it is allocated at
	/// RawValues.Length and only that position is parsed; otherwise the stored object is cast back
	/// to int.
	/// </summary>
	private void CacheNumber(jjp a, aso b)
	{
		if (CurrentKind == aso.None)
		{
			int num = a.bwzc(b);
			int num2 = 0;
			if (CachedValues == null)
			{
				CachedValues = new object[RawValues.Length];
				num2 = int.Parse(RawValues[num]);
				CachedValues[num] = num2;
			}
			else
			{
				num2 = (int)CachedValues[num];
			}
			CurrentKind = b;
			CachedNumber = num2;
		}
	}

	internal void ResolveFrom(ejb a)
	{
		jjp entry = a.asdx()[Index];
		switch (entry.bwzg())
		{
		case hdx.Picture:
			CacheNumber(entry, aso.FormatID);
			break;
		case hdx.Boolean:
			CacheNumber(entry, aso.ColorID);
			break;
		case hdx.Linear:
			CacheNumber(entry, aso.ColorIndex);
			break;
		}
	}

	/// <summary>
	/// The array fields are assigned by reference, so both slots share them; CurrentKind,
	/// CachedNumber and b play no part.
	/// </summary>
	internal void CopyFrom(CachedSlot a, NodeState b)
	{
		Index = a.Index;
		RawValues = a.RawValues;
		CachedValues = a.CachedValues;
		Names = a.Names;
	}

	internal bool HasSameValues(CachedSlot a)
	{
		if (Index != a.Index || a.RawValues.Length != RawValues.Length)
		{
			return false;
		}
		for (int i = 0; i < RawValues.Length; i++)
		{
			if (RawValues[i] != a.RawValues[i])
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Boolean nodes match when asdz() at the cached ColorID equals aijw; Linear nodes match when
	/// the fvo at the cached ColorIndex agrees on both baps and bapr.
	/// </summary>
	internal bool MatchesTarget(RenderNode a, int b, ejb e)
	{
		if (Index != b)
		{
			return false;
		}
		switch (a.vyb())
		{
		case hdx.Boolean:
			return e.asdz()[(int)GetCachedValue(aso.ColorID, b, e)] == ((ctu)a).aijw;
		case hdx.Linear:
		{
			fvo stored = e.asea()[(int)GetCachedValue(aso.ColorIndex, b, e)];
			fvo target = (fvo)a;
			if (stored.baps == target.baps)
			{
				return stored.bapr == target.bapr;
			}
			return false;
		}
		default:
			return false;
		}
	}

	internal object GetCachedValue(aso a, int b, ejb e)
	{
		int num = e.asdx()[b].bwzc(a);
		if (CachedValues == null)
		{
			CachedValues = new object[RawValues.Length];
			CachedValues[num] = int.Parse(RawValues[num]);
		}
		return CachedValues[num];
	}

	internal hdx GetValueKind(ejb a)
	{
		jjp entry = a.asdx()[Index];
		if (entry == null)
		{
			return hdx.None;
		}
		return entry.bwzg();
	}

	internal int GetIndexValue(ejb a)
	{
		jjp entry = a.asdx()[Index];
		if (entry == null)
		{
			return 0;
		}
		int num = entry.bwzc(aso.FormatID);
		if (CachedValues == null)
		{
			CachedValues = new object[RawValues.Length];
			CachedValues[num] = int.Parse(RawValues[num]);
		}
		return (int)CachedValues[num];
	}

	/// <summary>
	/// Only ColorID and Margin positions are written and the others stay null. Example: kinds
	/// [Margin, ColorID] with a = 7 give CachedValues [5, 7] and bwzb = 1.
	/// </summary>
	internal void InitializeFromInt(int a, jjp b)
	{
		RawValues = new string[b.bwze().Count];
		CachedValues = new object[b.bwze().Count];
		for (int i = 0; i < RawValues.Length; i++)
		{
			switch (b.bwze()[i].bmkq)
			{
			default:
				continue;
			case aso.Hot:
				continue;
			case aso.Margin:
				RawValues[i] = StringTable.buhs(-1669390413);
				CachedValues[i] = 5;
				continue;
			case aso.ColorID:
				break;
			}
			RawValues[i] = a.ToString();
			CachedValues[i] = a;
			b.bwzb = i;
		}
	}

	internal void InitializeFromValue(int a, jjp b)
	{
		RawValues = new string[b.bwze().Count];
		CachedValues = new object[b.bwze().Count];
		for (int i = 0; i < RawValues.Length; i++)
		{
			switch (b.bwze()[i].bmkq)
			{
			case aso.ColorIndex:
				RawValues[i] = a.ToString();
				CachedValues[i] = a;
				b.bwzb = i;
				break;
			case aso.Margin:
				RawValues[i] = StringTable.buhs(-1669390413);
				CachedValues[i] = 5;
				break;
			default:
				RawValues[i] = StringTable.buhs(-1669482472);
				CachedValues[i] = 0;
				break;
			}
		}
	}
}
