/*
 * Turns each operation on a region into a small serializable object that pairs an operation kind
 * (ActionType) with its single operand (ActionData), so a sequence of region operations can be
 * kept as plain data. RegionActionsList in the same namespace holds these objects; its AddAction
 * appends one and then calls the OnChangeActionList handler if one is set. Each subclass fixes its
 * kind as a constant and stores one operand given to its constructor: a GraphicsPath for the path
 * variants and CreateFromPath, a RectangleF for the rectangle variants and CreateFromRectangle, a
 * Region for the other-region variants, a Matrix for Transform, and nothing for MakeEmpty and
 * MakeInfinite. A consumer reads ActionType first and then casts ActionData to the matching type.
 */
namespace Aspose.PSD
{
	using System;
	using Aspose.Drawing;
	using Aspose.Drawing.Drawing2D;

	#region Region actions for stub class

	/// <summary>
	/// Implementation of data container for stub class where we save all actions with region
	/// </summary>
	[Serializable]
	internal abstract class RegionAction
	{
		#region Properties

		/// <summary> Returns object that can be safely casted to one of supported types </summary>
		public abstract object ActionData
		{
			// The subclasses here return the operand that matches ActionType, typed as object.
			// That operand is a GraphicsPath, RectangleF, Region or Matrix, or null for the two
			// actions that take no operand.
			get;
		}
		/// <summary>
		/// Read this before casting ActionData, because the operand type depends on the kind. Each
		/// subclass returns one fixed constant and never varies it per instance.
		/// </summary>
		public abstract RegionActionType ActionType
		{
			get;
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Protected, so instances come only from the subclasses. It sets no state, because each
		/// subclass keeps its own operand field.
		/// </summary>
		protected RegionAction()
		{
		}

		#endregion
	}
	#endregion

	namespace RegionActions
	{
		/// <summary>
		/// ComplementPathRegionAction
		/// </summary>
		[Serializable]
		internal sealed class ComplementPathRegionAction : RegionAction
		{
			#region Private fields

			/// <summary>
			/// Readonly, so the path is fixed once the constructor runs. The constructor stores the
			/// argument as given, with no null check and no clone.
			/// </summary>
			private readonly GraphicsPath graphicsPath;

			#endregion

			public ComplementPathRegionAction(GraphicsPath a)
			{
				this.graphicsPath = a;
			}

			#region Properties

			/// <summary>
			/// Callers cast this back to GraphicsPath when ActionType is ComplementPath.
			/// </summary>
			public override object ActionData
			{
				get
				{
					return this.graphicsPath;
				}
			}
			public override RegionActionType ActionType
			{
				get
				{
					return RegionActionType.ComplementPath;
				}
			}

			#endregion
		}

		/// <summary>
		/// ComplementRegionAction
		/// </summary>
		[Serializable]
		internal sealed class ComplementRegionAction : RegionAction
		{
			#region Private fields

			/// <summary>
			/// The rectangle operand, set only by the constructor. Unlike the ComplementPath field
			/// it is not readonly, though nothing in this class reassigns it.
			/// </summary>
			private RectangleF rectangle;

			#endregion

			public ComplementRegionAction(RectangleF a)
			{
				this.rectangle = a;
			}

			#region Properties

			/// <summary>
			/// Returns the rectangle typed as object, so a caller unpacks it with a RectangleF cast
			/// after seeing ActionType Complement.
			/// </summary>
			public override object ActionData
			{
				get
				{
					return this.rectangle;
				}
			}
			public override RegionActionType ActionType
			{
				get
				{
					return RegionActionType.Complement;
				}
			}

			#endregion
		}

		/// <summary>
		/// ComplementVsOtherRegionAction
		/// </summary>
		[Serializable]
		internal sealed class ComplementVsOtherRegionAction : RegionAction
		{
			#region Private fields

			/// <summary>
			/// The operand is another whole Region, which separates ComplementVsOther from the
			/// rectangle and path forms of complement.
			/// </summary>
			private Region region;

			#endregion

			public ComplementVsOtherRegionAction(Region a)
			{
				this.region = a;
			}

			#region Properties

