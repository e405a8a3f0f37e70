using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;

#region CompositePath

/// <summary>
/// A contour made of several simple lines.
/// </summary>
[Configuration(FormatKind.Internal)]
internal sealed class CompositePath : IPathSource
{
	/// <summary>
	/// The total number of points in all simple lines
	/// </summary>
	[Serialized]
	internal int totalCount;

	/// <summary>
	/// An array of simple lines
	/// </summary>
	[Serialized]
	internal IPathSource[] simpleLines;

	/// <summary>
	/// lengths[i] -- the number of points of the i-th simple line
	/// (plus one on the last element of an array!).
	/// </summary>
	[Serialized]
	internal int[] lengths;

	/// <summary>
	/// offsets[i] -- the amount to subtract from an overall index to get an index inside the simple line i.
	/// </summary>
	[Serialized]
	internal int[] offsets;

    /// <summary>
    /// Parameterless constructor used only for deserialization; the arrays stay null until the
    /// fields are restored.
    /// </summary>
    [DefaultConstructor]
    private CompositePath()
    {
    }

	/// <summary>
	/// Constructor
	/// </summary>
	/// <remarks>
	/// The list itself is not copied
	/// </remarks>
	/// <param name="simpleLines">The list of the simple lines</param>
	public CompositePath(IList simpleLines)
	{
		// obtain the count
		var count = simpleLines.Count;

		// allocate members
        this.simpleLines = new IPathSource[count];
		this.lengths = new int[count];
        this.offsets = new int[count];

		var enumerator = simpleLines.GetEnumerator();
		var index = 0;

		while (enumerator.MoveNext()) 
		{
			// The offset of a line is the point total of the lines before it; for lengths 3 and 4
			// the offsets are 0 and 3.
			this.offsets[index] = this.totalCount;

			var simpleLine = (IPathSource)enumerator.Current;
			this.simpleLines[index] = simpleLine;

			// totalCount is summed before the last length is bumped, so it excludes the extra
			// point added below.
			this.lengths[index] = simpleLine.GetCount();
			this.totalCount += this.lengths[index];

			index++;
		}

		// The last line counts one more point so the index equal to totalCount still maps inside
		// it; with lengths 3 and 4 the array becomes 3 and 5 while totalCount stays 7.
		if(index > 0)
		{
			// An empty list skips this, and lengths stays a zero-length array.
			this.lengths[index - 1]++;
		}
	}

	/// <summary>
	/// Return type of the point
	/// </summary>
	/// <param name="index">The array index</param>
	/// <returns>Type of the point</returns>
	public int GetLength(int index)
	{
        var simpleLineIndex = this.FindChildIndex(index);
		// An index that maps to no line gives -1 here rather than throwing.
		return simpleLineIndex < 0 ? -1 : this.simpleLines[simpleLineIndex].GetLength(index - this.offsets[simpleLineIndex]);
    }

    /// <summary> 
	/// Return a segment
	/// </summary>
	/// <param name="index">The array index</param>
	/// <returns>The segment</returns>
	public GraphicsPath GetOutline(int index)
	{
        var simpleLineIndex = this.FindChildIndex(index);
		// An index that maps to no line gives an empty path rather than throwing.
		return simpleLineIndex < 0 ? new GraphicsPath() : this.simpleLines[simpleLineIndex].GetOutline(index - this.offsets[simpleLineIndex]);
    }

	/// <summary> 
	/// Return a segment
	/// </summary>
	/// <param name="index">The array index</param>
	/// <returns>The segment</returns>
	public GraphicsPath GetFill(int index)
	{
        var simpleLineIndex = this.FindChildIndex(index);
		return simpleLineIndex < 0 ? new GraphicsPath() : this.simpleLines[simpleLineIndex].GetFill(index - this.offsets[simpleLineIndex]);
    }

    /// <summary>
    /// The bounds come from the outline of the one segment at this index.
    /// </summary>
    public RectangleF GetBounds3(int index)
    {
        var result = this.GetOutline(index);
        return result.GetBounds();
    }

