using Point = System.Drawing.Point;


/// <summary>
/// Implements a variable-size list that uses point as its elements.
/// </summary>
internal sealed class PointList3
{
    //////////////////////////////////////////////////////////////
    #region Constructors
    /// <overloads>
    ///		<summary>
    ///			Initializes a new instance of the <see cref="PointList3"/> class.
    ///		</summary>
    /// </overloads>
    /// <summary>
    ///		Initializes a new instance of the <see cref="PointList3"/>
    ///		class that is empty. <c>capacity</c> is set to <c>0</c>.
    ///	</summary>
    /// 
    /// <seealso cref="Clear()">See also the Clear method</seealso>
    public PointList3()
    {
        mItems = EmptyArray;
    }

    /// <summary>
    ///		Initializes a new instance of the <see cref="PointList3"/> class 
    ///		that is empty and has a certain specified initial <paramref name="capacity"/>.
    /// </summary>
    /// <param name="capacity">
    ///		The number of elements that the new <see cref="PointList3"/>
    ///		can initially hold.
    /// </param>
    /// 
    /// <exception cref="ArgumentOutOfRangeException">specified initial <paramref name="capacity"/> is less then <c>0</c></exception> 
    public PointList3(int capacity)
    {
        ArgumentGuard.RequireNonNegative(capacity, "capacity");

        mItems = new Point[capacity];
    }

    /// <summary>
    ///		Initializes a new instance of the <see cref="PointList3"/> class
    ///		that contains a copy of the <paramref name="values"/> array.
    /// </summary>
    /// <param name="values">
    ///		Array whose elements are copied to the new list.
    /// </param>
    /// <exception cref="ArgumentNullException">
    ///		<paramref name="values"/> is <b>null</b> reference.
    ///	</exception>
    public PointList3(Point[] values) : this(values, true)
    {
    }

    /// <summary>
    ///		Helper constructor that can avoid copying of the 
    ///		<paramref name="values"/> array.
    /// </summary>
    /// <param name="values">
    ///		Array that is wrapped by the new list or copied to the new list.
    /// </param>
    /// <param name="copy">
    ///		If <c>true</c> then <paramref name="values"/> is copied;
    ///		otherwise <paramref name="values"/> is simply wrapped.
    ///	</param>
    /// <exception cref="ArgumentNullException">
    ///		<paramref name="values"/> is <b>null</b> reference.
    ///	</exception>
    public PointList3(Point[] values, bool copy)
    {
        ArgumentGuard.Require(values, "values");

        mCount = values.Length;
        if (copy)
        {
            // create a copy of the array
            mItems = new Point[mCount];
            values.CopyTo(mItems, 0);
        }
        else
        {
            // simply store reference to the array
            mItems = values;
        }
    }

    /// <summary>
    ///		Initializes a new instance of the <see cref="PointList3"/>
    ///		class that is initialized by copying the specified <paramref name="values"/> .
    ///	</summary>
    /// 
    /// <param name="values"> 
    ///   The <see cref="PointList3"/> object from which to 
    ///   copy elements to the new list.
    ///	</param>
    ///	
    /// <exception cref="ArgumentNullException">
    ///		<paramref name="values"/> is <b>null</b> reference.
    ///	</exception>
    public PointList3(PointList3 values)
    {
        ArgumentGuard.Require(values, "values");

        mItems = values.ToArray();
        mCount = values.mCount;
    }
    #endregion


    //////////////////////////////////////////////////////////////
    #region Public static methods
    private static readonly Point[] EmptyArray = new Point[0];

    /// <summary>
    ///		Factory method that creates list with capacity of <c>16</c>.
    /// </summary>
    public static PointList3 CreateDefault()
    {
        return new PointList3(16);
    }
    #endregion


    //////////////////////////////////////////////////////////////
    #region Public methods
    // --- Add ---
    // single value

    /// <summary>
    ///		Adds an specified <paramref name="value"/> with the end of this list.
    /// </summary>
    /// <param name="value">
    ///		The point to be added to the end of this list.
    ///	</param>
    ///	
    /// <seealso cref="AddRange(Point[])">See also the AddRange method that supports adding single value by enclosing in array</seealso>
    /// <seealso cref="AppendList(PointList3)">See also the AppendList method that supports adding another list</seealso>
    /// <seealso cref="Insert(int, Point)">See also the Insert method that supports adding into certain position</seealso>
    public void Add(Point value)
    {
        EnsureCapacity(mCount + 1);
        mItems[mCount++] = value;
    }

