using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
namespace GalnoRas.Editor.HtmlCss.Serialization
{	
	/// <summary>
/// <para>
/// Represents a generic form of a quote type: a single or a double one. A character
/// or an HTML-encoded entity can be obtained from this type.
/// </para>
/// </summary>
[ComVisible( false ), DebuggerDisplay( "{this.ToString()}" )]
public struct QuoteType : IEquatable<QuoteType>
{ [DebuggerBrowsable( DebuggerBrowsableState.Never )]private readonly bool isDouble; private QuoteType( bool isDoubleQuote ) { isDouble = isDoubleQuote; }
	
	/// <summary>
/// <para>
/// Gets a constant representing a single quotation mark.
/// </para>
/// </summary>
public static readonly QuoteType SingleQuote = new QuoteType( false );
	
	/// <summary>
/// <para>
/// Gets constant representing a double quotation mark.
/// </para>
/// </summary>
public static readonly QuoteType DoubleQuote = new QuoteType( true );
	
	/// <summary>
/// <para>
/// Gets the character code of this quote mark type.
/// </para>
/// </summary>
public int Code{get{ if ( isDouble ) return (int) '"'; return (int) '\'';}}
	
	/// <summary>
/// <para>
/// Gets the character of this quote mark type.
/// </para>
/// </summary>
public char Character{get{ if ( isDouble ) return '"'; return '\'';}}
	
	/// <summary>
/// <para>
/// Gets the HTML-encoded entity of this quote mark type.
/// </para>
/// </summary>
public string HtmlEncoded{get{ if ( isDouble ) return "&quot;"; return "&apos;";}}
	
	/// <summary>
/// <para>Returns a <see cref="T:System.String" /> that represents this
/// instance.</para>
/// </summary>
public override string ToString(){if ( isDouble ) return  "DoubleQuote" ; return "SingleQuote" ;}
	
	/// <summary>
/// <para>
/// Indicates if the current instance is equal to the other instance of
/// the same type.
/// </para>
/// <para>
/// Unlike the <see cref="M:GalnoRas.Editor.HtmlCss.Serialization.QuoteType.Equals(GalnoRas.Editor.HtmlCss.Serialization.QuoteType)" />
/// method which takes <see cref="T:GalnoRas.Editor.HtmlCss.Serialization.QuoteType" /> type instance as the argument, method takes object
/// type, so the method is the member of the <see cref="T:System.IEquatable`1" /> interface. However it is better
/// to use the statically typed version then object typed.
/// </para>
/// </summary>
public bool Equals( QuoteType other ){return isDouble==other.isDouble;}public override bool Equals( object  obj ){if ( Validator.IsNull( obj ) ) return false;if(obj is QuoteType)return Equals((QuoteType)obj);return false;}public override int GetHashCode(){return isDouble.GetHashCode();}
	
	/// <summary>
/// <para>
/// Indicates whether two specified <see cref="T:GalnoRas.Editor.HtmlCss.Serialization.QuoteType" /> instances are
/// equal.
/// </para>
/// </summary>
public static bool operator==( QuoteType first , QuoteType second ){return first.Equals(second);}
	
	/// <summary>
/// <para>
/// Indicates whether two specified <see cref="T:GalnoRas.Editor.HtmlCss.Serialization.QuoteType" /> instance are
/// not equal.
/// </para>
/// </summary>
public static bool operator!=( QuoteType first , QuoteType second ){return !first.Equals(second);}
	
	/// <summary>
/// <para>
/// Explicitly converts the quote type to the character being the
/// quote type itself.
/// </para>
/// </summary>
public static explicit operator char(QuoteType quote){return quote.Character;}
	
	/// <summary>
/// <para>
/// Explicitly converts a character to the proper <see cref="T:GalnoRas.Editor.HtmlCss.Serialization.QuoteType" /> instance.
/// </para>
/// </summary>
/// <exception cref="T:System.ArgumentOutOfRangeException">
/// If the specified character is neither of two types of quotation marks.
/// </exception>
public static explicit operator QuoteType(char character){if(character=='\'')return SingleQuote;if(character=='"')return DoubleQuote;throw new ArgumentOutOfRangeException( "character" , character , string.Format("Cannot cast a character '{0}' (code {1}) to the proper QuoteType - only quotation mark or apostrophe are allowed" , character , (int) character ));}

}}
