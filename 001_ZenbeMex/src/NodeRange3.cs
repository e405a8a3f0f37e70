/*
 * Pairs a start entry with the end node that NodeFinder.erew locates from the start's index. It
 * checks that both exist and that neither reports fhgq, scans the nodes between them in pre-order,
 * and can remove both ends.
 */
using System.Collections.Generic;

internal sealed class NodeRange3
{
   private readonly EntryBase2 start;
   private readonly DocumentNodeBase end;

   internal NodeRange3(EntryBase2 startNode)
   {
      this.start = startNode;
      // The end is looked up only when a start exists, so a null start gives a null end.
      this.end = ((this.Start() != null) ? NodeFinder.erew(startNode.Document, startNode.GetIndex()) : null);
   }

   internal NodeRange3(ZenbeMex.Node node, bool flag)
   {
      this.start = NodeFinder.erew(node, flag);
      this.end = ((this.Start() != null) ? NodeFinder.erew(node.Document, this.Start().GetIndex()) : null);
   }

   internal EntryBase2 Start()
   {
      return this.start;
   }

   internal DocumentNodeBase End()
   {
      return this.end;
   }

   internal bool IsValidRange()
   {
      if (this.Start() == null)
      {
         return false;
      }
      if (this.End() == null)
      {
         return false;
      }
      if (this.Start().fhgq())
      {
         return false;
      }
      if (this.End().fhgq())
      {
         return false;
      }
      return true;
   }

   internal bool ContainsNoSpecialNodes()
   {
      if (!this.IsValidRange())
      {
         return false;
      }
      // The walk begins after Start and is bounded by End through NextPreOrder.
      for (ZenbeMex.Node node = this.Start().NextPreOrder(this.End()); node != null; node = node.NextPreOrder(this.End()))
      {
         // Every node is tested with the same StartIsSpecial value, which is true only when Start
         // is an ArcShape.
         if (NodeTypeChecker.cdlo(node, this.StartIsSpecial()))
         {
            return false;
         }
      }
      return true;
   }

   internal bool StartIsSpecial()
   {
      return this.Start() is ArcShape;
   }

   /// <summary>
   /// Removes only the two bounding nodes, not the ones between them; both must be non-null.
   /// </summary>
   internal void RemoveRange()
   {
      this.Start().Remove();
      this.End().Remove();
   }
}