    /// <param name="values">
    ///  The array whose elements should be added 
    ///  to the end of this list.
    /// </param>
    /// <seealso cref="Add(Point)">See also the Add method that supports adding single value</seealso>   
    /// <seealso cref="AppendList(PointList3)">See also the AppendList method that supports adding another list</seealso>
    /// <seealso cref="InsertRange(int, Point[])">See also the InsertRange method that supports adding in into certain position</seealso>
    /// <exception cref="ArgumentNullException">
    ///		<paramref name="values"/> is <b>null</b>.
    ///	</exception>
    public void AddRange(Point[] values)
    {
        InsertRange(mCount, values);
    }

    /// <summary>
    ///		Adds list of point to the end of this <see cref="PointList3"/>.
    ///	</summary>
    ///	
    /// <param name="values">
    ///		<see cref="PointList3"/> whose elements should be added 
    ///		to the end of this list.
    ///	</param>
    /// <seealso cref="Add(Point)">See also the Add method that supports adding single value</seealso> 
    /// <seealso cref="AddRange(Point[])">See also the AddRange method that supports adding array</seealso>
    /// <seealso cref="InsertList(int, PointList3)">See also the InsertList method that supports adding in into certain position</seealso>
    /// <exception cref="ArgumentNullException">
    ///		<paramref name="values"/> is <b>null</b>.
    ///	</exception>
    public void AppendList(PointList3 values)
    {
        InsertList(mCount, values);
    }

    // helpers

    private void CheckIndex(int index)
    {
        ArgumentGuard.Require(index, 0, mCount - 1, "index");
    }

    private void CheckInsertIndex(int index)
    {
        ArgumentGuard.Require(index, 0, mCount, "index");
    }

    private void CheckRange(int startIndex, int count)
    {
        ArgumentGuard.RequireNonNegative(startIndex, "index");
        ArgumentGuard.RequireNonNegative(count, "count");

        if (startIndex + count > mCount)
            throw new System.ArgumentException("startIndex + count should less or equal to Count");
    }

    // --- Clear ---

    /// <summary>
    /// Removes all elements from this list. 
    /// <c>Count</c> is set to <c>0</c>.
    /// </summary>
    public void Clear()
    {
        System.Array.Clear(mItems, 0, mCount);
        mCount = 0;
    }

    // --- Contains ---

    /// <param name="value">
    ///		The value to locate in this list.
    ///	</param>
    /// <returns>
    ///		<b>true</b> if <paramref name="value"/> is found in this list; 
    ///		otherwise, <b>false</b>.
    ///	</returns>
    /// <seealso cref="IndexOf(Point)">See also the IndexOf method that locates value</seealso>
    /// <seealso cref="LastIndexOf(Point)">See also the LastIndexOf method that locates value from end</seealso>
    public bool Contains(Point value)
    {
        if (mCount == 0)
            return false;

        return IndexOf(value) >= 0;
    }

    // --- CopyTo ---
    // to array

    /// <summary>
    ///		Copies the entire list to a compatible one-dimensional array, 
    ///		starting at the beginning of the target array.
    /// </summary>
    ///	<param name="array">
    ///		The one-dimensional <b>Array</b> that is the destination 
    ///		of the elements copied from this list. The 
    ///		array must have zero-based indexing.
    ///	</param>
    ///	
    /// <exception cref="ArgumentNullException">
    ///		<paramref name="array"/> is <c>null</c> reference.
    ///	</exception>
    ///	<exception cref="ArgumentException">
    ///		The number of elements in this list is greater than the available space 
    ///		in the destination array.
    ///	</exception>
    public void CopyTo(Point[] array)
    {
        CopyToAt(array, 0);
    }

