/// <summary>
/// Chooses the scope node a FieldRun is written into: the top of cygg when it is non-empty,
/// otherwise a special scope for runs where IsSpecialChar holds, or the main scope for the rest.
/// Both scopes are created on first use. The special one is inserted at index 0 of rootScope and
/// the main one is appended, so the special scope always comes first. ShouldNest is true when
/// NeedsNewFile holds or the run's scope differs from lastNode's.
/// </summary>
internal sealed class ErrorState : NodeWriterBase2
{
   private VisitorContainerNode specialScope;
   private VisitableWrapper mainScope;

   public ErrorState(ContextOptions options, VisitingNode visitor) : base(options, visitor)
   {
   }

   protected override CompositeNode5 GetScope(FieldRun run)
   {
      if (cygg.Count > 0)
      {
         return cygg.Peek();
      }
      if (run.IsSpecialChar())
      {
         return GetSpecialScope();
      }
      return GetMainScope();
   }

   public override CompositeNode5 GetCurrentScope()
   {
      return GetMainScope();
   }

   protected override bool ShouldNest(FieldRun run)
   {
      return NeedsNewFile(run) || !ReferenceEquals(GetScope(run), GetScope(lastNode));
   }

   private CompositeNode5 GetSpecialScope()
   {
      if (specialScope == null)
      {
         specialScope = new VisitorContainerNode();
         rootScope.InsertChild(0, specialScope);
      }
      return specialScope;
   }

   private CompositeNode5 GetMainScope()
   {
      if (mainScope == null)
      {
         mainScope = new VisitableWrapper();
         rootScope.AddChild(mainScope);
      }
      return mainScope;
   }
}
