/*
 * Turns a list of parsed records into one TelraraPackage. Each record is dispatched on its format
 * GUID to a handler that fills the package or appends to the stream, descriptor and codec lists,
 * and BuildPackage copies those lists into the package at the end. Stream properties are collected
 * first, and later records attach extended data and bitrates to them by stream number, which is
 * why the constructor reorders the list. FindFirstTitle reads the same list on its own.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Video;

/// <summary>
/// Builds an TELRARA metadata package from the parsed file objects.
/// </summary>
internal sealed class TelraraMetadataBuilder
{
	/// <summary>
	/// Shared with the caller: the constructor reorders this same list instance.
	/// </summary>
	private readonly List<BinaryRecord2> objects;
	private readonly TelraraPackage package = new TelraraPackage(  );
	private readonly List<TelraraBaseStreamProperty> streamProperties = new List<TelraraBaseStreamProperty>(  );
	private readonly List<TelraraBaseDescriptor> descriptors = new List<TelraraBaseDescriptor>(  );
	private readonly List<TelraraCodec> codecs = new List<TelraraCodec>(  );
	/// <summary>
	/// ContentObject and then ItemArray records move to the end, so every stream property record
	/// earlier in the list has been collected before their stream-number lookups run; ItemArray
	/// ends up last.
	/// </summary>
	public TelraraMetadataBuilder( List<BinaryRecord2> a  ) {
		this.objects = a;
		MoveToEnd( a, ( ContentObject.ObjectId  ) );
		MoveToEnd( a, ( ItemArray.ClassIdentifier  ) );
	}
	public TelraraPackage BuildPackage(  ) {
		BinaryRecord2 a = default( BinaryRecord2 );
		// Records are handled in list order; a record whose GUID matches no branch is skipped.
		foreach( BinaryRecord2 cp in this.objects ) {
			a = cp;
			if ( a.GetFormatGuid(  ) == HeaderObject.ObjectId ) {
				HeaderObject @do = (HeaderObject) a;
				this.ProcessFileProperties( @do );
				continue;
			}
			if ( a.GetFormatGuid(  ) == TelraraStreamProperties2.ObjectGuid ) {
				TelraraStreamProperties2 c = (TelraraStreamProperties2) a;
				this.ProcessStreamProperties( c );
			} else if ( a.GetFormatGuid(  ) == ContentObject.ObjectId ) {
				ContentObject l = (ContentObject) a;
				this.ProcessContent( l );
			} else if ( a.GetFormatGuid(  ) == ItemCollection2.ObjectId ) {
				ItemCollection2 s = (ItemCollection2) a;
				this.ProcessCodecs( s );
			} else if ( a.GetFormatGuid(  ) == SummaryInformation.ObjectId ) {
				SummaryInformation x = (SummaryInformation) a;
				this.ProcessSummary( x );
			} else if ( a.GetFormatGuid(  ) == ExtendedDescription.ObjectId ) {
				ExtendedDescription y = (ExtendedDescription) a;
				this.ProcessExtendedDescription( y );
			} else if ( a.GetFormatGuid(  ) == ItemArray.ClassIdentifier ) {
				ItemArray @as = (ItemArray) a;
				this.ProcessItemArray( @as );
			}
		}
		// The lists become arrays only here, after every record has been handled.
		this.package.SetStreamProperties( ( this.streamProperties.ToArray(  )  ) );
		this.package.SetMetadataDescriptors( ( this.descriptors.ToArray(  )  ) );
		this.package.SetCodecInformation( ( this.codecs.ToArray(  )  ) );
		return this.package;
	}
	/// <summary>
	/// Returns the title of the first ObjectWriter record, or null when there is none.
	/// </summary>
	public string FindFirstTitle(  ) {
		BinaryRecord2 b = default( BinaryRecord2 );
		foreach( BinaryRecord2 l in this.objects ) {
			b = l;
			if ( b.GetFormatGuid(  ) != ObjectWriter.ObjectId ) {
				continue;
			}
			string s = ((ObjectWriter) b).GetTitle(); return s;
		}
		return null;
	}
	/// <summary>
	/// Only the first record with the GUID moves; if none has it, the list is unchanged.
	/// </summary>
	private static void MoveToEnd( List<BinaryRecord2> a, Guid b ) {
		BinaryRecord2 l = a.Find( (BinaryRecord2 item) => item.GetFormatGuid(  ) == b );
		if ( l != null ) {
			a.Remove( l );
			a.Add( l );
		}
	}
	/// <summary>
	/// Returns null for an index past the end. Comparing as long keeps large uint values from
	/// wrapping negative in the cast; for example, index 3 with a two-item array gives null.
	/// </summary>
	private static string GetItemOrNull( string[] a, uint b ) {
		uint c = b;
		if ( ( (long) c ) >= ( a.Length ) ) {
			return null;
		}
		string[] @as = a;
		string cp = @as[ (int) ( b ) ];
		return cp;
	}
	private void ProcessFileProperties( HeaderObject a ) {
		this.package.SetFileId( ( a.GetFileId(  )  ) );
		this.package.SetCreationDate( ( a.GetCreationDate(  )  ) );
		this.package.SetFlags( ( a.GetFlags(  )  ) );
	}
	private void ProcessStreamProperties( TelraraStreamProperties2 a ) {
		TelraraStreamType b = a.GetTypeSpecificData(  ).GetStreamType(  );
		TelraraBaseStreamProperty property;
		// Only audio and video streams are kept; any other type returns without adding a property.
		if ( b == TelraraStreamType.Audio ) {
			TelraraStreamProperties c = (TelraraStreamProperties) a.GetTypeSpecificData(  );
			TelraraAudioStreamProperty l = new TelraraAudioStreamProperty(  );
			l.SetFormatTag( c.GetFormatTag(  ) );
			l.SetChannels( c.GetChannelCount(  ) );
			l.SetSamplesPerSecond( c.GetSamplesPerSecond(  ) );
			l.SetBitsPerSample( c.GetBitsPerSample(  ) );
			property = l;
		} else if ( b == TelraraStreamType.Video ) {
			VideoStreamInfo s = (VideoStreamInfo) a.GetTypeSpecificData(  );
			TelraraVideoStreamProperty x = new TelraraVideoStreamProperty(  );
			// A zero encoded size falls back to the size in the format data.
			x.SetImageWidth( ( s.GetEncodedImageWidth(  ) != 0U ? s.GetEncodedImageWidth(  ) : s.GetFormatData(  ).GetWidth(  ) ) );
			x.SetImageHeight( ( s.GetEncodedImageHeight(  ) != 0U ? s.GetEncodedImageHeight(  ) : s.GetFormatData(  ).GetHeight(  ) ) );
			x.SetCompression( ( (uint) s.GetFormatData(  ).GetCompression(  )  ) );
			x.SetBitsPerPixels( s.GetFormatData(  ).GetBitsPerPixel(  ) );
			property = x;
		} else {
			return;
		}
		property.SetStreamType( a.GetTypeSpecificData(  ).GetStreamType(  ) );
		// The cast keeps only the low 8 bits of the flags as the stream number.
		property.SetStreamNumber( (byte) a.GetFlags(  ) );
		this.streamProperties.Add( property );
	}
	private void ProcessContent( ContentObject a ) {
		// Starts empty, so index lookups return null when the content holds no TaggedStringList.
		string[] s = new string[ 0 ];
		foreach( TelraraObject y in a.GetObjects(  ) ) {
			if ( y.GetObjectId(  ) != TaggedStringList.ObjectId ) {
				continue;
			}
			s = ((TaggedStringList) y).GetItems(  );
			break;
		}
		// A second pass is needed because the string list may come after the objects that index
		// into it; ContainerRecord descriptors get no string table.
		foreach( TelraraObject c in a.GetObjects(  ) ) {
			if ( c.GetObjectId(  ) == TelraraExtendedStreamProperties.ObjectId ) {
				this.ProcessExtendedStream( (TelraraExtendedStreamProperties) c, s );
			} else if ( c.GetObjectId(  ) == ContainerRecord.TypeGuid ) {
				TelraraDescriptor[] x = ((ContainerRecord) c).GetItems(  );
				this.ProcessDescriptors( x, null );
			} else if ( c.GetObjectId(  ) == SerializedItemList.ClassId2 ) {
				TelraraDescriptor[] x = ((SerializedItemList) c).GetItems(  );
				this.ProcessDescriptors( x, s );
			}
		}
	}
	private void ProcessCodecs( ItemCollection2 a ) {
		foreach( CodecItem l in a.GetItems(  ) ) {
			TelraraCodec s = new TelraraCodec(  );
			s.SetName( l.Title(  ) );
			s.SetCodecType( l.CodecType(  ) );
			s.SetDescription( l.Author(  ) );
			s.SetInformation( l.Copyright(  ) );
			this.codecs.Add( s );
		}
	}
	private void ProcessSummary( SummaryInformation a ) {
		this.descriptors.Add( new TelraraContentDescriptor( "Title", TelraraDescriptorType.Unicode, a.Title(  ) ) );
		this.descriptors.Add( new TelraraContentDescriptor( "Author", TelraraDescriptorType.Unicode, a.Subject(  ) ) );
		this.descriptors.Add( new TelraraContentDescriptor( "Copyright", TelraraDescriptorType.Unicode, a.Author(  ) ) );
		this.descriptors.Add( new TelraraContentDescriptor( "Description", TelraraDescriptorType.Unicode, a.Keywords(  ) ) );
		this.descriptors.Add( new TelraraContentDescriptor( "Rating", TelraraDescriptorType.Unicode, a.Comments(  ) ) );
	}
	private void ProcessExtendedDescription( ExtendedDescription a ) {
		TelraraDescriptor[] s = a.GetDescriptors(  );
		string[] x = null;
		this.ProcessDescriptors( s, x );
	}
	private void ProcessItemArray( ItemArray a ) {
		// Every stream property with a matching number gets the bitrate; entries with no match are
		// ignored.
		foreach( StreamPropertyEntry l in a.Items(  ) ) {
			foreach( TelraraBaseStreamProperty s in this.streamProperties ) {
				if ( s.StreamNumber == l.GetStreamNumber(  ) ) {
					s.SetAverageBitrate( new uint?( l.GetAverageBitrate(  ) ) );
				}
			}
		}
	}
	private void ProcessExtendedStream( TelraraExtendedStreamProperties a, string[] b ) {
		// Only the first property with that stream number is updated; if none has been collected
		// yet, the record is dropped.
		TelraraBaseStreamProperty l = this.streamProperties.Find( (TelraraBaseStreamProperty stream) => stream.StreamNumber == ((int) a.GetStreamNumber(  )) );
		if ( l == null ) {
			return;
		}
		l.SetStartTime( new ulong?( a.GetStartTime(  ) ) );
		l.SetEndTime( new ulong?( a.GetEndTime(  ) ) );
		l.SetBitrate( new uint?( a.GetDataBitrate(  ) ) );
		l.SetAlternateBitrate( new uint?( a.GetAlternateDataBitrate(  ) ) );
		l.SetFlags( new TelraraExtendedStreamPropertyFlags?( a.GetFlags(  ) ) );
		// The language is looked up in the string table by index and is null when the index is out
		// of range.
		l.SetLanguage( GetItemOrNull( b, (uint) a.GetLanguageIdIndex(  ) ) );
		l.SetAverageTimePerFrame( new ulong?( a.GetAverageTimePerFrame(  ) ) );
	}
	private void ProcessDescriptors( TelraraDescriptor[] a, string[] b ) {
		foreach( TelraraDescriptor s in a ) {
			this.ProcessDescriptor( s, b );
		}
	}
	/// <summary>
	/// Type tests run in order, and a descriptor of any other type is dropped; TelraraDescriptor2
	/// uses its flag bits as the string table index.
	/// </summary>
	private void ProcessDescriptor( TelraraDescriptor a, string[] b ) {
		ContentDescriptorItem c = a as ContentDescriptorItem;
		if ( c != null ) {
			this.descriptors.Add( new TelraraContentDescriptor( c ) );
			return;
		}
		TelraraDescriptor2 l = a as TelraraDescriptor2;
		if ( l != null ) {
			string s = GetItemOrNull( b, (uint) l.GetFlagBits(  ) );
			this.descriptors.Add( new TelraraMetadataDescriptor( l, s ) );
			return;
		}
		ContainerItem2 x = a as ContainerItem2;
		if ( x != null ) {
			this.descriptors.Add( new TelraraMetadataDescriptor( x, null ) );
		}
	}
}
