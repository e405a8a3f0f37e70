/*
 * Models a media at-rule whose query list sits in a settable CommaSeparatedList, renders the rule
 * as text, and compares rules by nesting depth, parent rule and query items. Render rents a pooled
 * builder and routes through RenderTo, which writes the header, delegates the body to WriteBody
 * and closes the brace.
 */
using System;
using System.ComponentModel;




using System.IO;
using System.Linq;

internal sealed    class MediaRule:IResourceSink, IEquatable<MediaRule>
{ private CommaSeparatedList _declarations;
/// <summary>
/// The declarations start as null here, and RenderTo calls ToString on them, so SetDeclarations
/// must run before rendering.
/// </summary>
public     MediaRule ()
{}

    public  override   string  RuleName()
    {
return   StringTable.Lookup(678474880);}
    public  override   AtRuleKind   Category()
    { return   AtRuleKind.Media;}
public  CommaSeparatedList GetDeclarations()
{return   this._declarations;}
public   void SetDeclarations(CommaSeparatedList value)
{  this._declarations= value;}
  
  public  override  string Render (LayoutState provider)
    {
var stringBuilder=StringBuilderPool.RentBuilder();

    using (var writer=new StringWriter (stringBuilder))
{
this.RenderTo (provider, writer);}

        return StringBuilderPool.ReturnBuilder (stringBuilder);}
   

public override void RenderTo(LayoutState provider, TextWriter writer)
{
    if (provider == null)
    { throw new ArgumentNullException(StringTable.Lookup(678474899));}
     // In compact mode the header and the closing brace are indented by chain length minus one
     // tabs (three gives two tabs), and a newline follows the header. Otherwise no indent is
     // written.
     var text=provider.GetIsCompact()?new string('\t', ((LinkedNode)this).ChainLength () - 1) : string.Empty;
    writer.Write(text);
    writer.Write('@');
    writer.Write(StringTable.Lookup(678474984));
    writer.Write(' ');
    writer.Write(_declarations.ToString ());
    writer.Write(' ');
    writer.Write(StringTable.Lookup(678474980));
    if (provider.GetIsCompact())
    { writer.WriteLine();}
     WriteBody(provider, writer);
    writer.Write(text);
    writer.Write('}');
}
public  static bool AreEquivalent(MediaRule  lhs ,MediaRule  rhs)
{
if (ReferenceEquals(lhs, rhs))
{return    true;}
if (rhs == null || lhs == null)
{
    return  false;
}
// Rules match only with equal chain length, the very same parent rule object, and declaration
// lists that ContainSameItems judges to hold the same StyleName items.
return  ((LinkedNode)lhs).ChainLength() == ((LinkedNode)rhs).ChainLength() && ReferenceEquals(lhs.GetParentRule(), rhs.GetParentRule()) && EnumerableExtensions.ContainSameItems<StyleName>(lhs._declarations, rhs._declarations);
}
    public override bool Equals(FunctionValue other)
    {
  return  AreEquivalent (this,(object)other as MediaRule);}

    public  bool Equals(MediaRule other)
    {
        
return  AreEquivalent(this, other);
}

   
    public override  bool Equals(object  other)
{

return AreEquivalent(this, other as MediaRule);
    }}
