/// <summary>
/// Holds stroke and fill alpha values, both 1 by default, and writes them as one entry of the
/// ExtGState resource kind. ApplyTo registers itself and opens an entry, writes a fixed name and
/// value pair and then the two alphas, and finally closes and finishes the writer, in that order.
/// In plain mode, each alpha is written as the same fixed string instead of the stored float.
/// IsEqualTo compares only the two alphas, using exact equality, and returns false for null.
/// </summary>
internal sealed class TransparencyState : AdjustmentLayerBase
{
    private float strokeAlpha = 1f, fillAlpha = 1f;

    internal TransparencyState( RenderContext3 context )
        : base( context )
    {
    }

    public override void ApplyTo( ImageResourceWriter writer )
    {
        writer.AddEntry( this );
        writer.WriteOpen();

        writer.WriteNamedValue( StringTable.DecodeString( 2109726219 ), StringTable.DecodeString( 2109724227 ) );

        if (layer.IsPlainMode())
        {
            writer.WriteNamedValue( StringTable.DecodeString( 2109724272 ), StringTable.DecodeString( 2109595161 ) );
            writer.WriteNamedValue( StringTable.DecodeString( 2109724286 ), StringTable.DecodeString( 2109595161 ) );    
        }
        else
        {
            writer.WriteNamedFloat(StringTable.DecodeString(2109724272), strokeAlpha);
            writer.WriteNamedFloat(StringTable.DecodeString(2109724286), fillAlpha);
        }

        writer.WriteClose();
        writer.Finish();
    }

    internal bool IsEqualTo( TransparencyState other )
    {
        return other != null && strokeAlpha == other.strokeAlpha && fillAlpha == other.fillAlpha;
    }

    internal override PdfResourceKind GetKind()
    {
        return PdfResourceKind.ExtGState;
    }

    internal float GetStrokeAlpha()
    {
        return strokeAlpha;
    }

    internal void SetStrokeAlpha( float value )
    {
        strokeAlpha = value;
    }

    internal float GetFillAlpha()
    {
        return fillAlpha;
    }

    internal void SetFillAlpha( float value )
    {
        fillAlpha = value;
    }
}
