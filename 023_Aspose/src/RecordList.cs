using System;
using System.Collections.Generic;

/// <summary>Represents a list of records read from a block.</summary>
/// <typeparam name="T0">The record type.</typeparam>
internal sealed class RecordList<T0> : global::BlockBase where T0 : global::StreamRecord, new()
{
	/// <summary>Holds a record list.</summary>
	private global::System.Collections.Generic.List<T0> records;
	
	/// <summary>Initializes a new instance of the <see cref="RecordList{T0}" /> class.</summary>
	/// <param name="position">Block position.</param>
	internal RecordList(long position) : base(position)
	{
		this.records = new global::System.Collections.Generic.List<T0>();
	}
	
	/// <summary>Gets the length.</summary>
	/// <value>The length.</value>
	public int Count() 
	{
		return this.records.Count;
	}
	
	/// <summary>Gets the record at the specified index.</summary>
	/// <param name="index">The index.</param>
	/// <returns>The record.</returns>
	public T0 this[int index] 
	{
		get 
		{
			return this.records[index];
		}
	}
	
	/// <summary>Returns the records as an array.</summary>
	/// <returns>An array of the records.</returns>
	public T0[] ToArray() 
	{
		return this.records.ToArray();
	}
	
	/// <summary>Sets the state after reading data from a stream.</summary>
	/// <param name="stream">The stream.</param>
	internal override void Load(global::RecordWriter6 stream) 
	{
		// The stream is first positioned at this block's start, and the offset table is read from
		// there.
		stream.d(this.civ);
		// Each offset is a 16-bit value relative to the block start, so records must lie within
		// 65535 bytes of it.
		global::System.Collections.Generic.List<global::System.UInt16> offsets = global::BlockBase.d(stream);
		for (int i = 0; i < offsets.Count; ++i) 
		{
			T0 record = new T0();
			// Records are read at absolute positions, so their order follows the offset table
			// rather than their layout in the stream. An empty offset table leaves the list empty.
			record.Read(this.civ + offsets[i], stream);
			this.records.Add(record);
		}
	}
}
