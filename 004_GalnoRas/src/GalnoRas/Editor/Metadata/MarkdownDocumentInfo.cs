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
public struct MarkdownDocumentInfo : IDocumentInfo, IEquatable<MarkdownDocumentInfo>
{ [DebuggerBrowsable( DebuggerBrowsableState.Never )]private readonly int pageCount;[DebuggerBrowsable( DebuggerBrowsableState.Never )]private readonly long size;internal MarkdownDocumentInfo(int pageCount, long size){this.pageCount=pageCount;this.size=size;}
	
	/// <summary>
/// <para>
/// Gets a detected format of the document.
/// </para>
/// </summary>
public DocumentFormatBase Format{get{return TextualFormats.Md;}}
	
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
/// Determines if the current instance of the <see cref="T:GalnoRas.Editor.Metadata.MarkdownDocumentInfo" /> is equal to the other instance
/// of the same type.
/// </para>
/// </summary>
public bool Equals(MarkdownDocumentInfo other){return pageCount==other.pageCount&&size==other.size;}

	}}
