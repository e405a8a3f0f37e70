/*
 * Presents an ordered list of IBlockReader children as one continuous index range. The constructor
 * records where each child starts and how far it spans. Every indexed getter and setter calls
 * FindChildIndex, subtracts that child's offset and forwards the local index; when no child covers
 * the index it returns a default or does nothing. ReadIndices and ReadValues stitch together a
 * range that crosses children, and GetOrigin and the rectangle queries combine results from all
 * children.
 */
using System.Collections;

internal sealed class CompositeSegment : IBlockReader
{
	/// <summary>
	/// Sum of the children's GetTotal values, taken before the last span is extended; GetTotal
	/// reports this value.
	/// </summary>
	internal int TotalLength;

	internal IBlockReader[] Children;

	/// <summary>
	/// Span of each child; the last entry is one larger than that child's total.
	/// </summary>
	internal int[] Lengths;

	/// <summary>
	/// Combined index at which each child starts; child totals 3 and 5 give offsets 0 and 3.
	/// </summary>
	internal int[] Offsets;

	public CompositeSegment(IList list)
	{
		int count = list.Count;
		Children = new IBlockReader[count];
		Lengths = new int[count];
		Offsets = new int[count];
		IEnumerator enumerator = list.GetEnumerator();
		int index = 0;
		while (enumerator.MoveNext())
		{
			Offsets[index] = TotalLength;
			IBlockReader child = (IBlockReader)enumerator.Current;
			Children[index] = child;
			Lengths[index] = child.GetTotal();
			TotalLength += Lengths[index];
			index++;
		}
		// Extending the last span keeps reads that reach index TotalLength inside the final child;
		// totals 3 and 5 give spans 3 and 6.
		if (index > 0)
		{
			Lengths[index - 1]++;
		}
	}

	public int GetCountAt(int index)
	{
		// A negative result means no child covers index, so no child is called.
		int childIndex = FindChildIndex(index);
		if (childIndex >= 0)
		{
			return Children[childIndex].GetCountAt(index - Offsets[childIndex]);
		}
		return -1;
	}

	public PathBuilder5 GetVertex(int index)
	{
		int childIndex = FindChildIndex(index);
		if (childIndex < 0)
		{
			return new PathBuilder5();
		}
		return Children[childIndex].GetVertex(index - Offsets[childIndex]);
	}

	public PathBuilder5 GetControlPoint(int index)
	{
		int childIndex = FindChildIndex(index);
		if (childIndex < 0)
		{
			return new PathBuilder5();
		}
		return Children[childIndex].GetControlPoint(index - Offsets[childIndex]);
	}

	public FloatRect GetLayerAt(int index)
	{
		return GetVertex(index).GetBounds();
	}

	public Offset2D GetBrushAt(int index)
	{
		int childIndex = FindChildIndex(index);
		if (childIndex < 0)
		{
			return default(Offset2D);
		}
		return Children[childIndex].GetBrushAt(index - Offsets[childIndex]);
	}

	public AffineMatrix8 GetSegment(int index)
	{
		int childIndex = FindChildIndex(index);
		if (childIndex < 0)
		{
			return new AffineMatrix8();
		}
		return Children[childIndex].GetSegment(index - Offsets[childIndex]);
	}

	public PathBuilder5 GetVertexAt(int index)
	{
		int childIndex = FindChildIndex(index);
		if (childIndex < 0)
		{
			return new PathBuilder5();
		}
		return Children[childIndex].GetVertexAt(index - Offsets[childIndex]);
	}

	public void SetBrushAt(int index, Offset2D value)
	{
		int childIndex = FindChildIndex(index);
		if (childIndex >= 0)
		{
			Children[childIndex].SetBrushAt(index - Offsets[childIndex], value);
		}
	}

	public void SetSegment(int index, AffineMatrix8 value)
	{
		int childIndex = FindChildIndex(index);
		if (childIndex >= 0)
		{
			Children[childIndex].SetSegment(index - Offsets[childIndex], value);
		}
	}

	public void SetFlagAt(int index, bool flag)
	{
		int childIndex = FindChildIndex(index);
		if (childIndex >= 0)
		{
			Children[childIndex].SetFlagAt(index - Offsets[childIndex], flag);
		}
	}

	public bool IsFlagSetAt(int index)
	{
		int childIndex = FindChildIndex(index);
		if (childIndex < 0)
		{
			return false;
		}
		return Children[childIndex].IsFlagSetAt(index - Offsets[childIndex]);
	}

