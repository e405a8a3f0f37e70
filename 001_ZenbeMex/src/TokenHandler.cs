/*
 * Dispatches a block by its cqfr() kind: fdib, fdel and fdim call abla, fdic also calls the sink's
 * bkcf, fdia calls cghn and then bkcc, and fdid or any unlisted kind does nothing.
 */
using ZenbeMex;
using System.Diagnostics.CodeAnalysis;
internal sealed class TokenHandler : NodeHandler
{
public TokenHandler()
{
}
internal override void ProcessToken(BlockBase block, TokenSink sink)
{
switch (block.cqfr())
{
case LayoutKind.fdib:
block.abla();
return;

case LayoutKind.fdia:
cghn(block);
sink.bkcc();
return;

case LayoutKind.fdic:
block.abla();
sink.bkcf();
return;

case LayoutKind.fdel:
case LayoutKind.fdim:
block.abla();
return;

case LayoutKind.fdid:
return;
}
}
}
