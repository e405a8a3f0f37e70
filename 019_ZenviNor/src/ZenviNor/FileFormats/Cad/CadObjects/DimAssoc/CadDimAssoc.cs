/*
 * Stores dimension association data: a dimension object id, an associativity flag, a trans-space
 * flag, a rotated-dimension type and a list of osnap point references. The scalar properties are
 * tagged with group codes under the AcDbDimAssoc subclass name, and the list has no such tag. The
 * flag is kept as a raw int and is converted to and from CadDimAssocAssociativityFlag only through
 * the internal get and set methods.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using System.Collections.Generic;

namespace ZenviNor.FileFormats.Cad.CadObjects.DimAssoc
{
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class CadDimAssoc : CadBaseObject
	{
		/// <summary>
		/// Created empty in the constructor, so callers can add references without a null check.
		/// </summary>
		private List<CadOsnapPointRef> cadOsnapPointRefs;

		private string dimensionObjectId;

		private int associativityFlagValue;

		private short transSpaceFlag;

		private short rotatedDimensionType;

		public List<CadOsnapPointRef> CadOsnapPointRefs
		{
			get
			{
				return cadOsnapPointRefs;
			}
			set
			{
				cadOsnapPointRefs = value;
			}
		}

		[CadString(CadEntityAttribute.Cad330, CadParameterType.MustHave, "AcDbDimAssoc")]
		public string DimensionObjectId
		{
			get
			{
				return dimensionObjectId;
			}
			set
			{
				dimensionObjectId = value;
			}
		}

		/// <summary>
		/// Holds the raw integer behind the flag, so values with no named enum member survive the
		/// round trip unchanged.
		/// </summary>
		[CadInt(CadEntityAttribute.Cad090, CadParameterType.MustHave, "AcDbDimAssoc")]
		internal int AssociativityFlagValue
		{
			get
			{
				return associativityFlagValue;
			}
			set
			{
				associativityFlagValue = value;
			}
		}

		[CadShort(CadEntityAttribute.Cad070, CadParameterType.MustHave, "AcDbDimAssoc")]
		public short TransSpaceFlag
		{
			get
			{
				return transSpaceFlag;
			}
			set
			{
				transSpaceFlag = value;
			}
		}

		[CadShort(CadEntityAttribute.Cad071, CadParameterType.MustHave, "AcDbDimAssoc")]
		public short RotatedDimensionType
		{
			get
			{
				return rotatedDimensionType;
			}
			set
			{
				rotatedDimensionType = value;
			}
		}

		public CadDimAssoc()
		{
			fokl(CadObjectTypeName.DIMASSOC);
			CadOsnapPointRefs = new List<CadOsnapPointRef>();
		}

		/// <summary>
		/// A plain cast with no range check, so any stored int comes back as a flag value.
		/// </summary>
		internal CadDimAssocAssociativityFlag GetAssociativityFlag()
		{
			return (CadDimAssocAssociativityFlag)AssociativityFlagValue;
		}

		internal void SetAssociativityFlag(CadDimAssocAssociativityFlag value)
		{
			AssociativityFlagValue = (int)value;
		}

		internal override AcDbObjectType GetObjectType()
		{
			return AcDbObjectType.DIMASSOC;
		}

		/// <summary>
		/// Double dispatch to the visitor's overload for this class.
		/// </summary>
		internal override void Accept(ICadEntityVisitor output)
		{
			output.Visit(this);
		}
	}
}
