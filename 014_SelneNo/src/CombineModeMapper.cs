/*
 * Maps each EMF+ combine mode to the System.Drawing CombineMode of the same name, one to one. Any
 * other value, such as an undefined integer cast to the enum, throws NotSupportedException.
 */
using System;
using System.Drawing.Drawing2D;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

internal static class CombineModeMapper
{
	public static CombineMode ToCombineMode(EmfPlusCombineMode combineMode)
	{
		return combineMode switch
		{
			EmfPlusCombineMode.CombineModeIntersect => CombineMode.Intersect, 
			EmfPlusCombineMode.CombineModeUnion => CombineMode.Union, 
			EmfPlusCombineMode.CombineModeXor => CombineMode.Xor, 
			EmfPlusCombineMode.CombineModeExclude => CombineMode.Exclude, 
			EmfPlusCombineMode.CombineModeReplace => CombineMode.Replace, 
			EmfPlusCombineMode.CombineModeComplement => CombineMode.Complement, 
			_ => throw new NotSupportedException(), 
		};
	}
}