			public override object ActionData
			{
				get
				{
					// Returns the stored Region instance itself, so any later change to that
					// region is seen through this action.
					return this.region;
				}
			}
			public override RegionActionType ActionType
			{
				get
				{
					return RegionActionType.ComplementVsOther;
				}
			}

			#endregion
		}

		/// <summary>
		/// CreateFromPathRegionAction
		/// </summary>
		[Serializable]
		internal sealed class CreateFromPathRegionAction : RegionAction
		{
			#region Private fields

			/// <summary>
			/// This path builds the region rather than being combined with an existing one. It is
			/// paired with ActionType CreateFromPath.
			/// </summary>
			private GraphicsPath graphicsPath;

			#endregion

			public CreateFromPathRegionAction(GraphicsPath a)
			{
				this.graphicsPath = a;
			}

			#region Properties

			public override object ActionData
			{
				get
				{
					return this.graphicsPath;
				}
			}
			public override RegionActionType ActionType
			{
				get
				{
					return RegionActionType.CreateFromPath;
				}
			}

			#endregion
		}

		/// <summary>
		/// CreateFromRectangleRegionAction
		/// </summary>
		[Serializable]
		internal sealed class CreateFromRectangleRegionAction : RegionAction
		{
			#region Private fields

			/// <summary>
			/// This rectangle builds the region and is paired with CreateFromRectangle, the
			/// rectangle counterpart of CreateFromPathRegionAction.
			/// </summary>
			private RectangleF rectangle;

			#endregion

			public CreateFromRectangleRegionAction(RectangleF a)
			{
				this.rectangle = a;
			}

			#region Properties

			public override object ActionData
			{
				get
				{
					return this.rectangle;
				}
			}
			public override RegionActionType ActionType
			{
				get
				{
					return RegionActionType.CreateFromRectangle;
				}
			}

			#endregion
		}

		/// <summary>
		/// ExcludeOtherRegionAction
		/// </summary>
		[Serializable]
		internal sealed class ExcludeOtherRegionAction : RegionAction
		{
			#region Private fields

			/// <summary>
			/// The Region operand for ExcludeOther. This kind name lacks the VsOther suffix that
			/// the complement, intersect, union and xor region variants use, so match on the exact
			/// enum value.
			/// </summary>
			private Region region;

			#endregion

			public ExcludeOtherRegionAction(Region a)
			{
				this.region = a;
			}

			#region Properties

			public override object ActionData
			{
				get
				{
					return this.region;
				}
			}
			public override RegionActionType ActionType
			{
				get
				{
					return RegionActionType.ExcludeOther;
				}
			}

			#endregion
		}

		/// <summary>
		/// ExcludePathRegionAction
		/// </summary>
		[Serializable]
		internal sealed class ExcludePathRegionAction : RegionAction
		{
			#region Private fields

			/// <summary>
			/// The path removed from the region for ExcludePath. It is stored with no null check.
			/// </summary>
			private GraphicsPath graphicsPath;

			#endregion

			public ExcludePathRegionAction(GraphicsPath a)
			{
				this.graphicsPath = a;
			}

			#region Properties

			public override object ActionData
			{
				get
				{
					return this.graphicsPath;
				}
			}
			public override RegionActionType ActionType
			{
				get
				{
					return RegionActionType.ExcludePath;
				}
			}

			#endregion
		}

		/// <summary>
		/// ExcludeRegionAction
		/// </summary>
		[Serializable]
		internal sealed class ExcludeRegionAction : RegionAction
		{
			#region Private fields

			/// <summary>
			/// The rectangle operand for Exclude, the rectangle form of ExcludePath and
			/// ExcludeOther.
			/// </summary>
			private RectangleF rectangle;

			#endregion

			public ExcludeRegionAction(RectangleF a)
			{
				this.rectangle = a;
			}

			#region Properties

			public override object ActionData
			{
				get
				{
					// Returns the rectangle typed as object, so the caller needs a RectangleF
					// cast.
					return this.rectangle;
				}
			}
			public override RegionActionType ActionType
			{
				get
				{
					return RegionActionType.Exclude;
				}
			}

			#endregion
		}

		/// <summary>
		/// IntersectPathRegionAction
		/// </summary>
		[Serializable]
		internal sealed class IntersectPathRegionAction : RegionAction
		{
			#region Private fields