    /// <summary>
    ///		Copies the entire list to a compatible
    ///		one-dimensional array, starting at the specified index 
    ///		of the target array.
    /// </summary>
    ///	<param name="array">
    ///		The one-dimensional <b>Array</b> that is the destination
    ///		of the elements copied from this list. The 
    ///		array must have zero-based indexing.
    ///	</param>
    ///	<param name="index">
    ///		The zero-based index of the element in <paramref name="array"/>
    ///		at which copying begins.
    ///	</param>
    ///	
    /// <exception cref="ArgumentNullException">
    ///		<paramref name="array"/> is <c>null</c> reference.
    ///	</exception>
    ///	<exception cref="ArgumentException">
    ///		The number of elements in this list is greater than the available space 
    ///		in the destination array.
    ///	</exception>
    public void CopyToAt(Point[] array, int index)
    {
        System.Array.Copy(mItems, 0, array, index, mCount);
    }

    // to array a part of list

    /// <summary>
    ///		Copies a range of elements from this list to a compatible
    ///		one-dimensional array, starting at the specified index of the
    ///		target array.
    /// </summary>
    /// <param name="index">
    ///		The zero-based index at which copying begins.
    ///	</param>
    ///	<param name="array"> 
    ///		The one-dimensional <b>Array</b> that is the destination
    ///		of the elements copied from this list. The 
    ///		array must have zero-based indexing.
    ///	</param>
    ///	<param name="arrayIndex"> 
    ///		The zero-based index in <paramref name="array"/>
    ///		at which copying begins.
    ///	</param>
    ///	<param name="count"> 
    ///		The number of elements to copy.
    ///	</param>
    ///	
    /// <exception cref="ArgumentNullException">
    ///		<paramref name="array"/> is <c>null</c> reference.
    /// </exception>
    ///	<exception cref="ArgumentException">
    ///	<para>
    ///		The range specified for copying is exceeds the list.
    ///	</para>
    ///	<para>
    ///		The number of resulting elements is greater than the available space 
    ///		in the <paramref name="array"/>.
    ///	</para>
    ///	</exception>
    public void CopyToArrayRange(int index, Point[] array, int arrayIndex, int count)
    {
        CheckRange(index, count);
        System.Array.Copy(mItems, index, array, arrayIndex, count);
    }

    private void EnsureCapacity(int min)
    {
        if (mItems.Length >= min)
            return;

        int capacity = mItems.Length == 0 ? 4 : mItems.Length * 2;
        if (capacity < min)
            capacity = min;

        SetCapacity(capacity);
    }

    // --- GetRange ---

    /// <summary>
    ///		Gets a list of points representing the range of elements in the
    ///		source list. 
    ///	</summary>
    ///	<param name="index">
    ///		The zero-based index from which the range begins.
    /// </param>
    /// <param name="count">
    ///		The number of elements to include in the resulting range.
    ///	</param>
    ///	<returns>
    ///		List of points representing the specified range of elements
    ///		in the source list.
    ///	</returns>
    /// <remarks>
    ///		This method doesn't delete the resulting elements from 
    ///		source list.
    ///	</remarks>
    ///	
    /// <exception cref="ArgumentException">
    ///		The range specified for copying is exceeds the list.
    ///	</exception>
    public PointList3 GetRange(int index, int count)
    {
        CheckRange(index, count);

        PointList3 result = new PointList3(count);
        System.Array.Copy(mItems, index, result.mItems, 0, count);
        result.mCount = count;
        return result;
    }

    // --- IndexOf ---

    /// <param name="value">
    ///		The value to locate in this list.
    ///	</param>
    /// <returns>
    ///	<para>
    ///		The zero-based index of the first occurrence of <paramref name="value"/> 
    ///		within the entire list.
    ///	</para>
    ///	<para>
    ///		-1, if <paramref name="value"/> is not found.
    ///	</para>
    ///	</returns>
    /// <remarks>
    ///		This method uses equality operator for testing the equality
    ///		of the searched element and <paramref name="value"/>.
    ///	</remarks>
    public int IndexOf(Point value)
    {
        return IndexOfFrom(value, 0);
    }

