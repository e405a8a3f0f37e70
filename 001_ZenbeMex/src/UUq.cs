/*
 * Textbox story node (SUJiFaK reports StoryType.Textbox) tied to a source object that the
 * constructor gets from a document node via EUZ.t and then registers itself with. Its child
 * collection, layout and frame are each created on first demand and cached in fields. Instances
 * form a doubly linked chain through previousLinked and nextLinked. SUJiFL3 clones fields and
 * children, and SUJiFvr then rebuilds the links between clones from a map of originals to clones.
 * Position and offset values depend on Br().V() settings and on whether the node sits in a table
 * cell.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Math;
using System;
using System.Collections.Generic;
using System.Drawing;
internal sealed class UUq : SUJ, CN, zUZ
{
internal UUq( ZenbeMex.Node d )
{
// Starts at -1 and is copied unchanged into clones by SUJiFL3.
this.layoutIndex = -1;
this.source = EUZ.t( d );
this.f().EUZiFn( this );
}
static UUq()
{
defaultTag = new qU7();
}
internal override int d
{
get
{
return 1;
}
}
[System.Runtime.CompilerServices.SpecialName]
internal override int tU7iFl()
{
// A zero z() value defers to the base; any other value yields dK() plus vK().
if ( ( int )Br().V().z() == 0 )
return base.tU7iFl();
return this.dK() + this.vK();
}
internal override int v
{
get
{
return Pu.h( ( float )this.f().d );
}
}
internal override int c
{
get
{
// The result is clamped to be non-negative, so -3 from tU7iFz becomes 0.
if ( SUJiFw() )
return Math.Max( 0, tU7iFg().tU7iFz() );
return Pu.h( this.f().v );
}
}
internal override int t
{
get
{
return base.M + this.O();
}
}
[System.Runtime.CompilerServices.SpecialName]
internal override int SUJiFC3()
{
if ( SUJiFx() )
return 0;
// The base value counts only when oK() is nonzero. With SUJiFw true, oK zero and O() of 100, this
// returns 2500 + 0 + 100 = 2600.
var ar = ( int )this.tr().oK() == 0 ? 0 : base.SUJiFC3();
return this.GetFloatingOffset() + ar + this.O();
}
[System.Runtime.CompilerServices.SpecialName]
protected override bool SUJiFj()
{
return false;
}
[System.Runtime.CompilerServices.SpecialName]
internal override StoryType SUJiFaK()
{
return StoryType.Textbox;
}
internal override int n
{
get
{
return 25604;
}
}
internal override bool B
{
get
{
return this.SUJiFFK() == vUQ.Completed;
}
}
internal override pUJ SUJiFqK( bool d )
{
// Returns null when no collection exists yet and d is false.
if ( this.childCollection == null && d )
this.childCollection = new pUJ( this );
return this.childCollection;
}
internal override SUJ SUJiFL3()
{
var ar = new UUq( this.F() );
ar.IK( this.OK() );
ar.layoutIndex = this.layoutIndex;
ar.DUYiFB( DUYiFn() );
if ( this.childCollection != null )
{
// Children are cloned with the new node as their owner.
ar.childCollection = this.childCollection.B( ar );
}
SUJiFAK( ar );
return ar;
}
internal override void SUJiFvr( IDictionary<SUJ, SUJ> d, SUJ v )
{
// d maps original nodes to their clones and v is the original. If the original had a next link,
// HE.d looks up that link's clone in d, and this clone and that clone are linked both ways so the
// cloned chain mirrors the original. A lookup result that is not a UUq leaves this clone unlinked.
base.SUJiFvr( d, v );
var ar = ( UUq )v;
if ( ar.p() != null )
{
var fr = HE.d( d, ar.p() );
UUq ir = fr as UUq;
if ( ir != null )
{
this.A( ir );
ir.s( this );
}
}
}
internal override Point tU7iFW()
{
if ( Br().V().E() )
{
var i = tUZ.N( this );
return i != null
? i.I3()
: Point.Empty;
}
return base.tU7iFW();
}
internal override bi tU7iFJ()
{
if ( this.layout == null )
{
// Built once and then cached in layout.
this.layout = this.BuildLayout( new JUQ( this ) );
}
return this.layout;
}
internal override void tU7iFG( bi d )
{
if ( d == null )
{
// Only a null argument does anything, and w(false) looks up the frame without creating one.
FUJ ar = this.w( false );
if ( ar != null )
{
tU7.N3( ar );
}
}
}
internal PointF I( GU5 d )
{
// Each early return yields PointF.Empty: d equal to v3(), LU7iFI false, no row found, or A() false
// on the row.
if ( d == ( ( tU7 )this ).v3() )
return PointF.Empty;
if ( !this.DUYiFn().LU7iFI() )
{
return PointF.Empty;
}
var ar = UUq.FindOutermostRow( this );
if ( ar == null )
{
return PointF.Empty;
}
if ( !ar.DUYiFK().A() )
{
return PointF.Empty;
}
// X is taken from d.j() only when e() is true or horizontal positioning is relative to Column. Y
// is taken only when e() is true or vertical positioning is relative to Line or Paragraph.
var fr = Br().V().W() == RelativeHorizontalPosition.Column;
var ir = Br().V().Z();
var pr = this.e() ||
fr;
bool rr = this.e() ||
ir == RelativeVerticalPosition.Line ||
ir == RelativeVerticalPosition.Paragraph;
float sr = Pu.C3( !pr
? 0
: d.j().X );
float zr = Pu.C3( !rr
? 0
: d.j().Y );
return new PointF( sr, zr );
}
internal static bool V( SUJ d )
{
if ( d == null )
{
return false;
}
// Compares against the value UUq returns from n, so the cast below only runs for nodes reporting
// that same value.
if ( 25604 != d.n )
{
return false;
}
var ar = ( UUq )d;
return ar.f().EUZiFK();
}
bi BuildLayout( JUQ d )
{
var ar = new Ai( default( ri ) );
pP fr = SUY.y( this, ar );
ER ir = new ER( fr, new qP(), d.j().Document.vakp4t7mrajd5nwq2uqljxjc9uatfalciFN3(), false );
ir.k( d );
return ar;
}
static MUJ FindOutermostRow( tU7 d )
{
// Asks tU7iFa for a Row starting from the current node, then keeps searching from that row's
// tU7iFg(). The last row found is returned, or null when the first search finds nothing.
tU7 ar = d;
MUJ fr = null;
do
{
ar = ar.tU7iFa( tUJ.Row );
if ( ar != null )
{
fr = ( MUJ )ar;
ar = ar.tU7iFg();
}
} while ( ar != null );
return fr;
}
[System.Runtime.CompilerServices.SpecialName]
internal override bool SUJiFw()
{
return base.Br().e();
}
[System.Runtime.CompilerServices.SpecialName]
internal override bool SUJiFz()
{
var ar = Br().V().z();
// Subtracting in unsigned arithmetic makes each test a two-value range check, so this is true only
// for z() equal to 1, 2, 4 or 5. For 0, 0u - 1u wraps to 4294967295 and fails.
if (
( uint )ar - 1u <= 1u ||
( uint )ar - 4u <= 1u
)
{
return true;
}
return false;
}
internal bool e()
{
var ar = base.Br().V();
var fr = this.tU7iFb3().t();
// True only when tU7iFb3().t() is a Cell and at least one of the four conditions holds.
return fr.tU7iFu() == tUJ.Cell &&
(
base.Br().g() ||
ar.W() == RelativeHorizontalPosition.Character ||
ar.Z() == RelativeVerticalPosition.Line ||
( ( DUY )this ).N().h3()
);
}
internal ZenbeMex.Node F()
{
return this.f().EUZiFm();
}
internal UUq j()
{
return this.previousLinked;
}
internal void s( UUq d )
{
this.previousLinked = d;
}
internal UUq p()
{
return this.nextLinked;
}
internal void A( UUq d )
{
this.nextLinked = d;
}
internal UUq y()
{
// Follows previous links back to the first node of the chain.
UUq ar = this;
while ( ar.j() != null )
ar = ar.j();
return ar;
}
internal override void tU7iFb()
{
base.tU7iFb();
}
string zUZ.v
{
get
{
return this.f().EUZiFy();
}
}
string zUZ.d
{
get
{
return this.f().EUZiFs();
}
}
string zUZ.c
{
get
{
return this.f().EUZiFA();
}
}
internal EUZ f()
{
return this.source;
}
internal FUJ Q()
{
return w( true );
}
internal void a( FUJ d )
{
this.frame = d;
}
internal bool N()
{
var ar = this.F() as ZenbeMex.Drawing.Shape;
if ( ar == null )
{
return false;
}
// A node counts as linked when EUZiFY() is set or it has either link. Linked shapes whose markup
// language is the default value also get P() called as a side effect.
var fr = this.f().EUZiFY() || this.j() != null || this.p() != null;
var ir = ar.MarkupLanguage == default( ShapeMarkupLanguage );
if ( fr && ir )
{
ar.P();
}
return fr;
}
internal bool Y()
{
return this.F().GetAncestor( NodeType.Shape ) != null;
}
internal bool M()
{
return this.N() || UUq.H( this, null );
}
int GetFloatingOffset()
{
if ( !this.SUJiFw() )
{
return 0;
}
return 2500;
}
internal static bool H( UUq d, IDictionary<PUu, UUq> v )
{
// For group shapes this recurses into the children. With v null it returns true at the first
// linked descendant. With v given it adds each linked non-group node to v, keyed by its node, and
// returns false for groups.
if ( d.l() )
return false;
if ( d.F().NodeType == NodeType.GroupShape )
{
// The child collection is only created for group shapes whose markup language is the default
// value.
var ar = false;
var fr = d.F() as ShapeBase;
if ( fr != null && fr.MarkupLanguage == default( ShapeMarkupLanguage ) )
{
ar = true;
}
var ir = d.SUJiFqK( ar );
if ( ir == null )
{
return false;
}
ir.X().t();
while ( ir.X().g() && !ir.X().T() )
{
if ( H( ( UUq )ir.X().B(), v ) && v == null )
{
return true;
}
}
}
else
{
if ( d.j() != null || d.f().EUZiFY() )
{
if ( v != null )
{
v.Add( ( PUu )d.F(), d );
}
return true;
}
}
return false;
}
internal FUJ w( bool d )
{
if ( this.frame == null && d )
{
// Created lazily only when d is true, so Q() always yields a frame.
this.frame = new FUJ( this );
}
return this.frame;
}
internal bool T()
{
// Applies only to OfficeMath nodes, and is true when neither T() nor M() holds on them.
if ( this.F().NodeType != NodeType.OfficeMath )
{
return false;
}
OfficeMath ar = ( OfficeMath )this.F();
var fr = ar.T() || ar.M();
return !fr;
}
int CN.d
{
get
{
return this.GetTagSource().d;
}
set
{
this.GetTagSource().d = value;
}
}
CN GetTagSource()
{
// Nodes that do not implement CN fall back to the static defaultTag, so CN.d reads and writes for
// all such instances share one value.
var ar = this.F() as CN;
if ( ar == null )
{
CN fr = defaultTag;
return fr;
}
return ( CN )this.F();
}
static CN defaultTag;
int layoutIndex;
EUZ source;
pUJ childCollection;
bi layout;
UUq previousLinked;
UUq nextLinked;
FUJ frame;
}
