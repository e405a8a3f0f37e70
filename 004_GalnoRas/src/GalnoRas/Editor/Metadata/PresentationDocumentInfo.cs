using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Aspose.Slides;
using GalnoRas.Editor.Formats;
using GalnoRas.Editor.Formats.Abstraction;
using GalnoRas.Editor.HtmlCss.Resources.Images.Vector;

namespace GalnoRas.Editor.Metadata
{	
	/// <summary>
/// <para>
/// Describes information about a single instance of a presentation document.
/// </para>
/// </summary>
[ComVisible( false )]
public struct PresentationDocumentInfo : IDocumentInfo
{ [DebuggerBrowsable( DebuggerBrowsableState.Never )]private readonly GalnoRas.Editor.Formats.PresentationFormats format;[DebuggerBrowsable( DebuggerBrowsableState.Never )]private readonly int pageCount;[DebuggerBrowsable( DebuggerBrowsableState.Never )]private readonly long size;[DebuggerBrowsable( DebuggerBrowsableState.Never )]private readonly bool isEncrypted;[DebuggerBrowsable( DebuggerBrowsableState.Never )]private readonly Presentation presentation;internal PresentationDocumentInfo(GalnoRas.Editor.Formats.PresentationFormats format, int pageCount, long size, bool isEncrypted, Presentation raw){this.format=format;this.pageCount=pageCount;this.size=size;this.isEncrypted=isEncrypted;presentation=raw;}
	
	/// <summary>
/// <para>
/// Gets a detected format of the document.
/// </para>
/// </summary>
public PresentationFormats Format{get{return format;}}DocumentFormatBase IDocumentInfo.Format{get{return Format;}}
	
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
public bool IsEncrypted{get{return isEncrypted;}}
	
	/// <summary>
/// <para>
/// Generate a vector-based preview of the specified slide.
/// </para>
/// </summary>
/// <param name="slideIndex">
/// <para>
/// Zero-based index of a slide.
/// </para>
/// </param>
public SvgImage GeneratePreview(int slideIndex)
{if(slideIndex<0){throw new System.ArgumentOutOfRangeException("slideIndex" , slideIndex , "Slide index cannot be lesser then 0");}if(slideIndex >= pageCount){throw new System.ArgumentOutOfRangeException("slideIndex" , slideIndex , string.Format("Slide index cannot exceed the number of slides in this presentation ({0})" , pageCount));}return SlideSvgExporter.ExportSlideSvgFromPresentation( presentation , slideIndex );}

	}
}
