/// <summary>
/// Holds the settings and buffers of one coding setup: the coding style, progression order, layer
/// counts, 100-slot rate and distortion arrays, up to 32 progression order changes, packet header
/// bytes, and multi-component transform matrices and records. GetValue returns a MemberwiseClone,
/// so the copy shares every array with the original. ResetDefaults zeroes a few counters, nulls
/// Distoratio and clears IsPoc. Dispose only drops the Data reference and sets DataSize to zero.
/// </summary>
sealed class CodingParameters : IValueSource, DataSourceBase<byte[]>, System.IDisposable{private uint codingStyle;private ScanMode progressionOrder;private uint numberLayers;private uint numberLayersToDecode;private uint
multiComponentTransformId;private readonly float[]rates=new float[100];private uint numberProgressionOrderChanges;private readonly TileProgressionInfo[]progressionOrderChanges=new TileProgressionInfo[32];
private byte[]packetHeaderData;private byte[]packetHeaderBuffer;public float[]Distoratio{get{return distoratio;}private set{distoratio=value;}}
/// <summary>
/// The distortion array starts with 100 entries, but ResetDefaults sets it to null. pptFlag starts
/// at 1 and isPoc at true, which ResetDefaults does not restore: it sets IsPoc to false.
/// </summary>
private float[]distoratio=new float[100];public CodingParameters2[]TileComponentCodingParams{get;set;}public uint TileParts
{get;set;}private uint pptFlag=1;private bool isPoc=true;public byte[]Data{get;set;}public double[]MctNorms{
get;set;}public float[]MctDecodingMatrix{get;set;}public float[]MctCodingMatrix{get;set;}public ArrayInfo[]
MctRecords{get;set;}public uint MaxMctRecords{get;set;}public ComponentTransform[]MccRecords{get;set;}public uint
MaxMccRecords{get;set;}public uint PacketHeaderDataSize{get;set;}public uint PacketHeaderLength{get
;set;}public uint MctRecordsNumber{get;set;}public uint MccRecordsNumber{get;set;}public uint DataSize
{get;set;}public string[]Comments{get;set;}public void Dispose(){if(Data!=null){Data=null;DataSize=
0;}}public uint CodingStyle{get{return codingStyle;}set{codingStyle=value;}}public ScanMode ProgressionOrder{get{
return progressionOrder;}set{progressionOrder=value;}}public uint NumberLayers{get{return numberLayers;}set{numberLayers=value;}}public uint
NumberLayersToDecode{get{return numberLayersToDecode;}set{numberLayersToDecode=value;}}public uint PptFlag{get{return pptFlag;}set{pptFlag=
value;}}public bool IsPoc{get{return isPoc;}set{isPoc=value;}}public uint MultiComponentTransforIdentifier
{get{return multiComponentTransformId;}set{multiComponentTransformId=value;}}public float[]Rates{get{return rates;}}public uint
NumberProgressionOrderChanges{get{return numberProgressionOrderChanges;}set{numberProgressionOrderChanges=value;}}public TileProgressionInfo[]ProgressionOrderChanges{
// This getter hands out the fixed 32-slot array. NumberProgressionOrderChanges is stored
// separately and is not compared with that length here.
get{return progressionOrderChanges;}}public byte[]PacketHeaderData{get{return packetHeaderData;}set{packetHeaderData=value;}}public byte[]
PacketHeaderBuffer{get{return packetHeaderBuffer;}set{packetHeaderBuffer=value;}}public object GetValue(){return
MemberwiseClone();}public void ResetDefaults(){CodingStyle=0;DataSize=0;Distoratio=null;IsPoc=false;MaxMccRecords
=0;MaxMctRecords=0;MctRecordsNumber=0;MultiComponentTransforIdentifier=0;}}