    /// <remarks>
    ///		This method uses equality operator for testing the equality
    ///		of the searched element and <paramref name="value"/>.
    ///	</remarks>
    /// <param name="value">
    ///		The value to locate in this list.
    ///	</param>
    /// <param name="startIndex">
    ///		The zero-based starting index of the search. <c>0</c> is valid
    ///		in an empty list.
    ///	</param>
    /// <returns>
    ///	<para>
    ///		The zero-based index of the first occurrence of <paramref name="value"/> 
    ///		within the range of elements in this list that extends from <paramref name="startIndex"/>
    ///		to the last element.
    ///	</para>
    ///	<para>
    ///		-1, if <paramref name="value"/> is not found.
    ///	</para>
    ///	</returns>
    ///	
    /// <exception cref="ArgumentOutOfRangeException">
    ///		<paramref name="startIndex"/> is negative or greater than <c>Count</c>.
    /// </exception>
    public int IndexOfFrom(Point value, int startIndex)
    {
        return IndexOfRange(value, startIndex, mCount - startIndex);
    }

    /// <remarks>
    ///		This method uses equality operator for testing the equality
    ///		of the searched element and <paramref name="value"/>.
    ///	</remarks>
    /// <param name="value">
    ///		The value to locate in this list.
    ///	</param>
    /// <param name="startIndex">
    ///		The zero-based starting index of the search. <c>0</c> is valid
    ///		in an empty list.
    ///	</param>
    /// <param name="count">
    ///		The number of elements in the section to search.
    ///	</param>
    /// <returns>
    ///	<para>
    ///		The zero-based index of the first occurrence of <paramref name="value"/> 
    ///		within the range of elements in this list that extends from <paramref name="startIndex"/>
    ///		and contains the specified number of elements..
    ///	</para>
    ///	<para>
    ///		-1, if <paramref name="value"/> is not found.
    ///	</para>
    ///	</returns>
    ///	
    /// <exception cref="ArgumentException">
    /// <para>
    ///		<paramref name="startIndex"/> is negative or greater than count.
    ///	</para>
    ///	<para>
    ///		<paramref name="count"/> is negative or startIndex + count specified a range that exceeds the list.
    ///	</para>
    ///	</exception>
    public int IndexOfRange(Point value, int startIndex, int count)
    {
        CheckRange(startIndex, count);
        return System.Array.IndexOf(mItems, value, startIndex, count);
    }

    // --- Insert ---

    /// <summary>
    ///		Inserts an element into this list at the specified <paramref name="index"/>.
    ///	</summary>
    /// <param name="index">
    ///		The zero-based index at which <paramref name="value"/> should be inserted.
    ///	</param>
    ///	<param name="value">
    ///		The <b>point</b> to insert.
    ///	</param>
    ///	
    /// <exception cref="ArgumentOutOfRangeException">
    ///		<paramref name="index"/> is less than <c>0</c>.
    ///	</exception>
    ///	<exception cref="ArgumentOutOfRangeException">
    ///		<paramref name="index"/> is greater than <b>Count</b>.
    ///	</exception>
    /// <seealso cref="Add(Point)">See also the Add method that supports adding on end</seealso>
    /// <seealso cref="InsertRange(int, Point[])">See also the InsertRange method that supports inserting array</seealso>
    /// <seealso cref="InsertList(int, PointList3)">See also the InsertList method that supports inserting another list</seealso>
    public void Insert(int index, Point value)
    {
        CheckInsertIndex(index);

        EnsureCapacity(mCount + 1);
        if (index < mCount)
        {
            System.Array.Copy(mItems, index, mItems, index + 1, mCount - index);
        }

        mItems[index] = value;
        mCount++;
    }

    /// <summary>
    ///		Inserts the elements of <paramref name="values"/> array 
    ///		into this list at the specified <paramref name="index"/>.
    ///	</summary>
    /// <param name="index">
    ///		The zero-based index at which the new elements
    ///		should be inserted.
    ///	</param>
    ///	<param name="values"> 
    ///		The array whose elements should be inserted
    ///		into this list.
    ///	</param>
    ///	
    /// <exception cref="ArgumentNullException">
    ///		<paramref name="values"/> is a <b>null</b> reference.
    ///	</exception>
    ///	<exception cref="ArgumentOutOfRangeException">
    ///		<paramref name="index"/> is less than <c>0</c>.
    ///	</exception>
    ///	<exception cref="ArgumentOutOfRangeException">
    ///		<paramref name="index"/> is greater than <b>Count</b>.
    ///	</exception>
    /// <seealso cref="Add(Point)">See also the Add method that supports adding on end</seealso>
    /// <seealso cref="Insert(int, Point)">See also the Insert method that supports inserting single item</seealso>
    /// <seealso cref="InsertList(int, PointList3)">See also the InsertList method that supports inserting another list</seealso>
    public void InsertRange(int index, Point[] values)
    {
        ArgumentGuard.Require(values, "values");
        InsertArray(index, values, values.Length);
    }

