/*
 * Keeps a list of CellFormat entries and deduplicates them by comparing the first 16 bytes of each
 * nonce. A repeated add bumps the matching entry's counter instead of storing a second copy.
 * FindOrAddIndex and AddFromBytes return 0-based positions. AddAndGetIndex returns 1-based
 * positions, and 0 for a null block.
 */
using System;
using System.Collections;
using System.Diagnostics;


internal sealed class AttributeSet3 : CollectionBase
{
	internal int GetValueAt(int key, int version)
	{
		if (key < 0 || key >= this.Count)
		{
			return 0;
		}
		return this[key].AdvanceCounter(version);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public CellFormat this[int key]
	{
		get
		{
			return (CellFormat) InnerList[key];
		}
	}
	
	internal void AddItem(CellFormat item)
	{
		InnerList.Add(item);
	}

	internal int FindOrAddIndex(CellFormat block, bool add)
	{
		byte[] array = block.GetNonce();
		for (int i = 0; i < this.Count; i++)
		{
			CellFormat blockWrapper = this[i];
			bool flag = true;
			byte[] array2 = blockWrapper.GetNonce();
			// Both nonces must hold at least 16 bytes. Only those bytes decide equality, and the
			// first matching entry wins.
			for (int j = 0; j < 16; j++)
			{
				if (array[j] != array2[j])
				{
					flag = false;
					break;
				}
			}
			if (flag)
			{
				if (add)
				{
					blockWrapper.SetCounter(blockWrapper.GetCounter() + 1);
				}
				return i;
			}
		}
		if (add)
		{
			this.InnerList.Add(block);
			return this.InnerList.Count - 1;
		}
		return -1;
	}
	
	internal void AddRange(AttributeSet3 blocks)
	{
		CellFormat tmpWrapper = null;
		foreach (CellFormat largeBlockWrapper in blocks)
		{
			tmpWrapper = largeBlockWrapper;
			this.AddCopy(tmpWrapper);
		}
	}

	private void AddCopy(CellFormat block)
	{
		// IsComplete picks the concrete type. The block must really be a BinaryImage when it
		// returns true and a CipherState2 otherwise, or the cast throws.
		if (block.IsComplete())
		{
			BinaryImage xLSXLargeBlock = new BinaryImage();
			xLSXLargeBlock.bhpr((BinaryImage)block);
			xLSXLargeBlock.AdvanceCounter(1);
			this.InnerList.Add(xLSXLargeBlock);
		}
		else
		{
			CipherState2 xLSLargeBlock = new CipherState2();
			xLSLargeBlock.CopyFrom((CipherState2)block);
			xLSLargeBlock.AdvanceCounter(1);
			this.InnerList.Add(xLSLargeBlock);
		}
	}

	internal int AddAndGetIndex(CellFormat block, int index, bool reuse)
	{
		if (block == null)
		{
			return 0;
		}
		if (reuse)
		{
			block.AdvanceCounter(1);
			return index;
		}
		// A found entry is reported 1-based and its counter is left alone, so a match at position
		// 2 returns 3. Otherwise a copy is appended and Count, which is its 1-based position, is
		// returned.
		int num = this.FindOrAddIndex(block, false);
		if (num != -1)
		{
			return num + 1;
		}
		this.AddCopy(block);
		return this.Count;
	}
	
	[ToggleAttribute(false)]
	internal int AddFromBytes(byte[] bytes, string prefix)
	{
		try
		{
			CellFormat blockWrapper = null;
			if (ImageUtilities.IsWindowsMetafile(bytes))
			{
				blockWrapper = new BinaryImage();
			}
			else
			{
				blockWrapper = new CipherState2();
			}
			blockWrapper.LoadFrom(bytes, UnitConverter3.msv(), UnitConverter3.msv(), prefix);
			return this.FindOrAddIndex(blockWrapper, true);
		}
		catch (System.Exception ex)
		{
			// Any failure while detecting or loading the bytes is rethrown as InvalidData, with
			// the original exception as the inner one.
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187704922), ex);


		}

	}
}
