using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Xml;
namespace GalnoRas.Editor.HtmlCss.Resources.Textual
{	
	/// <summary>
/// <para>
/// Represents a text XML resource.
/// </para>
/// </summary>
[ComVisible( false )]
public sealed class XmlText : TextResourceBase
{	/// <summary>
/// <para>
/// Holds the parsed XML document.
/// </para>
/// </summary>
[DebuggerBrowsable( DebuggerBrowsableState.Never )]XmlDocument parsedDocument;
	
	/// <summary>
/// <para>
/// Holds the resource type of this class, see <see cref="T:GalnoRas.Editor.HtmlCss.Resources.Textual.TextType" />.
/// </para>
/// </summary>
[DebuggerBrowsable( DebuggerBrowsableState.Never )]
				static readonly TextType resourceType=TextType.Xml;
			
	/// <summary>
/// <para>
/// Gets the actual XML document.
/// </para>
/// </summary>
public XmlDocument ParsedDocument{get{if(parsedDocument==null){XmlDocument document = new XmlDocument();document.LoadXml( TextContent );parsedDocument = document;}return parsedDocument;}}
	
	/// <summary>
/// <para>
/// Gets the resource type.
/// </para>
/// </summary>
public override TextType Type{get{return resourceType;}}

	}}