    /// <summary>
    ///		Inserts the elements of <paramref name="values"/> list 
    ///		into this list at the specified <paramref name="index"/>.
    ///	</summary>
    /// <param name="index">
    ///		The zero-based index at which the new elements
    ///		should be inserted.
    ///	</param>
    ///	<param name="values">
    ///		<see cref="PointList3"/> from which elements will be
    ///		inserted into this list.
    ///	</param>
    ///	
    /// <exception cref="ArgumentNullException">
    ///		<paramref name="values"/> is a <b>null</b> reference.
    ///	</exception>
    ///	<exception cref="ArgumentOutOfRangeException">
    ///		<paramref name="index"/> is less than <c>0</c>.
    ///	</exception>
    ///	<exception cref="ArgumentOutOfRangeException">
    ///		<paramref name="index"/> is greater than <b>Count</b>.
    ///	</exception>
    /// <seealso cref="Add(Point)">See also the Add method that supports adding on end</seealso>
    /// <seealso cref="InsertRange(int, Point[])">See also the InsertRange method that supports inserting array</seealso>
    public void InsertList(int index, PointList3 values)
    {
        ArgumentGuard.Require(values, "values");
        InsertArray(index, values.mItems, values.mCount);
    }

    // internal method

    private void InsertArray(int index, Point[] values, int count)
    {
        CheckInsertIndex(index);

        if (count == 0)
            return;

        EnsureCapacity(mCount + count);
        if (index < mCount)
        {
            System.Array.Copy(mItems, index, mItems, index + count, mCount - index);
        }

        if (mItems == values)
        {
            System.Array.Copy(mItems, 0, mItems, index, index);
            System.Array.Copy(mItems, index + count, mItems, index * 2, mCount - index);
        }
        else
        {
            System.Array.Copy(values, 0, mItems, index, count);
        }

        mCount += count;
    }

    // --- LastIndexOf ---

    /// <param name="value">
    ///		The value to locate in this list.
    ///	</param>
    /// <returns>
    ///	<para>
    ///		The zero-based index of the last occurrence of <paramref name="value"/> 
    ///		within the entire this list.
    ///	</para>
    ///	<para>
    ///		-1, if <paramref name="value"/> is not found.
    ///	</para>
    ///	</returns>
    /// <remarks>
    ///		This method uses equality operator for testing the equality
    ///		of the searched element and <paramref name="value"/>.
    ///	</remarks>
    public int LastIndexOf(Point value)
    {
        if (mCount == 0)
            return -1;

        return LastIndexOfFrom(value, mCount - 1);
    }

    /// <remarks>
    ///		This method uses equality operator for testing the equality
    ///		of the searched element and <paramref name="value"/>.
    ///	</remarks>
    /// <param name="value">
    ///		The value to locate in this list.
    ///	</param>
    /// <param name="startIndex">
    ///		The zero-based starting index of the search.
    ///	</param>
    /// <returns>
    ///	<para>
    ///		The zero-based index of the last occurrence of <paramref name="value"/> 
    ///		within the range of elements in this list that extends from the first
    ///		element to <paramref name="startIndex"/>.
    ///	</para>
    ///	<para>
    ///		-1, if <paramref name="value"/> is not found.
    ///	</para>
    ///	</returns>
    ///	
    /// <exception cref="ArgumentOutOfRangeException">
    ///		<paramref name="startIndex"/> is outside the range of valid indexes for this list.
    ///	</exception>
    public int LastIndexOfFrom(Point value, int startIndex)
    {
        return LastIndexOfRange(value, startIndex, startIndex + 1);
    }

