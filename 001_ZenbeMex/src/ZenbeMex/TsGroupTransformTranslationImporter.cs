using System;

namespace ZenbeMex
{
	/// <summary>
	/// Group shape transformation - Translation element. Defines the translation offset for the containing shape and its children.
	/// </summary>
	internal sealed class TsGroupTransformTranslationImporter : cUD
	{
		/// <summary>
		/// Six floats are expected, one per matrix element passed below.
		/// </summary>
		public TsGroupTransformTranslationImporter(TUL reader) : 
		base(MUL.Translation, reader, 6)
		{
		}

		protected override void cUDiFd(ReadOnlySpan<float> vectors)
		{
			ae newMatrix = this.m().I().Y();
			// The translation is prepended, so it applies before the group's existing transform.
			newMatrix.T(new ae(vectors[0], vectors[1], vectors[2], vectors[3], vectors[4], vectors[5]), IFs.Prepend);
			this.m().I().T(newMatrix);
		}
	}
}