			/// <summary>
			/// The path operand for IntersectPath. It is kept as passed and returned unchanged by
			/// ActionData.
			/// </summary>
			private GraphicsPath graphicsPath;

			#endregion

			public IntersectPathRegionAction(GraphicsPath a)
			{
				this.graphicsPath = a;
			}

			#region Properties

			public override object ActionData
			{
				get
				{
					return this.graphicsPath;
				}
			}
			public override RegionActionType ActionType
			{
				get
				{
					return RegionActionType.IntersectPath;
				}
			}

			#endregion
		}

		/// <summary>
		/// IntersectRegionAction
		/// </summary>
		[Serializable]
		internal sealed class IntersectRegionAction : RegionAction
		{
			#region Private fields

			/// <summary>
			/// The rectangle operand for Intersect. Its sibling classes IntersectPath and
			/// IntersectVsOther take a path and a region instead.
			/// </summary>
			private RectangleF rectangle;

			#endregion

			public IntersectRegionAction(RectangleF a)
			{
				this.rectangle = a;
			}

			#region Properties

			public override object ActionData
			{
				get
				{
					return this.rectangle;
				}
			}
			public override RegionActionType ActionType
			{
				get
				{
					return RegionActionType.Intersect;
				}
			}

			#endregion
		}

		/// <summary>
		/// IntersectVsOtherRegionAction
		/// </summary>
		[Serializable]
		internal sealed class IntersectVsOtherRegionAction : RegionAction
		{
			#region Private fields

			/// <summary>
			/// The Region operand for IntersectVsOther. A caller must cast ActionData to Region,
			/// not to RectangleF or GraphicsPath.
			/// </summary>
			private Region region;

			#endregion

			public IntersectVsOtherRegionAction(Region a)
			{
				this.region = a;
			}

			#region Properties

			public override object ActionData
			{
				get
				{
					return this.region;
				}
			}
			public override RegionActionType ActionType
			{
				get
				{
					return RegionActionType.IntersectVsOther;
				}
			}

			#endregion
		}

		/// <summary>
		/// MakeEmptyRegionAction
		/// </summary>
		[Serializable]
		internal sealed class MakeEmptyRegionAction : RegionAction
		{
			/// <summary>
			/// Takes no operand. ActionData returns null, so a consumer must not cast or
			/// dereference it for MakeEmpty.
			/// </summary>
			public MakeEmptyRegionAction()
			{
			}

			#region Properties

			public override object ActionData
			{
				get
				{
					// The constant null marks that this kind carries no data. The ActionType value
					// alone describes the operation.
					return null;
				}
			}
			public override RegionActionType ActionType
			{
				get
				{
					return RegionActionType.MakeEmpty;
				}
			}

			#endregion
		}

		/// <summary>
		/// MakeInfiniteRegionAction
		/// </summary>
		[Serializable]
		internal sealed class MakeInfiniteRegionAction : RegionAction
		{
			/// <summary>
			/// Like MakeEmptyRegionAction, this has no operand, and ActionData is null for
			/// MakeInfinite.
			/// </summary>
			public MakeInfiniteRegionAction()
			{
			}

			#region Properties

			public override object ActionData
			{
				get
				{
					return null;
				}
			}
			public override RegionActionType ActionType
			{
				get
				{
					return RegionActionType.MakeInfinite;
				}
			}

			#endregion
		}

		/// <summary>
		/// TransformRegionAction
		/// </summary>
		[Serializable]
		internal sealed class TransformRegionAction : RegionAction
		{
			#region Private fields

			/// <summary>
			/// The Matrix for a Transform action. It is the only operand here that is neither a
			/// rectangle, a path nor a region.
			/// </summary>
			private Matrix transform;

			#endregion

			public TransformRegionAction(Matrix a)
			{
				this.transform = a;
			}

			#region Properties

			public override object ActionData
			{
				get
				{
					// Callers cast this to Matrix when ActionType is Transform.
					return this.transform;
				}
			}
			public override RegionActionType ActionType
			{
				get
				{
					return RegionActionType.Transform;
				}
			}

			#endregion
		}