    /// <remarks>
    ///		This method uses equality operator for testing the equality
    ///		of the searched element and <paramref name="value"/>.
    ///	</remarks>
    /// <param name="value">
    ///		The value to locate in this list.
    ///	</param>
    /// <param name="startIndex">
    ///		The zero-based starting index of the search.
    ///	</param>
    /// <param name="count">
    ///		The number of elements in the section to search.
    ///	</param>
    /// <returns>
    ///	<para>
    ///		The zero-based index of the last occurrence of <paramref name="value"/> 
    ///		within the range of elements in this list that contains the specified 
    ///		number of elements and ends at <paramref name="startIndex"/>.
    ///	</para>
    ///	<para>
    ///		-1, if <paramref name="value"/> is not found.
    ///	</para>
    ///	</returns>
    ///	
    /// <exception cref="ArgumentOutOfRangeException">
    ///		<paramref name="startIndex"/> is outside the 
    ///		range of valid indexes for this list.
    ///	</exception>
    ///	<exception cref="ArgumentException">
    ///		<paramref name="count"/> is less than <c>0</c> or specifies a range that 
    ///		extends before the index of the first element in this list that contains the 
    ///		specified number of elements and ends at <paramref name="startIndex"/>.
    ///	</exception>
    public int LastIndexOfRange(Point value, int startIndex, int count)
    {
        CheckIndex(startIndex);

        int index = mCount - 1 - startIndex;
        CheckRange(index, count);

        return System.Array.LastIndexOf(mItems, value, startIndex, count);
    }

    // --- Remove ---

    /// <summary>
    ///		Removes the first occurrence of specific <paramref name="value"/> 
    ///		from this list. Returns <b>true</b> if removed successfully.
    ///	</summary>
    /// <param name="value">
    ///		The point to remove from this list.
    ///	</param>
    ///	<returns>
    ///		<b>true</b> if removed successfully; otherwise, <b>false</b>.
    ///	</returns>
    public bool Remove(Point value)
    {
        int index = IndexOf(value);
        if (index >= 0)
        {
            RemoveAt(index);
            return true;
        }

        return false;
    }

    // --- RemoveAt ---

    /// <summary>
    ///		Removes the element at the specified <paramref name="index"/> of this list.
    ///	</summary>
    ///	<param name="index">
    ///		The zero-based index of the element to remove.
    ///	</param>
    ///	
    /// <exception cref="ArgumentOutOfRangeException">
    ///		<paramref name="index"/> is outside the range of valid indexes for this list.
    ///	</exception>
    public void RemoveAt(int index)
    {
        CheckIndex(index);

        mCount--;
        if (index < mCount)
        {
            System.Array.Copy(mItems, index + 1, mItems, index, mCount - index);
        }

        mItems[mCount] = DefaultPoint;
    }

    // --- RemoveRange ---

    /// <summary>
    ///		Removes a range of points from this list.
    ///	</summary>
    ///	<param name="index">
    ///		The zero-based starting index of the range of
    ///		points to remove.
    ///	</param>
    ///	<param name="count">
    ///		The number of points to remove.
    ///	</param>
    ///	
    /// <exception cref="ArgumentException">
    ///	<para>
    ///		<paramref name="index"/> is outside the range of valid indexes for this list.
    ///	</para>
    ///	<para>
    ///		<paramref name="count"/> is less then <c>0</c> or <paramref name="index"/> + 
    ///		<paramref name="count"/> succeeds the last element of this list.
    ///	</para>
    ///	</exception>
    public void RemoveRange(int index, int count)
    {
        // the method checks index and count
        CheckRange(index, count);

        if (count == 0)
            return;

        mCount -= count;
        if (index < mCount)
        {
            System.Array.Copy(mItems, index + count, mItems, index, mCount - index);
        }

        System.Array.Clear(mItems, mCount, count);
    }

    // --- Reverse ---

    /// <summary>
    ///		Reverses the order of the elements in the entire list.
    ///	</summary>
    public void ReverseAll()
    {
        Reverse(0, mCount);
    }

