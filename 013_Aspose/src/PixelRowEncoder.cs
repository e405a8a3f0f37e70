/*
 * Encodes a block region by giving a RowEncoder this object as its byte source, so the encoder
 * calls back into ReadBytes for plane data. ReadBytes sets up the reader for the region, selects
 * the plane, reads the bytes, normalizes them in place, converts the samples for the components
 * and hands the result to Finish.
 */
using System;
using System.Text;

	/// <summary>
	/// ProcessRow uses the override components when they are set and the default ones otherwise;
	/// the reader's inversion flag is true only when the header's photometric value is MinIsWhite.
	/// </summary>
	internal sealed class PixelRowEncoder:RowEncoderBase,IByteSource{public PixelRowEncoder(EncoderContext context,BufferPool pool,ComponentList components,IBufferEncoder encoder,BlockRegion region):base(context,pool,components,encoder,region)            {            }public override void ProcessRow(BlockRegion region){RowEncoder rowEncoder=new RowEncoder(((StreamFilter)this.source).filterSettings,this.source.sampleFormat,this.source.rowSettings,this.palette,(this.overrideComponents??this.components),this.encoder);rowEncoder.Encode(region,this);}public byte[] ReadBytes(int plane,int start,int count,BlockRegion region){this.reader.Configure(new ReadSettings(region,this.source.sampleFormat,0,((StreamFilter)this.source).header.GetPhotometric()==Photometric.MinIsWhite));((IPlaneReader)this.reader).SetPlane(plane);byte[] bytes=this.reader.ReadRegion(region);StreamFilter.Normalize(bytes,0,bytes.Length);SampleConverter.Convert(bytes,region,this.components,(StreamFilter)this.source);return this.Finish(bytes,region);}}
