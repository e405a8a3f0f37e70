/// <summary>
/// ResolveBinding(bool) returns null when checking is requested and the owner cell is already bound
/// to Target, and otherwise defers to the parameterless overload. The parent container is always
/// null, and IsReadOnly always returns false.
/// </summary>
abstract class ConstraintBase : ModelNode, Factory, ElementBase
{
	public Cell2 ResolveBinding(bool checkBinding)
	{
		if (checkBinding && OwnerCell.IsBoundTo(Target, true))
		{
			return null;
		}
		
		return ResolveBinding();
	}

    [System.Runtime.CompilerServices.SpecialName]
    public Cell2 GetParentContainer() 
    {
        return null;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsReadOnly() 
    {
        return false;
    }
}
