using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
namespace GalnoRas.Editor.HtmlCss.Resources.Textual
{	
	/// <summary>
/// <para>
/// Represents a format of a stream containing a textual document.
/// </para>
/// </summary>
[ComVisible( false ),
DebuggerDisplay( "{FormalName}" )]
public struct TextType : IEquatable<TextType>, IResourceType
{
	/// <summary>
	/// The code byte alone carries identity, since equality and hashing compare only it. The
	/// default value of this struct has code 0 and so equals Undefined. Any code other than 0, 1 or
	/// 2 makes the name, extension and MIME getters throw InvalidOperationException.
	/// </summary>
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]private readonly byte code;TextType(byte code){this.code=code;}
	/// <summary>
	/// These codes must match the switch cases in FormalName, FileExtension and MimeCode, so a new
	/// type needs a case in all three. Extensions stay lowercase and without a dot because filename
	/// parsing compares the trimmed, lowercased extension against them. For example, "Style.CSS"
	/// yields Css, and a bare "xml" with no extension is matched as a whole name.
	/// </summary>
	[DebuggerBrowsable( DebuggerBrowsableState.Never )]private static readonly TextType undefinedType=new TextType( 0 );[DebuggerBrowsable( DebuggerBrowsableState.Never )]private static readonly TextType cssType=new TextType( 1 );[DebuggerBrowsable( DebuggerBrowsableState.Never )]private static readonly TextType xmlType=new TextType( 2 );	
	/// <summary>
/// <para>
/// Gets a constant representing an unknown type of resources.
/// </para>
/// </summary>
public static TextType Undefined{get{return undefinedType;}}
	
	/// <summary>
/// <para>
/// Gets a constant representing a resource type which is <strong>CSS</strong>
/// (Cascading Style Sheets).
/// </para>
/// </summary>
public static TextType Css{get{return cssType;}}
	
	/// <summary>
/// <para>
/// Gets a constant representing a resource type which is <strong>XML</strong>.
/// </para>
/// </summary>
public static TextType Xml{get{return xmlType;}}
	
	/// <summary>
/// <para>
/// Gets name of this format.
/// </para>
/// </summary>
public string FormalName{get{switch(code){case 0:return "Undefined";case 1:return "CSS";case 2:return "XML";default:throw new InvalidOperationException();}}}
	
	/// <summary>
/// <para>
/// Gets file extension of this document format.<para>
/// </para>
/// This extension is just most common file extension with a format, a documents may
/// have different extensions. Some of resources support different extensions, but all of
/// them yield to this extension while saving.</para>
/// </summary>
public string FileExtension{get{switch(code){case 0:return "undefined";case 1:return "css";case 2:return "xml";default:throw new InvalidOperationException();}}}
	
	/// <summary>
/// <para>
/// Gets an official format's MIME-code.
/// </para>
/// </summary>
public string MimeCode{get{switch(code){case 0:return "undefined";case 1:return "text/css";case 2:return "text/xml";default:throw new InvalidOperationException();}}}
	
	/// <summary>
/// <para> Determines whether the first resource type equals to a second one
/// (implementation of the System.IEquatable&lt;TextType&gt; interface).</para>
/// </summary>
public bool Equals(TextType other){return code==other.code;}public override bool Equals(object obj){if(null==obj)return false;if(obj is TextType)return Equals((TextType)obj);return false;}
	
	/// <summary>
/// <para>Determines whether two instances of the specified structure represent the same resource type.</para>
/// </summary>
public static bool operator==(TextType first,TextType second){return first.code==second.code;}
	
	/// <summary>
/// <para>Determines whether two instances of the specified structure represent different resource types.</para>
/// </summary>
public static bool operator!=(TextType first,TextType second){return first.code!=second.code;}public override int GetHashCode(){return code.GetHashCode();}
	
	/// <summary>
/// <para>
/// Parses specified filename and determines the resource type using its extension.
/// </para>
/// </summary>
/// <param name="filename">
/// <para>
/// Name of the file which extension is used to determine the resource type.
/// </para>
/// </param>
/// <returns>
/// <para>
/// A valid resource type if extension is known or <see cref="P:GalnoRas.Editor.HtmlCss.Resources.Textual.TextType.Undefined" /> otherwise.
/// </para>
/// </returns>
public static TextType ParseFromFilenameWithExtension( string filename )
{if(filename==null){throw new ArgumentNullException( "filename" );}string ext=Path.GetExtension(filename);if(ext==string.Empty)ext=filename;ext = ext.TrimStart('.').ToLowerInvariant().Trim();if(ext.Equals(Css.FileExtension))return cssType;if(ext.Equals(Xml.FileExtension))return xmlType;return Undefined;}

}}
