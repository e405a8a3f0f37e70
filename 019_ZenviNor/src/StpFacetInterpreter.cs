/*
 * Reads triangular facets one at a time from a binary stream laid out as an 80-byte header, a
 * 4-byte facet count and then 50-byte facet records. Init stores the decoder and puts the read
 * position just past the header and count. Each TryGetNext call checks the stream length against
 * the count, reads the next record while advancing the position, and slices it into a normal,
 * three vertices and a packed colour. The count and the stream length are read on first use and
 * cached in fields. A short read or a failed check makes TryGetNext return false with a null
 * facet.
 */
using ZenviNor.FileFormats.Stp.StpLibrary.Core.Interfaces.InterpreterFactory;
using ZenviNor.FileFormats.Stp.StpLibrary.Core.Models;
using System;
internal sealed class StpFacetInterpreter:IStpInterpreterStrategy {

	/// <summary>
	/// Zero means not yet read, so a stream whose stored count is zero has it read again on every
	/// call.
	/// </summary>
	private int facetCount=0;
	/// <summary>
	/// Zero means the length has not yet been asked of the decoder.
	/// </summary>
	private long streamLength=0;
	/// <summary>
	/// Byte offset of the next record; Init sets it to 84.
	/// </summary>
	private int position=0;
	private IStreamDecoder decoder;
	public int ParameterCount {
		get{
			return 1;
		}
	}
	private int GetHeaderSize(){
		return 80;
	}
	/// <summary>
	/// 50 = 12 bytes of normal (three floats) + 36 bytes of vertices (three times three floats) + 2
	/// bytes of colour.
	/// </summary>
	private int GetFacetSize(){
		return 50;
	}
	/// <summary>
	/// The colour word holds blue in bits 0-4, green in bits 5-9, red in bits 10-14 and a flag in
	/// bit 15, which the masks and shifts below select.
	/// </summary>
	private int GetFlagShift(){
		return 15;
	}
	private int GetRedShift(){
		return 10;
	}
	private ushort GetRedMask(){
		return 31744;
	}
	private int GetGreenShift(){
		return 5;
	}
	private ushort GetGreenMask(){
		return 992;
	}
	private int GetBlueShift(){
		return 0;
	}
	private ushort GetBlueMask(){
		return 31;
	}
	private int GetCountSize(){
		return 4;
	}
	private int GetNormalComponentSize(){
		return 4;
	}
	private int GetNormalComponentCount(){
		return 3;
	}
	private int GetVertexComponentSize(){
		return 4;
	}
	private int GetColorSize(){
		return 2;
	}
	private int GetVertexSize(){
		return GetVertexComponentSize()*GetVertexComponentCount();
	}
	private int GetVertexCount(){
		return 3;
	}
	private int GetVertexComponentCount(){
		return 3;
	}
	private int GetFacetCount(){
		return facetCount;
	}
	private void SetFacetCount(int value){
		facetCount=value;
	}
	private long GetStreamLength(){
		return streamLength;
	}
	private void SetStreamLength(long value){
		streamLength=value;
	}
	private int GetPosition(){
		return position;
	}
	private void SetPosition(int value){
		position=value;
	}
	private IStreamDecoder GetDecoder(){
		return decoder;
	}
	private void SetDecoder(IStreamDecoder value){
		decoder=value;
	}
	/// <summary>
	/// Scores 1 when the header string is exactly 80 characters long, otherwise 0.
	/// </summary>
	public int VerifyFileHeader(string a){
		int score=0;
		if(IsHeaderLength(a)){
			score++;
		}
		return score;
	}
	/// <summary>
	/// Must precede TryGetNext, since every read fails while the decoder is null.
	/// </summary>
	public void Init(IStreamDecoder a,IBinaryStringParser b){
		SetPosition(GetHeaderSize()+GetCountSize());
		SetDecoder(a);
	}
	/// <summary>
	/// The position moves forward as soon as the record's bytes are read, so a record that fails a
	/// later step is still consumed.
	/// </summary>
	public bool TryGetNext(out TriangularFacet a){
		if(TryReadFacetCount()==false){
			a=null;
			return false;
		}
		int index;
		VertexDataUnit[] vertices;
		byte[] facetBytes;
		if(TryReadFacetBytes(out facetBytes)==false){
			a=null;
			return false;
		}
		byte[][] normalParts;
		if(TrySplitNormal(facetBytes,out normalParts)==false){
			a=null;
			return false;
		}
		NormalDataUnit normal;
		if(TryReadNormal(normalParts,out normal)==false){
			a=null;
			return false;
		}
		byte[][] vertexParts;
		if(TrySplitVertices(facetBytes,out vertexParts)==false){
			a=null;
			return false;
		}
		vertices=new VertexDataUnit[GetVertexCount()];
		for(index=0;index<GetVertexCount();index++){
			if(TryReadVertex(vertexParts[index],out vertices[index])==false){
				a=null;
				return false;
			}
		}
		// Built before the colour is read; a colour failure discards it.
		a=new TriangularFacet{Normal=normal,Vertex1=vertices[0],Vertex2=vertices[1],Vertex3=vertices[2]};
		byte[] colorBytes;
		if(TryGetColorBytes(facetBytes,out colorBytes)==false){
			a=null;
			return false;
		}
		ColorDataUnit color;
		if(TryReadColor(colorBytes,out color)==false){
			a=null;
			return false;
		}
		a.ColorData=color;
		return true;
	}
	private bool TryReadColor(byte[] bytes,out ColorDataUnit color){
		ushort blue,green;
		if(bytes.Length!=GetColorSize()){
			color=null;
			return false;
		}
		// Read in the machine's byte order. Example: 0x8421 gives blue 1, green 1, red 1 and flag
		// true.
		ushort packed=BitConverter.ToUInt16(bytes,0);
		blue=(ushort)(packed&GetBlueMask());
		blue=(ushort)(blue>>GetBlueShift());
		green=(ushort)(packed&GetGreenMask());
		green>>=GetGreenShift();
		ushort red=(ushort)(packed&GetRedMask());
		red>>=GetRedShift();
		// Shifting out the 15 low bits leaves only bit 15, so flag is 0 or 1.
		ushort flag=(ushort)(packed>>GetFlagShift());
		ColorDataUnit result=new ColorDataUnit();
		result.SetFlag(flag==1);
		result.SetBlue((byte)blue);
		result.SetGreen((byte)green);
		result.SetRed((byte)red);
		color=result;
		return true;
	}
	private bool TryGetColorBytes(byte[] facetBytes,out byte[] colorBytes){
		if(facetBytes.Length<GetNormalComponentCount()*GetNormalComponentSize()+GetVertexCount()*GetVertexSize()+GetColorSize()){
			colorBytes=null;
			return false;
		}
		colorBytes=new byte[GetColorSize()];
		// Colour starts at offset 48, right after the normal and the three vertices.
		Array.Copy(facetBytes,GetNormalComponentCount()*GetNormalComponentSize()+GetVertexCount()*GetVertexSize(),colorBytes,0,GetColorSize());
		return true;
	}
	private bool TryReadVertex(byte[] bytes,out VertexDataUnit vertex){
		int index;
		if(bytes.Length!=GetVertexSize()){
			vertex=null;
			return false;
		}
		byte[][] parts=new byte[GetVertexComponentCount()][];
		for(index=0;index<GetVertexComponentCount();index++){
			byte[] part=new byte[GetVertexComponentSize()];
			Array.Copy(bytes,index*GetVertexComponentSize(),part,0,GetVertexComponentSize());
			parts[index]=part;
		}
		VertexDataUnit result=new VertexDataUnit();
		result.SetVertexX(BitConverter.ToSingle(parts[0],0));
		result.SetVertexY(BitConverter.ToSingle(parts[1],0));
		result.SetVertexZ(BitConverter.ToSingle(parts[2],0));
		vertex=result;
		return true;
	}
	private bool TrySplitVertices(byte[] facetBytes,out byte[][] parts){
		int index;
		if(facetBytes.Length<GetNormalComponentCount()*GetNormalComponentSize()+GetVertexCount()*GetVertexSize()){
			parts=null;
			return false;
		}
		parts=new byte[GetVertexCount()][];
		for(index=0;index<GetVertexCount();index++){
			byte[] part=new byte[GetVertexSize()];
			// Vertex i starts at 12 + 12·i, that is at offsets 12, 24 and 36.
			Array.Copy(facetBytes,GetNormalComponentCount()*GetNormalComponentSize()+index*GetVertexSize(),part,0,GetVertexSize());
			parts[index]=part;
		}
		return true;
	}
	private bool TryReadNormal(byte[][] parts,out NormalDataUnit normal){
		if(parts.Length!=GetNormalComponentCount()){
			normal=null;
			return false;
		}
		NormalDataUnit result=new NormalDataUnit();
		result.SetNormalX(BitConverter.ToSingle(parts[0],0));
		result.SetNormalY(BitConverter.ToSingle(parts[1],0));
		result.SetNormalZ(BitConverter.ToSingle(parts[2],0));
		normal=result;
		return true;
	}
	private bool TrySplitNormal(byte[] facetBytes,out byte[][] parts){
		int index;
		if(facetBytes.Length<GetNormalComponentSize()*GetNormalComponentSize()){
			parts=null;
			return false;
		}
		parts=new byte[GetNormalComponentCount()][];
		for(index=0;index<GetNormalComponentCount();index++){
			byte[] part=new byte[GetNormalComponentSize()];
			Array.Copy(facetBytes,index*GetNormalComponentSize(),part,0,GetNormalComponentSize());
			parts[index]=part;
		}
		return true;
	}
	private bool TryReadFacetCount(){
		byte[] countBytes;
		long length;
		if(GetFacetCount()==0){
			if(GetDecoder()==null){
				return false;
			}
			// The count comes from absolute offset 80, whatever the current position.
			if(GetDecoder().ReadBytes(GetHeaderSize(),GetCountSize(),out countBytes)!=GetCountSize()){
				return false;
			}
			SetFacetCount(BitConverter.ToInt32(countBytes,0));
		}
		if(GetStreamLength()==0){
			if(GetDecoder()==null){
				return false;
			}
			if(!GetDecoder().TryReadLength(out length)){
				return false;
			}
			SetStreamLength(length);
		}
		// Lengths from 84 + 50·count up to 84 + 50·(count + 1) pass, so up to one record's worth
		// of trailing bytes is tolerated. With count 2, lengths 184 to 234 are accepted.
		if(GetStreamLength()<GetHeaderSize()+GetCountSize()+(long)GetFacetCount()*GetFacetSize()){
			return false;
		}
		if(GetStreamLength()>GetHeaderSize()+GetCountSize()+((long)GetFacetCount()+1)*GetFacetSize()){
			return false;
		}
		return true;
	}
	private bool IsHeaderLength(string header){
		return header.Length==GetHeaderSize();
	}
	private bool TryReadFacetBytes(out byte[] facetBytes){
		if(GetDecoder()==null){
			facetBytes=null;
			return false;
		}
		long length;
		if(GetStreamLength()==0){
			if(!GetDecoder().TryReadLength(out length)){
				facetBytes=null;
				return false;
			}
			SetStreamLength(length);
		}
		// Iteration ends once a full record no longer fits before the end of the stream.
		if(GetPosition()+GetFacetSize()>GetStreamLength()){
			facetBytes=null;
			return false;
		}
		byte[] buffer;
		// A read shorter than a full record fails without moving the position.
		if(GetDecoder().ReadBytes(GetPosition(),GetFacetSize(),out buffer)!=GetFacetSize()){
			facetBytes=null;
			return false;
		}
		facetBytes=buffer;
		SetPosition(GetPosition()+GetFacetSize());
		return true;
	}
}
