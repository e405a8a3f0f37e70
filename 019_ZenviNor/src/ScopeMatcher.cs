/*
 * Handles TypeCodeRecord entities in two steps. Reading stores a code taken from the owner's
 * header and adds one to the owner's width. Processing finds the owner's node whose depth equals
 * that code, links it under the node on top of the owner's stack, and pushes it. Both steps return
 * false when the owner or record is missing or doesn't match.
 */
using System;

internal sealed class ScopeMatcher : CodecBase4
{
  internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480()
  {
    return (StyledElement) new TypeCodeRecord();
  }

  internal override bool ReadEntity(IRenderState2 owner, StyledElement designInfo)
  {
    if (owner == null)
      return false;
    TypeCodeRecord typeCodeRecord = designInfo as TypeCodeRecord;
    if (typeCodeRecord == null)
      return false;
    if (owner.GetHeader() == null)
      return false;
    try
    {
      // Any exception is swallowed and reported as false. The width is only incremented after the
      // code has been set.
      typeCodeRecord.SetCode(owner.GetHeader().__nb8657ea6b4170abd9ef9976c());
      owner.SetWidth(owner.GetWidth() + 1);
    }
    catch (Exception ex)
    {
      return false;
    }
    return true;
  }

  internal override bool ProcessEntity(IRenderState2 owner, StyledElement designInfo)
  {
    if (owner == null)
      return false;
    TypeCodeRecord typeCodeRecord = designInfo as TypeCodeRecord;
    if (typeCodeRecord == null)
      return false;
    WhipNode node = (WhipNode) null;
    // There is no break here, so when several nodes share the depth, the last one wins.
    foreach (WhipNode candidate in owner.__na4d12f40f5fefaecd5689a55())
    {
      if (candidate.GetDepth() == typeCodeRecord.GetCode())
        node = candidate;
    }
    if (node == null)
      return false;
    // On an empty stack the node has no parent. Otherwise it becomes a child of the current top
    // before becoming the new top.
    if (owner.GetStack().Count > 0)
      owner.GetStack().Peek().GetChildren().Add(node);
    owner.GetStack().Push(node);
    return base.ProcessEntity(owner, designInfo);
  }
}
