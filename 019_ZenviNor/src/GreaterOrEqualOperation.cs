/*
 * Pops the right operand and then the left from the reader's stack and pushes left >= right as a
 * BooleanValue; throws with fewer than two items.
 */
using System;

internal sealed class GreaterOrEqualOperation : NamedReference
{
  internal override void Accept(DocumentReader3 reader)
  {
      if (reader == null)
          return;
      if (reader.GetItemCount() < 2)
          throw new Exception(ResourceStrings2.GetString(-923435086));
      TypedValue right = reader.PopItem();
      TypedValue left = reader.PopItem();
      reader.PushItem(new BooleanValue(left >= right));
  }
}
