/// <summary>
/// Holds a run of spaces whose count is stored as a short and clamped to 0–32767, with its text
/// drawn from a static cache of short space strings. Width comes from GetSpaceWidth, which depends
/// on B(). The T and K flags and SUJiFGK and u decide whether the run is rigid or compressible and
/// how much extra amount goes before or after it. These depend on S3(), on the qUJ flags checked
/// through Kr, on whether the run ends its line and on whether it is a single space (m()).
/// </summary>
internal sealed class XUq : SUJ
{
XUq()
{
this.spaceCount = 1;
}
internal XUq( int d )
{
this.spaceCount = 1;
this.SetSpaceCount( d );
}
static XUq()
{
// The cache holds strings of length 0 through 9. n(5) returns a cached string, while n(12)
// allocates a new one each call.
cachedSpaces = new string[10];
for ( int ar = 0; ar < cachedSpaces.Length; ar++ )
{
cachedSpaces[ar] = new string( ' ', ar );
}
}
internal override int d
{
get
{
return 10754;
}
}
internal override string v
{
get
{
return n( this.spaceCount );
}
}
internal static string n( int d )
{
if ( d >= XUq.cachedSpaces.Length )
{
return new string( ' ', d );
}
return XUq.cachedSpaces[d];
}
internal override int c
{
get
{
return this.spaceCount;
}
}
[System.Runtime.CompilerServices.SpecialName]
internal override bool SUJiFU()
{
return true;
}
internal void SetSpaceCount( int d )
{
// The value is clamped before the short cast, so -4 stores 0 and 40000 stores 32767.
if ( d < 0 )
{
this.spaceCount = 0;
return;
}
if ( d > 32767 )
{
this.spaceCount = 32767;
return;
}
this.spaceCount = ( short )d;
}
internal override SUJ SUJiFzK( int d )
{
XUq ar = new XUq();
this.Ur().eUiiFn( this, ar, d );
this.KK( 0 );
this.QK( ar );
return ar;
}
internal override bool SUJiFlK( bool d )
{
if ( !this.mr( vUQ.Split, d ) )
{
return false;
}
XUq ar = ( XUq )this.a3();
this.Ur().eUiiFb( this, ar );
this.N();
return true;
}
internal override int SUJiFxK( int d )
{
// The total is SUJiFWK's result for one space width plus mK() and SK(d).
int ar = this.SUJiFWK( this.GetSpaceWidth(), 1 );
return ar + this.mK() + this.SK( d );
}
[System.Runtime.CompilerServices.SpecialName]
internal override int SUJiFtK()
{
if ( this.B() )
{
// When B() is true, the width is o() multiplied by base.m. Otherwise Ur().eUiiFv decides it.
return this.tr().nr().o() * base.m;
}
return this.Ur().eUiiFv( this );
}
internal override int t
{
get
{
return this.spaceCount;
}
}
internal int GetSpaceWidth()
{
if ( !this.B() )
{
// 32 is the space character's code, so this asks for the space glyph's width when B() is false.
return this.tr().nr().e3( 32 );
}
return this.tr().nr().o();
}
protected override bool e
{
get
{
return !this.p() && this.B() && this.tr().tK();
}
}
[System.Runtime.CompilerServices.SpecialName]
internal override bool SUJiFi()
{
return true;
}
internal override SUJ SUJiFL3()
{
SUJ ar = new XUq( base.m );
this.SUJiFAK( ar );
return ar;
}
internal override bool I
{
get
{
return this.SUJiFFK() == vUQ.Completed;
}
}
internal override bool T
{
get
{
if ( base.DUYiFn() == null )
{
return false;
}
if ( !( ( DUY )this ).N().S3() )
{
return false;
}
if ( !this.IsLastInLine() )
{
// After the early false returns, the result is true unless all the nested conditions hold. If they
// all hold, the result is whether the Rigid flag is set.
if ( !IU7.B( this.tr().p3() ) || this.cr().f().dK() )
{
if ( !( ( DUY )this ).N().Z3() || !this.IsMarked() )
{
if ( this.m() )
{
return this.Kr( qUJ.Rigid );
}
}
}
}
return true;
}
}
internal override bool K
{
get
{
// True when DUYiFn exists and either S3() is false or all four of tK(), m(), no NoCompress and not
// last in line hold.
return base.DUYiFn() != null && ( !( ( DUY )this ).N().S3() || this.tr().tK() && this.m() && !this.Kr( qUJ.NoCompress ) && !this.IsLastInLine() );
}
}
[ZenbeMex.XAttr.PCB]
bool IsLastInLine()
{
return this.tU7iFb3().X3() == this;
}
internal override int SUJiFGK( eU5 d )
{
if ( this.ZK() != null )
{
return 0;
}
if ( this.tr().yK() == nCQ.Superscript && this.Kr( qUJ.Hidden ) )
{
return 0;
}
int ar = 0;
var fr =( ( DUY )this ).N().S3();
bool ir = !fr;
switch ( d )
{
case eU5.Before:
if ( ir || ( this.m() && !this.Kr( qUJ.NoResize ) ) )
{
// Ceiling of a quarter of O, so O of 10 gives 3.
ar = ( int )System.Math.Ceiling( ( double )base.O / 4d );
}
break;
case eU5.After:
var pr = ( ( DUY )this ).N().k3() && ( ( DUY )this ).N().S3() && !this.tr().nr().V().K3();
if ( !pr )
{
if ( ir || this.m() )
{
bool rr = fr && !base.tr().tK();
ar = Dh.S( base.O, base.tr().nr(), rr );
}
}
break;
}
return ar;
}
internal int u( eU5 d )
{
if ( this.ZK() != null || this.Kr( qUJ.Hidden ) || d == eU5.After )
{
return 0;
}
int ar = 0;
var fr =!( ( DUY )this ).N().S3();
if ( fr || ( this.m() && !this.Kr( qUJ.NoResize ) ) )
{
// Integer half of O, so O of 7 gives 3. After, hidden and ZK-attached runs give 0.
ar = base.O / 2;
}
return ar;
}
[ZenbeMex.XAttr.PCB]
internal bool m()
{
// True only for a single-space run without the Fixed flag.
return base.m == 1 && !this.Kr( qUJ.Fixed );
}
[ZenbeMex.XAttr.PCB]
bool IsMarked()
{
if ( this.a() )
{
return false;
}
return this.Kr( qUJ.Trailing );
}
internal override bool U
{
get
{
return !this.B();
}
}
internal override ZenbeMex.Shaping.UnicodeScript g
{
get
{
return ZenbeMex.Shaping.UnicodeScript.Common;
}
}
static string[] cachedSpaces;
short spaceCount;
}