		/// <summary>
		/// UnionPathRegionAction
		/// </summary>
		[Serializable]
		internal sealed class UnionPathRegionAction : RegionAction
		{
			#region Private fields

			/// <summary>
			/// The path operand for UnionPath, stored without validation.
			/// </summary>
			private GraphicsPath graphicsPath;

			#endregion

			public UnionPathRegionAction(GraphicsPath a)
			{
				this.graphicsPath = a;
			}

			#region Properties

			public override object ActionData
			{
				get
				{
					return this.graphicsPath;
				}
			}
			public override RegionActionType ActionType
			{
				get
				{
					return RegionActionType.UnionPath;
				}
			}

			#endregion
		}

		/// <summary>
		/// UnionRegionAction
		/// </summary>
		[Serializable]
		internal sealed class UnionRegionAction : RegionAction
		{
			#region Private fields

			/// <summary>
			/// The rectangle operand for Union, the rectangle form of the union actions.
			/// </summary>
			private RectangleF rectangle;

			#endregion

			public UnionRegionAction(RectangleF a)
			{
				this.rectangle = a;
			}

			#region Properties

			public override object ActionData
			{
				get
				{
					return this.rectangle;
				}
			}
			public override RegionActionType ActionType
			{
				get
				{
					return RegionActionType.Union;
				}
			}

			#endregion
		}

		/// <summary>
		/// UnionVsOtherRegionAction
		/// </summary>
		[Serializable]
		internal sealed class UnionVsOtherRegionAction : RegionAction
		{
			#region Private fields

			/// <summary>
			/// The Region operand for UnionVsOther, returned as the same instance by ActionData.
			/// </summary>
			private Region region;

			#endregion

			public UnionVsOtherRegionAction(Region a)
			{
				this.region = a;
			}

			#region Properties

			public override object ActionData
			{
				get
				{
					return this.region;
				}
			}
			public override RegionActionType ActionType
			{
				get
				{
					return RegionActionType.UnionVsOther;
				}
			}

			#endregion
		}

		/// <summary>
		/// XorPathRegionAction
		/// </summary>
		[Serializable]
		internal sealed class XorPathRegionAction : RegionAction
		{
			#region Private fields

			/// <summary>
			/// The path operand for XorPath.
			/// </summary>
			private GraphicsPath graphicsPath;

			#endregion

			public XorPathRegionAction(GraphicsPath a)
			{
				this.graphicsPath = a;
			}

			#region Properties

			public override object ActionData
			{
				get
				{
					return this.graphicsPath;
				}
			}
			public override RegionActionType ActionType
			{
				get
				{
					return RegionActionType.XorPath;
				}
			}

			#endregion
		}

		/// <summary>
		/// XorRegionAction
		/// </summary>
		[Serializable]
		internal sealed class XorRegionAction : RegionAction
		{
			#region Private fields

			/// <summary>
			/// The rectangle operand for Xor. Like every rectangle variant, its ActionData is cast
			/// back to RectangleF.
			/// </summary>
			private RectangleF rectangle;

			#endregion

			public XorRegionAction(RectangleF a)
			{
				this.rectangle = a;
			}

			#region Properties

			public override object ActionData
			{
				get
				{
					return this.rectangle;
				}
			}
			public override RegionActionType ActionType
			{
				get
				{
					return RegionActionType.Xor;
				}
			}

			#endregion
		}

		/// <summary>
		/// XorVsOtherRegionAction
		/// </summary>
		[Serializable]
		internal sealed class XorVsOtherRegionAction : RegionAction
		{
			#region Private fields

			/// <summary>
			/// The Region operand for XorVsOther, the last of the four VsOther kinds that take a
			/// whole region as operand.
			/// </summary>
			private Region region;

			#endregion

			public XorVsOtherRegionAction(Region a)
			{
				this.region = a;
			}

			#region Properties

			public override object ActionData
			{
				get
				{
					return this.region;
				}
			}
			public override RegionActionType ActionType
			{
				get
				{
					// A fixed constant. The operand type for this kind is Region, so ActionData
					// must be cast accordingly.
					return RegionActionType.XorVsOther;
				}
			}

			#endregion
		}
	}
}