    /// <summary>
    ///		Reverses the order of the elements in the specified range.
    ///	</summary>
    /// <param name="index">
    ///		The zero-based starting index of the range to reverse.
    ///	</param>
    /// <param name="count">
    ///		The number of elements in the range to reverse.
    ///	</param>
    ///	
    /// <exception cref="ArgumentException">
    ///	<para>
    ///		<paramref name="index"/> is outside the range of valid indexes for this list.
    ///	</para>
    ///	<para>
    ///		<paramref name="count"/> is less then <c>0</c> or <paramref name="index"/> + 
    ///		<paramref name="count"/> succeeds the last element of this list.
    ///	</para>
    ///	</exception>
    public void Reverse(int index, int count)
    {
        CheckRange(index, count);
        System.Array.Reverse(mItems, index, count);
    }

    /// <summary>
    ///		Copies the elements of <b>List</b> to a new array.
    ///	</summary>
    ///	<returns>
    ///		An array containing copies of the elements of the list.
    ///	</returns>
    public Point[] ToArray()
    {
        Point[] result = new Point[mCount];
        System.Array.Copy(mItems, 0, result, 0, mCount);
        return result;
    }

    public override string ToString()
    {
        System.Text.StringBuilder str = new System.Text.StringBuilder();
        for (int i = 0; i < mCount; i++)
        {
            if (i != 0)
                str.Append(' ');

            str.Append(mItems[i]);
        }

        return str.ToString();
    }
    #endregion

    #region Public capacity management methods

    /// <summary>
    ///		Trims the capacity to be equals to <c>Count</c>, 
    ///		if <c>Count</c> is less than 90% of capacity. This method can be 
    ///		used to minimize a list's memory overhead if 
    ///		no new elements will be added to this list.
    ///	</summary>
    public void TrimExcess()
    {
        int threashold = (int)(mItems.Length * .9);

        if (mCount < threashold)
        {
            SetCapacity(mCount);
        }
    }

    /// <summary>
    ///		Gets the number of elements that the list can contain.
    ///	</summary>
    public int GetCapacity()
    {
        return mItems.Length;
    }

    /// <summary>
    ///		Sets the number of elements that the list can contain.
    ///	</summary>
    /// <exception cref="ArgumentOutOfRangeException">
    ///		The capacity is set to a value that is less than <b>Count</b>.
    ///	</exception>
    public void SetCapacity(int value)
    {
        if (value == mItems.Length)
            return;

        ArgumentGuard.RequireNonNegative(value, "value");

        if (value < mCount)
            throw new System.ArgumentOutOfRangeException("value", "Capacity cannot be less than Count");

        if (value > 0)
        {
            Point[] array = new Point[value];
            if (mCount > 0)
            {
                System.Array.Copy(mItems, 0, array, 0, mCount);
            }

            mItems = array;
            return;
        }

        mItems = EmptyArray;
    }

    /// <summary>
    ///		Gets the number of elements actually contained in the list.
    ///	</summary>
    public int GetCount()
    {
        return mCount;
    }
    #endregion

    #region Public index access methods

    /// <summary>
    ///		Gets or sets the the point at the specified <paramref name="index"/>.
    ///	</summary>
    /// <param name="index">
    ///		The zero-based index of the element to get or set.
    ///	</param>
    ///	
    /// <exception cref="ArgumentOutOfRangeException">
    ///		<paramref name="index"/> is outside the range of valid indexes for this list.
    ///	</exception>
    public Point this[int index]
    {
        get
        {
            CheckIndex(index);
            return mItems[index];
        }

        set
        {
            CheckIndex(index);
            mItems[index] = value;
        }
    }

    #endregion 

    #region Public object overrides
    internal bool ContentEquals(PointList3 other)
    {
        if (other == null)
            return false;

        if ((object)this == other)
            return true;

        if (GetCount() != other.GetCount())
            return false;

        for (int i = 0; i < GetCount(); i++)
        {
            if (this[i] != other[i])
                return false;
        }

        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;

        if ((object)this == obj)
            return true;

        if (obj.GetType() != typeof(PointList3))
            return false;

        return ContentEquals((PointList3)obj);
    }

    public override int GetHashCode()
    {
        int result = 0;
        for (int i = 0; i < mCount; i++)
        {
            result = (result * 397) ^ mItems[i].GetHashCode();
        }

        return result;
    }
    #endregion

    //////////////////////////////////////////////////////////////
    #region Fields
    private Point[] mItems;
    private int mCount;
    private static Point DefaultPoint = new Point();
    #endregion
}
