/*
 * Wraps a VectorPathBlock as a JSON-serializable resource that exposes its paths and flags.
 * WriteBody writes a default header, then the block bytes, then padding. A byte snapshot of the
 * block is kept so that HasChanged can compare the current serialized output against it;
 * SaveOriginal replaces the snapshot.
 */
using Newtonsoft.Json;using System;using System.Runtime.CompilerServices;using SelneNo.FileFormats.Core.VectorPaths;
/// <summary>
/// Only these two fields take part in JSON serialization, so the snapshot travels with the path
/// data.
/// </summary>
[JsonObject(MemberSerialization.OptIn)][Tag]internal abstract class VectorPathDataBase:ResourceBase,IVectorPathData{[JsonProperty]private VectorPathBlock vectorPathData;
/// <summary>
/// Version reports 3 when the stored value is 0, since GetFourthCode always returns 6. HasChanged
/// treats any length difference as a change without comparing bytes, and padding is measured from
/// the position just after the header.
/// </summary>
[JsonProperty]private byte[]originalData;protected VectorPathDataBase(byte[]traceData){originalData=traceData;vectorPathData=new VectorPathBlock(traceData);}[JsonConstructor]
protected VectorPathDataBase(){vectorPathData=new VectorPathBlock();SaveOriginal();}public VectorPathRecord[]Paths{get{return vectorPathData.Paths;}set{vectorPathData.Paths=value;}}public 
int Version{get{if(vectorPathData.Version==0)if(GetFourthCode()==6)return 3;return vectorPathData.Version;}set{vectorPathData.Version=value
;}}public bool IsDisabled{get{return vectorPathData.IsDisabled;}set{vectorPathData.IsDisabled=value;}}public bool IsNotLinked{get{return vectorPathData.
IsNotLinked;}set{vectorPathData.IsNotLinked=value;}}public bool IsInverted{get{return vectorPathData.IsInverted;}set{vectorPathData.IsInverted=value;}}[SpecialName]
public override int GetFirstCode(){return 943868237;}[SpecialName]public override int GetThirdCode(){return vectorPathData.
GetSize();}[SpecialName]public override int GetFourthCode(){return 6;}public override void WriteBody(SelneNo.StreamContainer
 stream,int contentLength){WriteDefaultHeader(stream);long tempPos=stream.Position;byte[]data=vectorPathData.GetBytes();stream.Write(data);PaddingHelper.PadStream(
stream,tempPos);}internal bool HasChanged(){byte[]newData=vectorPathData.GetBytes();if(originalData.Length==newData.Length){for(int i=0;i<newData.Length;i++){if(newData[
i]!=originalData[i])return true;}return false;}return true;}internal void SaveOriginal(){originalData=vectorPathData.GetBytes();}}