	/// <summary> 
	/// Return the segment's start point
	/// </summary>
	/// <param name="index">The array index</param>
	/// <returns>The segment's start point</returns>
	public PointF GetPoint(int index)
	{
        var simpleLineIndex = this.FindChildIndex(index);
        return simpleLineIndex < 0 ? new PointF() : this.simpleLines[simpleLineIndex].GetPoint(index - this.offsets[simpleLineIndex]);
    }

	/// <summary> 
	/// Return tangent matrix for a given segment
	/// </summary>
	/// <remarks>
	/// Matrix_type = cMatrixOrderAppend
	/// </remarks>
	/// <param name="index">The array index</param>
	/// <returns>The tangent matrix</returns>
	public Matrix GetTransform(int index)
	{
        var simpleLineIndex = this.FindChildIndex(index);
        return simpleLineIndex < 0 ? new Matrix() : this.simpleLines[simpleLineIndex].GetTransform(index - this.offsets[simpleLineIndex]);
    }

	/// <summary>
	/// Get the clip path of a segment
	/// </summary>
	/// <param name="index">The array index</param>
	/// <returns>The path segment.</returns>
	public GraphicsPath GetClip(int index)
	{
        var simpleLineIndex = this.FindChildIndex(index);
        if (simpleLineIndex < 0)
        {
            return new GraphicsPath();
        }

        return this.simpleLines[simpleLineIndex].GetClip(index - this.offsets[simpleLineIndex]);
    }

	/// <summary> 
	/// Set the segment's start point
	/// </summary>
	/// <param name="index">The index of object</param>
	/// <param name="start">The segment's start point</param> 
	public void SetPoint(int index, PointF start)
	{
        // Setters quietly do nothing for an index that maps to no line.
        var simpleLineIndex = this.FindChildIndex(index);
        if (simpleLineIndex >= 0)
        {
            this.simpleLines[simpleLineIndex].SetPoint(index - this.offsets[simpleLineIndex], start);
        }
    }

	/// <summary>
	/// Sets tangent matrix
	/// </summary>
	/// <param name="index">The array index</param>
	/// <param name="tangent">The tangent matrix MatrixOrderAppend</param>
	public void SetTransform(int index, Matrix tangent)
	{
        var simpleLineIndex = this.FindChildIndex(index);
        if (simpleLineIndex >= 0)
        {
            this.simpleLines[simpleLineIndex].SetTransform(index - this.offsets[simpleLineIndex], tangent);
        }
    }

	/// <summary>
	/// Set visibility of the point
	/// </summary>
	/// <param name="index">The array index</param>
	/// <param name="value">The new value</param>
	public void SetVisible(int index, Boolean value)
	{
        var simpleLineIndex = this.FindChildIndex(index);
        if (simpleLineIndex >= 0)
        {
            this.simpleLines[simpleLineIndex].SetVisible(index - this.offsets[simpleLineIndex], value);
        }
    }

	/// <summary> 
	/// Check whether the segment is visible
	/// </summary>
	/// <param name="index">The array index</param>
	/// <returns>true if the segment is visible</returns>
	public Boolean IsVisible(int index)
	{
        var simpleLineIndex = this.FindChildIndex(index);
        return simpleLineIndex >= 0 && this.simpleLines[simpleLineIndex].IsVisible(index - this.offsets[simpleLineIndex]);
    }

