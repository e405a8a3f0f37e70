/*
 * A markup element node that builds its text from a tag name plus an optional value and
 * properties, and emits it under a fixed keyword through MarkupWriter.WriteTag.
 */
using System;
using System.Text;

internal sealed class ElementNode : Node2
{
	private readonly String tagValue;
	private readonly String tagProperties;
	private readonly String tagName;

	public ElementNode( String tagName, String value, String properties, Node2 parent ) : base( parent, NodeKind2.Element )
	{
		this.tagName = tagName;
		this.tagValue = value;
		this.tagProperties = properties;
	}

	public override String GetKeyword()
	{
		return StringPool.Lookup( -187701707 );
	}

	public override String GetFormattedText()
	{
		StringBuilder builder = new StringBuilder( StringPool.Lookup( -188245917 ) + tagName + StringPool.Lookup( -187751795 ) );
		// A null or empty value or properties string is left out entirely; each present one is
		// wrapped between a pooled opening text and a closing double quote.
		if ( tagValue != null && tagValue.Length > 0 )
		{
			builder.Append( StringPool.Lookup( -188245901 ) );
			builder.Append( tagValue );
			builder.Append( '"' );
		}
		if ( tagProperties != null && tagProperties.Length > 0 )
		{
			builder.Append( StringPool.Lookup( -188245939 ) );
			builder.Append( tagProperties );
			builder.Append( '"' );
		}
		return builder.ToString();
	}

	public override void SetFormattedText( String value )
	{
	}

	public override void Emit( MarkupWriter writer )
	{
		writer.WriteTag( GetKeyword(), GetFormattedText() );
	}
}
