/*
 * ShapeSettings variant that supplies a null drawing context and reports kind 100.
 */
using System;
internal sealed class DefaultLineCode : ShapeSettings
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override BoundedDrawable2 CreateContext()
	{
		return null;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal override byte GetKind()
	{
		return Convert.ToByte(100);
	}
}
