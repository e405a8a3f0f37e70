/*
 * Lays out glyphs from per-character values, placed on whichever axis the TextTransform scale
 * comes from. The constructor's BuildValues widens the value array when the text is longer,
 * putting zeros at each CR or LF so the remaining values line up with the other characters;
 * GetValueArray then prefers that widened copy.
 */
using SelneNo;

internal sealed partial class ProportionalSizeLayout:ScaledLayoutBase
{
    public ProportionalSizeLayout(OperationContext context):base(context){BuildValues();}
    protected override PixelBuffer GetValueArray()
    {
        if(this.customValues!=null)
            return this.customValues;
        return base.GetValueArray();
    }
    protected override SizeF MeasureSize(int index,Glyph glyph)
    {
	    float scale=FontMetricsProvider.GetScale(TextTransform);
	    float inverse=1f/scale;
	    // Divides by the scale; e.g. value 12 with scale 2 gives 6.
	    float size=GetValueArray().GetValue(index)*inverse;
	    SizeF result=new SizeF();
	    if(scale==TextTransform.M11)
		    result.Width=size;
	    else
		    result.Height=size;
	    return result;
    }
    private void BuildValues()
    {
        var text=this.GetCharacters();
        PixelBuffer values=GetValueArray();
        if(text.Length<=values.Length)
            return;float[] expanded;
        expanded=new float[text.Length];
        // For text "ab\ncd" and values v0..v3, expanded becomes v0,v1,0,v2,v3.
        int expectedSkips=text.Length-values.Length,skipped=0,i;
        for(i=0;i<text.Length;i++)
        {
            if(IsLineBreak(text[i]))
            {
                expanded[i]=0;
                skipped++;
            }
            else
                expanded[i]=values.GetValue(i-skipped);
        }
        // The count of CR and LF characters must equal the length difference between text and
        // values.
        if(expectedSkips!=skipped)
            throw new System.ArgumentOutOfRangeException(ResourceStrings.GetString(-1713444763));
        this.customValues=new PixelBuffer(new object[]{expanded});
    }
    private static bool IsLineBreak(int character)
    {
        return character==10||character==13;
    }
}