	public int[] ReadIndices(int start, int length, int[] result)
	{
		// Items are written from element 0 of the result. A null result gets a new array of length
		// entries, and if no child covers start the array is returned unfilled.
		int[] array = result;
		if (array == null)
		{
			array = new int[length];
		}
		int[] buffer = null;
		int childIndex = FindChildIndex(start);
		int offset = 0;
		if (childIndex >= 0)
		{
			offset = start - Offsets[childIndex];
		}
		int written = 0;
		if (childIndex >= 0)
		{
			while (length != 0)
			{
				// Each pass stops at the end of the current child's span and then moves to the
				// next child at local offset 0. With spans 3 and 6, start 2 and length 4, the loop
				// reads 1 item from child 0 and 3 from child 1.
				int chunk = length;
				if (offset + chunk > Lengths[childIndex])
				{
					chunk = Lengths[childIndex] - offset;
				}
				IBlockReader child = Children[childIndex];
				// The first chunk goes straight into the result. Later chunks are read into a
				// scratch buffer, which is regrown only when too small, and copied in at the
				// written position.
				if (written == 0)
				{
					child.ReadIndices(offset, chunk, array);
				}
				else
				{
					if (buffer == null || buffer.Length < chunk)
					{
						buffer = new int[chunk];
					}
					child.ReadIndices(offset, chunk, buffer);
					System.Array.Copy(buffer, 0, array, written, chunk);
				}
				offset = 0;
				// childIndex is not bounds-checked, so start plus length must end within the last
				// child's span.
				childIndex++;
				length -= chunk;
				written += chunk;
			}
		}
		return array;
	}

	public float[] ReadValues(int start, int length, float[] result)
	{
		float[] array = result;
		// Two floats come out per index, so the array size, buffer size and copy length are
		// doubled, and written counts floats rather than indices.
		if (array == null)
		{
			array = new float[length * 2];
		}
		float[] buffer = null;
		int childIndex = FindChildIndex(start);
		int offset = 0;
		if (childIndex >= 0)
		{
			offset = start - Offsets[childIndex];
		}
		int written = 0;
		if (childIndex >= 0)
		{
			while (length != 0)
			{
				int chunk = length;
				if (offset + chunk > Lengths[childIndex])
				{
					chunk = Lengths[childIndex] - offset;
				}
				IBlockReader child = Children[childIndex];
				if (written == 0)
				{
					child.ReadValues(offset, chunk, array);
				}
				else
				{
					if (buffer == null || buffer.Length < chunk * 2)
					{
						buffer = new float[chunk * 2];
					}
					child.ReadValues(offset, chunk, buffer);
					System.Array.Copy(buffer, 0, array, written, chunk * 2);
				}
				offset = 0;
				childIndex++;
				length -= chunk;
				written += chunk * 2;
			}
		}
		return array;
	}

	public PathBuilder5 CreatePoint(float x, float y)
	{
		// Starts from the joined origin paths of all children and shifts that path by (x, y).
		PathBuilder5 path = GetOrigin();
		AffineMatrix8 translation = new AffineMatrix8();
		translation.Translate(x, y);
		path.ApplyTransform(translation);
		return path;
	}

	public FloatRect FindLayer(TextRunBuffer buffer)
	{
		FloatRect result = default(FloatRect);
		// Each child is queried with a new empty TextRunBuffer. Until result has a positive width
		// or height it is replaced by the child's rectangle; after that, rectangles are merged
		// with FloatRect.Union.
		for (int i = 0; i < Children.Length; i++)
		{
			Children[i].GetTotal();
			FloatRect rect = Children[i].FindLayer(new TextRunBuffer());
			if (result.GetHeight() <= 0f && result.GetWidth() <= 0f)
			{
				result = rect;
				continue;
			}
			result = FloatRect.Union(result, rect);
		}
		return result;
	}

	public FloatRect GetActiveLayer()
	{
		FloatRect result = default(FloatRect);
		for (int i = 0; i < Children.Length; i++)
		{
			FloatRect rect = Children[i].GetActiveLayer();
			if (result.HasPositiveArea())
			{
				result = rect;
			}
			else
			{
				result = FloatRect.Union(result, rect);
			}
		}
		return result;
	}

	public PathBuilder5 GetOrigin()
	{
		PathBuilder5 path = new PathBuilder5();
		for (int i = 0; i < Children.Length; i++)
		{
			PathBuilder5 childPath = Children[i].GetOrigin();
			path.AddPath(childPath, false);
		}
		return path;
	}

	public FloatRect GetDefaultLayer()
	{
		FloatRect result = default(FloatRect);
		for (int i = 0; i < Children.Length; i++)
		{
			FloatRect rect = Children[i].GetDefaultLayer();
			if (result.HasPositiveArea())
			{
				result = rect;
			}
			else
			{
				result = FloatRect.Union(result, rect);
			}
		}
		return result;
	}

	public ITransformNode GetBounds()
	{
		return null;
	}

	/// <summary>
	/// Returns the first child whose span ends after index, so zero-length spans are passed over.
	/// With spans 3 and 6 and TotalLength 8, index 4 gives child 1 (local index 1), index 8 gives
	/// child 1, and index 9 gives -1.
	/// </summary>
	internal int FindChildIndex(int index)
	{
		if (index > TotalLength)
		{
			return -1;
		}
		if (index == TotalLength)
		{
			return Children.Length - 1;
		}
		for (int i = 0; i < Lengths.Length; i++)
		{
			if (index - Offsets[i] < Lengths[i])
			{
				return i;
			}
		}
		return -1;
	}

	public int GetTotal()
	{
		return TotalLength;
	}
}
