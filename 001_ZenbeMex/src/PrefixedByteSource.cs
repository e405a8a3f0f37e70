/*
 * Pairs an inner lmj source with a private copy of a byte range. The constructor rejects a null
 * source or null bytes, and GetData returns a fresh clone on each call, so callers cannot change
 * the stored bytes.
 */
using System;
internal sealed class PrefixedByteSource : lmj {
private readonly lmj inner;
private readonly byte[] data;
public PrefixedByteSource(lmj innerSource,byte[] bytes) : this (innerSource,bytes,0,bytes.Length) {
}
public PrefixedByteSource(lmj innerSource,byte[] bytes,int offset,int length) {
if(innerSource==null)
throw new ArgumentNullException(StringTable.cgza(1247083252));
if(bytes==null)
throw new ArgumentNullException(StringTable.cgza(1247082334));
inner=innerSource;
data=new byte[length];
Array.Copy(bytes,offset,data,0,length);
}
public byte[] GetData() {
return ((byte[])data.Clone());
}
public lmj GetInner() {
return inner;
}
}