	/// <summary>
	/// Return point types
	/// </summary>
	/// <param name="startIndex">The starting index</param>
	/// <param name="count">The number of requested types</param>
	/// <param name="types">The destination array</param>
	/// <returns>The destination array</returns>
	public int[] GetIndices(int startIndex, int count, int[] types)
	{
		// make certain that the destination array exists
		int[] arrayToReturn = types;
		// When no destination is given, a new array of count is allocated.
		if (arrayToReturn == null)
			arrayToReturn = new int[count];

		// intermediate array for types
		int[] tempTypes = null;

		// obtain the start simple line
		int startSimpleLine = this.FindChildIndex(startIndex);

		int startIndexInSimpleLine = 0;

		if (startSimpleLine >= 0)
		{
            startIndexInSimpleLine = startIndex - this.offsets[startSimpleLine];
		}

		int destinationOffset = 0;

		if (startSimpleLine >= 0)
		{
			while (count != 0)
			{
				// determine the range of the current simple line
				var currentCount = count;

				// A request is cut at the end of the current line, and the rest continues from
				// index 0 of the next line.
				if (startIndexInSimpleLine + currentCount > this.lengths[startSimpleLine])
					currentCount = this.lengths[startSimpleLine] - startIndexInSimpleLine;

				IPathSource simpleLine = this.simpleLines[startSimpleLine];

				// Only the first chunk is written straight into the destination at offset 0; later
				// chunks go through a temporary array and are copied to destinationOffset.
				if (destinationOffset == 0)
				{    
					// fetch types directly into the destination buffer    
					simpleLine.GetIndices(startIndexInSimpleLine, currentCount, arrayToReturn);
				}
				else
				{
					// make certain that the intermediate array exists
					if (tempTypes == null || tempTypes.Length < currentCount)
						tempTypes = new int[currentCount];

					// obtain types from an intermediate array
					simpleLine.GetIndices(startIndexInSimpleLine, currentCount, tempTypes);

					// copy to final destination
					Array.Copy(tempTypes, 0, arrayToReturn, destinationOffset, currentCount);
				}

				// adjust values for the next simple line
				startIndexInSimpleLine = 0;
				// The loop runs until count reaches zero; a count past the last line would index
				// past simpleLines.
				startSimpleLine++;
				count -= currentCount;
				destinationOffset += currentCount;
			}
		}

		return arrayToReturn;
	}

	/// <summary>
	/// Return points
	/// </summary>
	/// <param name="startIndex">The starting index</param>
	/// <param name="count">The number of requested points</param>
	/// <param name="points">The destination array</param>
	/// <returns>The destination array</returns>
	public float[] GetValues(int startIndex, int count, float[] points)
	{
		// make certain that the destination array exists
		var arrayToReturn = points;
		// Each point takes two floats, x then y, so count points need count * 2 slots.
		if (arrayToReturn == null)
			arrayToReturn = new float[count * 2];

		// intermediate array for points
		float[] tempPoints = null;

		// obtain the start simple line
		int startSimpleLine = this.FindChildIndex(startIndex);

		int startIndexInSimpleLine = 0;

		if (startSimpleLine >= 0)
		{
            startIndexInSimpleLine = startIndex - this.offsets[startSimpleLine];
		}

		int destinationOffset = 0;

		if (startSimpleLine >= 0)
		{
			while (count != 0)
			{
				// determine the range of the current simple line
				var currentCount = count;

				if (startIndexInSimpleLine + currentCount > (this.lengths[startSimpleLine]))
					currentCount = this.lengths[startSimpleLine] - startIndexInSimpleLine;

				IPathSource simpleLine = this.simpleLines[startSimpleLine];

				if (destinationOffset == 0)
				{
					// fetch points directly into the destination buffer
					simpleLine.GetValues(startIndexInSimpleLine, currentCount, arrayToReturn);
				}
				else
				{
					// make sure that the intermediate array exists
					if (tempPoints == null || tempPoints.Length < currentCount * 2)
						tempPoints = new float[currentCount * 2];

					// obtain points
					simpleLine.GetValues(startIndexInSimpleLine, currentCount, tempPoints);

					// copy to final destination
					Array.Copy(tempPoints, 0, arrayToReturn, destinationOffset, currentCount * 2);
				}

				// adjust values for the next simple line
				startIndexInSimpleLine = 0;
				startSimpleLine++;
				count -= currentCount;
				// The destination offset moves in floats, two per point.
				destinationOffset += currentCount * 2;
			}
		}

		return arrayToReturn;
	}

	/// <summary>
	/// Return a transformed path
	/// </summary>
	/// <param name="tx">A transformation for an X axis</param>
	/// <param name="ty">A transformation for an Y axis</param>
	/// <returns>A transformed path</returns>
	public GraphicsPath GetOutlineAt(float tx, float ty)
	{
		// duplicate the path
		GraphicsPath pathToReturn = this.GetOutlineAll();

		// process a transformation of points
		using (Matrix matrix = new Matrix())
		{
			// Translation only; the path from GetOutlineAll is a fresh copy, so transforming it
			// leaves the lines unchanged.
			matrix.Translate(tx, ty);
			pathToReturn.Transform(matrix);
		}

		return pathToReturn;
	}

