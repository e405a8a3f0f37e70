/*
 * Creates a shading renderer from the shading type stored in the dictionary. Axial and radial
 * types go to acrl. Every other type throws NotImplementedException under NoRecovery and otherwise
 * yields a NullRenderer.
 */
using System;

internal sealed partial class ShadingFactory
{
	public static ShapeBase2 CreateShading(PropertyDictionary dictionary, SelneNo.DataRecoveryMode mode)
	{
		ShadingType shadingType = (ShadingType)dictionary.GetInt(StringDecoder.DecodeString(312943250));
		ShapeBase2 result;
		switch (shadingType)
		{
		case ShadingType.Axial:
		case ShadingType.Radial:
			result = acrl(dictionary, shadingType);
			break;
		case ShadingType.FunctionBased:
		case ShadingType.FreeFormGouraudShadedTriangleMesh:
		case ShadingType.LatticeFormGouraudShadedTriangleMesh:
		case ShadingType.CoonsPatchMesh:
		case ShadingType.TenzorProductPatchMesh:
		default:
			if (mode == SelneNo.DataRecoveryMode.NoRecovery)
			{
				throw new NotImplementedException($"{shadingType}{StringDecoder.DecodeString(312943264)}");
			}
			result = new NullRenderer();
			break;
		}
		return result;
	}
}
