/*
 * Copyable item holding a ShapeKind2 target. IsReady always returns false, and CopyFrom copies the
 * base state and then the target.
 */
#pragma warning disable CS0626

internal sealed class Scene3D : CopyableItem
{
	internal ShapeKind2 target;

	internal ShapeKind2 GetTarget()
	{
		return target;
	}

	internal void SetTarget(ShapeKind2 value)
	{
		target = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override bool IsReady()
	{
		return false;
	}

	internal override void CopyFrom(CopyableItem source)
	{
		base.CopyFrom(source);
		// Casts source to Scene3D, so any other CopyableItem type throws after base.CopyFrom has
		// already run.
		target = ((Scene3D)source).target;
	}
}
