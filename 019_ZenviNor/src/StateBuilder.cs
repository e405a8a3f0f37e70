/// <summary>
/// Builds the state for percent-marked entities.
/// </summary>
internal sealed class StateBuilder : Matrix4Writer
{
	   internal override StyledElement CreateEntity()
	    {
		   return new PercentMarked();
	    }

	   internal override bool ProcessEntity(IRenderState2 state, StyledElement entity)
	    {
		   // A null state, or an entity that is not PercentMarked, returns false without calling
		   // the base.
		   if (state == null)
		   {
			   return false;
		   }

		   PercentMarked marked = entity as PercentMarked;
		   if (marked == null)
		   {
			   return false;
		   }

		   // With an empty stack no marker is attached, but the entity still goes through base
		   // processing.
		   if (state.GetStack().Count > 0)
		   {
			   state.GetStack().Peek().AddMarker(marked);
		   }

		   return base.ProcessEntity(state, entity);
	    }
}
