using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Editor.Formats;
using GalnoRas.Editor.Formats.Abstraction;

namespace GalnoRas.Editor.Metadata
{	
	/// <summary>
/// <para>
/// Describes information about a single instance of a document.
/// </para>
/// </summary>
[ComVisible( false )]
public struct EbookDocumentInfo : IDocumentInfo, IEquatable<EbookDocumentInfo>
{ [DebuggerBrowsable( DebuggerBrowsableState.Never )]private readonly GalnoRas.Editor.Formats.EBookFormats format;[DebuggerBrowsable( DebuggerBrowsableState.Never )]private readonly int pageCount;[DebuggerBrowsable( DebuggerBrowsableState.Never )]private readonly long size;internal EbookDocumentInfo(GalnoRas.Editor.Formats.EBookFormats format, int pageCount, long size){if(format!=GalnoRas.Editor.Formats.EBookFormats.Mobi&&format!=GalnoRas.Editor.Formats.EBookFormats.Azw3&&format!=GalnoRas.Editor.Formats.EBookFormats.Epub)throw new ArgumentOutOfRangeException("format", format, "Only ePub, Mobi and AZW3 are supported"); this.format=format;this.pageCount=pageCount;this.size=size;}
	
	/// <summary>
/// <para>
/// Gets a detected format of the document.
/// </para>
/// </summary>
public DocumentFormatBase Format{get{return format;}}
	
	/// <summary>
/// <para>
/// Gets a number of pages.
/// </para>
/// </summary>
public int PageCount{get{return pageCount;}}
	
	/// <summary>
/// <para>
/// Gets a size of the document in bytes.
/// </para>
/// </summary>
public long Size{get{return size;}}
	
	/// <summary>
/// <para>
/// Gets a value indicating whether the document is encrypted and protected with a
/// password.
/// </para>
/// </summary>
public bool IsEncrypted{get{return false;}}
	
	/// <summary>
/// <para>
/// Determines if the current instance of the <see cref="T:GalnoRas.Editor.Metadata.EbookDocumentInfo" /> is equal to the other instance
/// of the same type.
/// </para>
/// </summary>
public bool Equals(EbookDocumentInfo other){return format==other.format&&pageCount==other.pageCount&&size==other.size;}

	}}
