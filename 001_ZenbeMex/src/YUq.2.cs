/// <summary>
/// Returns tU7iFg()'s tU7iFz value, or zero when tU7iFg() is null, and clones via SUJiFAK.
/// </summary>
internal sealed class YUq : NUq
{
internal YUq() : base( 9245 )
{
}
[System.Runtime.CompilerServices.SpecialName]
internal override int SUJiFcK()
{
if ( tU7iFg() == null )
{
return 0;
}
return tU7iFg().tU7iFz();
}
internal override SUJ SUJiFL3()
{
SUJ ar = new YUq();
SUJiFAK( ar );
return ar;
}
}
