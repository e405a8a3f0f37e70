/*
 * Turns the items of a math container into a flat list of layout containers. A MathTokenReader
 * expands each named item into tokens. Consecutive tokens are grouped into a Text, Run or
 * Placeholder container according to each token's brush kind. Break nodes add a standalone
 * PlaceholderResult, and all other items are dropped. The list is rebuilt on every ConvertNodes
 * call.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class MathNodeConverter
{
   private System.Collections.Generic.List<ILayoutMetrics> items;
   private readonly IModuleProvider modules;

   public MathNodeConverter(IModuleProvider moduleProvider)
   {
      this.modules = moduleProvider;
   }

   public System.Collections.Generic.List<ILayoutMetrics> ConvertNodes(IMathContainer container)
   {
      this.items = new System.Collections.Generic.List<ILayoutMetrics>();
      using (System.Collections.Generic.IEnumerator<IMathItem> enumerator = container.ehwk().GetEnumerator())
      {
         while (enumerator.MoveNext())
         {
            IMathItem current = enumerator.Current;
            INamedItem namedItem = current as INamedItem;
            if (namedItem != null)
            {
               // The flag is read from the container once for each named item.
               this.AddItem(namedItem, container.ehwl().ezcj());
            }
            else
            {
               if (current is IBreakNode)
               {
                  this.AddBreak();
               }
            }
         }
      }
      return this.items;
   }

   private void AddBreak()
   {
      this.items.Add(new PlaceholderResult());
   }

   private void AddItem(INamedItem item, bool flag)
   {
      // Starting from the last container already in the list lets the first tokens of this item
      // join a container left by the previous item.
      ILayoutMetrics last = null;
      if (this.items.Count > 0)
      {
         last = this.items[this.items.Count - 1];
      }
      MathTokenReader reader = new MathTokenReader(this.modules);
      foreach (IShapeStyle current in reader.efzm(item, flag))
      {
         // If the last container's path is Text, Text tokens keep joining it, and the first token
         // of another kind starts a new container of that token's kind.
         if (MathNodeConverter.NeedsNewContainer(current, last))
         {
            last = this.CreateContainer(current);
         }
         // A container that is not an IEntityCollection takes no children, so tokens routed to it
         // are dropped.
         IEntityCollection collection = last as IEntityCollection;
         if (collection != null)
         {
            collection.AddChild(current);
         }
      }
   }

   private static bool NeedsNewContainer(IShapeStyle token, ILayoutMetrics last)
   {
      if (last == null)
      {
         return true;
      }
      // A placeholder container never takes further tokens; the next token always starts a new
      // container.
      if (last.GetPath() == NodeKind7.Placeholder)
      {
         return true;
      }
      if (last.GetPath() == NodeKind7.Text && token.GetBrush() != TokenKind2.Text)
      {
         return true;
      }
      if (last.GetPath() == NodeKind7.Run && token.GetBrush() != TokenKind2.Run)
      {
         return true;
      }
      return false;
   }

   private ILayoutMetrics CreateContainer(IShapeStyle token)
   {
      ILayoutMetrics container;
      switch (token.GetBrush())
      {
         case TokenKind2.Text:
            container = new TextResult();
            break;
         case TokenKind2.Run:
            container = new RunResult();
            break;
         case TokenKind2.Placeholder:
            container = new PlaceholderResult();
            break;
         default:
            // Any brush outside Text, Run and Placeholder throws here and aborts the conversion.
            throw new System.ArgumentOutOfRangeException();
      }
      this.items.Add(container);
      return container;
   }
}
