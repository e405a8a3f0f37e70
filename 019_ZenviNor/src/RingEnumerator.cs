/*
 * Abstract cursor over a ChunkedBuffer that keeps a long index and the item array of the chunk
 * holding it; subclasses move the index in MoveNext and Reset, then call LoadSegment so Current
 * and Write use the right chunk.
 */
using System;using System.Collections.Generic;using System.Linq;using System.Collections;using System.Runtime.CompilerServices;using System.Threading;



/// <summary>
/// LoadSegment picks chunk index / ChunkSize and slots use index % ChunkSize (ChunkSize 4, index 9
/// gives chunk 2, slot 1). An out-of-range index clears the array, so Current returns the default
/// and Write does nothing.
/// </summary>
internal abstract class RingEnumerator<T0>:IEnumerator<T0>,IDisposable,IEnumerator
{protected readonly ChunkedBuffer<T0>ring;private readonly bool readOnly;private long index;private T0[]buffer;protected RingEnumerator(ChunkedBuffer<T0>source,bool isReadOnly){ring=source;readOnly=isReadOnly;}public long GetIndex(){return index;}protected void SetIndex(long value){index=value;}public T0 Current{get{if(GetBuffer()==null){return ring.GetDefault();}return GetBuffer()[GetIndex()%ring.ChunkSize];}}public void Write(T0 value){if(readOnly){throw new NotSupportedException(ResourceStrings2.GetString(-923761389));}if(GetBuffer()!=null){GetBuffer()[GetIndex()%ring.ChunkSize]=value;}}object IEnumerator.Current{get{return Current;}}protected T0[]GetBuffer(){return buffer;}protected void SetBuffer(T0[]value){buffer=value;}public void Dispose(){}protected void LoadSegment(){if(GetIndex()<0||GetIndex()>=ring.GetLength()){SetBuffer(null);return;}int num=(int)(GetIndex()/ring.ChunkSize);ChunkBuffer<T0>section=ring.Chunks[num];if(readOnly){ring.Chunks.bkzf(section,num);}else{ring.Chunks.__n0e14770a53f69d547d4294ef(section,num);}SetBuffer(section.get_Items());}public abstract bool MoveNext();public abstract void Reset();
}
