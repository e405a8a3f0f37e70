/*
 * Holds an octet string that can also be walked as pieces: the BlobValue items it was built from
 * or, if there are none, chunkSize slices of its octets. For the two writer types it checks,
 * WriteTo emits those pieces as a BER indefinite-length constructed encoding; for other writers it
 * uses the base encoding.
 */
using System;
using System.Collections;
using System.IO;

internal sealed partial class ChunkedByteArray : AsnOctetString, IEnumerable
{
	private static readonly int defaultChunkSize = 1000;

	private readonly int chunkSize;
	/// <summary>
	/// Null when the instance was built from raw bytes; GetEnumerator then slices the octets
	/// instead.
	/// </summary>
	private readonly BlobValue[] items;

	private ChunkedByteArray( byte[] data, BlobValue[] items, int chunkSize ) : base( data )
	{
		this.items = items;
		this.chunkSize = chunkSize;
	}

	public static ChunkedByteArray FromItems( ElementSet set )
	{
		int nItems = set.Count();
		BlobValue[] items = new BlobValue[nItems];
		for ( int i = 0; i < nItems; i++ )
		{
			items[i] = BlobValue.FromObject( set[i] );
		}
		return new ChunkedByteArray( items );
	}

	private static byte[] Concatenate( BlobValue[] items )
	{
		MemoryStream stream = new MemoryStream();
		foreach ( BlobValue item in items )
		{
			byte[] bytes = item.GetEncoded();
			stream.Write( bytes, 0, bytes.Length );
		}
		return stream.ToArray();
	}

	private static BlobValue[] ToBlobValues( IEnumerable source )
	{
		IList list = StreamUtil.ToList( source );
		int nItems = list.Count;
		BlobValue[] items = new BlobValue[nItems];
		for ( int i = 0; i < nItems; i++ )
		{
			items[i] = BlobValue.FromObject( list[i] );
		}
		return items;
	}

	public IEnumerator GetEnumerator()
	{
		if ( items == null )
		{
			return SplitIntoChunks().GetEnumerator();
		}
		return items.GetEnumerator();
	}

	public IEnumerator Enumerate()
	{
		return GetEnumerator();
	}

	private IList SplitIntoChunks()
	{
		IList chunks = StreamUtil.CreateArrayList();
		// chunkSize must be positive for the loop to advance. For example, 2500 octets with size
		// 1000 give chunks of 1000, 1000 and 500, and empty octets give no chunks.
		for ( int start = 0; start < Octets.Length; start += chunkSize )
		{
			byte[] chunk = new byte[Math.Min( Octets.Length, start + chunkSize ) - start];
			Array.Copy( Octets, start, chunk, 0, chunk.Length );
			chunks.Add( new AsnOctetString( chunk ) );
		}
		return chunks;
	}

	internal override void WriteTo( TaggedWriter writer )
	{
		if ( writer is Asn1ObjectWriter || writer is UndefinedMarker )
		{
			// 36 is the constructed octet string tag and 128 the indefinite-length marker; the two
			// closing zero bytes are the end-of-contents octets.
			writer.WriteByte( 36 );
			writer.WriteByte( 128 );
			foreach ( BlobValue item in this )
			{
				writer.WriteElement( item );
			}
			writer.WriteByte( 0 );
			writer.WriteByte( 0 );
			return;
		}
		base.WriteTo( writer );
	}
}