    /// <summary>
    /// Returns the bounding rectangle.
    /// </summary>
    /// <param name="map">The text run map.</param>
	/// <returns>The bounding rectangle</returns>
	public RectangleF GetBoundsFor(TextRunMap map)
	{
		// The map argument is not used; each line is measured with a new TextRunMap.
		RectangleF bounds = new RectangleF();

		for (var index = 0; index < this.simpleLines.Length; index++)
		{
            // The return value is discarded; only the call is made.
            this.simpleLines[index].GetCount();
            var rect = this.simpleLines[index].GetBoundsFor(new TextRunMap());
			// The first non-degenerate rectangle is taken as the start; later ones are united
			// with it.
			if ((bounds.Height <= 0.0f) && (bounds.Width <= 0.0f))
				bounds = rect;
			else
				bounds = RectangleF.Union(bounds, rect);
		}

		return bounds;
	}

    /// <summary>
	/// A bounding rectangle
	/// </summary>
	[SpecialName]
	public RectangleF GetTotalBounds()
	{
		// declare a return value
		RectangleF boundsToReturn = new RectangleF();

		// loop through all simple lines
		for (var index = 0; index < this.simpleLines.Length; index++)
		{
			// obtain a bounding rectangle of the current simple line
			RectangleF simpleLineBounds = this.simpleLines[index].GetTotalBounds();

			// update a bounding rectangle of a contour
			if (boundsToReturn.IsEmpty)
                boundsToReturn = simpleLineBounds;
			else
                boundsToReturn = RectangleF.Union(boundsToReturn, simpleLineBounds);
		}

		// a return value
		return boundsToReturn;
	}

	/// <summary>
	/// Duplicate the path
	/// </summary>
	[SpecialName]
	public GraphicsPath GetOutlineAll()
	{
		// create a return value
		var pathToReturn = new GraphicsPath();

		// loop through all simple contours
		for (var count = 0; count < this.simpleLines.Length; count++)
        {
            // duplicate the contour
            var simpleLinePath = this.simpleLines[count].GetOutlineAll();

            // connect a duplication of the contour with a return value
            pathToReturn.AddPath(simpleLinePath, false);
        }

        // a return value
		return pathToReturn;
	}

    /// <summary>
	/// A bounding rectangle
	/// </summary>
	[SpecialName]
	public RectangleF GetClipBounds()
	{
		// declare a return value
		RectangleF boundsToReturn = new RectangleF();

		// loop through all simple lines
		for (var index = 0; index < this.simpleLines.Length; index++)
        {
            // obtain a bounding rectangle of the current simple line
            RectangleF simpleLineBounds = this.simpleLines[index].GetClipBounds();

            // update a bounding rectangle of a contour
            if (boundsToReturn.IsEmpty)
                boundsToReturn = simpleLineBounds;
            else
                boundsToReturn = RectangleF.Union(boundsToReturn, simpleLineBounds);
        }

        // a return value
		return boundsToReturn;
	}

    /// <summary>
    /// Composite paths report no font.
    /// </summary>
    [SpecialName]
    public ITypeface GetFont()
    {
        return null;
    }

    /// <summary>
	/// Return the index of the simple line by relation to the overall index in the contour.
	/// </summary>
	/// <param name="index">Source index</param>
	/// <returns>Index of the simple line or -1 if index is wrong.</returns>
	internal int FindChildIndex(int index)
	{
		// index == totalCount is allowed and maps to the last line, which matches the extra point
		// on the last length.
		if (index > this.totalCount) return -1;
		// With no lines this returns -1, which callers treat as a missing index.
		if (index == this.totalCount) return this.simpleLines.Length - 1;
		for (var count = 0; count < this.lengths.Length; count++)
		{
			// Lines are tested in order, so the first whose span still holds the index wins; a
			// negative index maps to line 0.
			if ((index - this.offsets[count]) < this.lengths[count])
				return count;
        }

        return -1;
	}

	/// <summary>
	/// Return the total number of points in the contour
	/// </summary>
	/// <value>The number of points</value>
	[SpecialName]
	public int GetCount()
	{
		return this.totalCount;
	}
}

#endregion
