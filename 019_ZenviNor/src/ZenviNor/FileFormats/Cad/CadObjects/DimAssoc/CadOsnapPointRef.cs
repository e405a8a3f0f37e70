/*
 * Holds one osnap point reference: the main and intersection object ids with their subentity types
 * and markers, the handle strings, a geometry parameter, a 3D point and a last-point flag.
 * ReadCodeValues fills these fields from a stream of code/value pairs obtained through formatInfo.
 * Each code is optional, but they are matched only in one fixed order. The constructor creates the
 * lists and the point beforehand, because the reader adds to them and assigns to them in place.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using System;
using System.Collections.Generic;

namespace ZenviNor.FileFormats.Cad.CadObjects.DimAssoc
{
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class CadOsnapPointRef
	{
		/// <summary>
		/// Raw short behind CadOsnapObjectType, which is converted only by the internal get and set
		/// casts.
		/// </summary>
		private short osnapObjectTypeCode;

		/// <summary>
		/// This count and IntersectionObjectIdsCount are separate from their lists, and
		/// ReadCodeValues fills the lists without changing either count.
		/// </summary>
		private short mainObjectIdsCount;

		private List<string> mainObjectIds;

		private short mainObjectSubentType;

		private int mainObjectGsMarker;

		private string handleXrefObject;

		private double geometryParameter;

		private Cad3DPoint osnapPoint;

		private short intersectionObjectIdsCount;

		private List<string> intersectionObjectIds;

		private short intersctionObjectSubentType;

		private int intersctionObjectGsMarker;

		private string handleIntersectionXrefObject;

		private short hasLastPointRef;

		public string ClassName => "AcDbOsnapPointRef";

		[CadShort(CadEntityAttribute.Cad072, CadParameterType.MustHave, "AcDbOsnapPointRef")]
		internal short OsnapObjectTypeCode
		{
			get
			{
				return osnapObjectTypeCode;
			}
			set
			{
				osnapObjectTypeCode = value;
			}
		}

		public short MainObjectIdsCount
		{
			get
			{
				return mainObjectIdsCount;
			}
			set
			{
				mainObjectIdsCount = value;
			}
		}

		public List<string> MainObjectIds
		{
			get
			{
				return mainObjectIds;
			}
			set
			{
				mainObjectIds = value;
			}
		}

		[CadShort(CadEntityAttribute.Cad073, CadParameterType.MustHave, "AcDbOsnapPointRef")]
		public short MainObjectSubentType
		{
			get
			{
				return mainObjectSubentType;
			}
			set
			{
				mainObjectSubentType = value;
			}
		}

		[CadInt(CadEntityAttribute.Cad091, CadParameterType.MustHave, "AcDbOsnapPointRef")]
		public int MainObjectGsMarker
		{
			get
			{
				return mainObjectGsMarker;
			}
			set
			{
				mainObjectGsMarker = value;
			}
		}

		[CadString(CadEntityAttribute.Cad301, CadParameterType.MustHave, "AcDbOsnapPointRef")]
		public string HandleXrefObject
		{
			get
			{
				return handleXrefObject;
			}
			set
			{
				handleXrefObject = value;
			}
		}

		[CadDouble(CadEntityAttribute.Cad040, CadParameterType.MustHave, "AcDbOsnapPointRef")]
		public double GeometryParameter
		{
			get
			{
				return geometryParameter;
			}
			set
			{
				geometryParameter = value;
			}
		}

		[Cad3DPointAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, CadParameterType.MustHave, "AcDbOsnapPointRef", false)]
		public Cad3DPoint OsnapPoint
		{
			get
			{
				return osnapPoint;
			}
			set
			{
				osnapPoint = value;
			}
		}

		public short IntersectionObjectIdsCount
		{
			get
			{
				return intersectionObjectIdsCount;
			}
			set
			{
				intersectionObjectIdsCount = value;
			}
		}

		public List<string> IntersectionObjectIds
		{
			get
			{
				return intersectionObjectIds;
			}
			set
			{
				intersectionObjectIds = value;
			}
		}

		[CadShort(CadEntityAttribute.Cad074, CadParameterType.MustHave, "AcDbOsnapPointRef")]
		public short IntersctionObjectSubentType
		{
			get
			{
				return intersctionObjectSubentType;
			}
			set
			{
				intersctionObjectSubentType = value;
			}
		}

		[CadInt(CadEntityAttribute.Cad092, CadParameterType.MustHave, "AcDbOsnapPointRef")]
		public int IntersctionObjectGsMarker
		{
			get
			{
				return intersctionObjectGsMarker;
			}
			set
			{
				intersctionObjectGsMarker = value;
			}
		}

		[CadString(CadEntityAttribute.Cad302, CadParameterType.MustHave, "AcDbOsnapPointRef")]
		public string HandleIntersectionXrefObject
		{
			get
			{
				return handleIntersectionXrefObject;
			}
			set
			{
				handleIntersectionXrefObject = value;
			}
		}

		[CadShort(CadEntityAttribute.Cad075, CadParameterType.MustHave, "AcDbOsnapPointRef")]
		public short HasLastPointRef
		{
			get
			{
				return hasLastPointRef;
			}
			set
			{
				hasLastPointRef = value;
			}
		}

		/// <summary>
		/// These must be non-null before ReadCodeValues runs, because it calls MainObjectIds.Add
		/// and assigns OsnapPoint.X directly.
		/// </summary>
		public CadOsnapPointRef()
		{
			MainObjectIds = new List<string>();
			IntersectionObjectIds = new List<string>();
			OsnapPoint = new Cad3DPoint();
		}

		internal CadOsnapObjectType GetOsnapObjectType()
		{
			return (CadOsnapObjectType)OsnapObjectTypeCode;
		}

		internal void SetOsnapObjectType(CadOsnapObjectType value)
		{
			OsnapObjectTypeCode = (short)value;
		}

		/// <summary>
		/// Returns the first pair it does not consume, so the caller continues from there. Each
		/// branch consumes its pair and fetches the next one. A code that turns up after its slot
		/// has passed is not taken and ends up returned.
		/// </summary>
		internal CadCodeValue ReadCodeValues(CadCodeValue value, ICadFileFormatInfo formatInfo)
		{
			// A reference starts only at code 001. Any other pair is handed back untouched, and
			// nothing is read.
			if (value.Attribute != CadEntityAttribute.Cad001)
			{
				return value;
			}
			// The 001 marker itself is discarded, and each formatInfo.GetVersion() call yields the
			// following pair.
			value = formatInfo.GetVersion();
			if (value.Attribute == CadEntityAttribute.Cad072)
			{
				OsnapObjectTypeCode = value.GetShortValue();
				value = formatInfo.GetVersion();
			}
			// Repeated 331 pairs each append one id. For example, 072=3, 331=a, 331=b, 040=0.5
			// sets the type code to 3, ids [a, b] and the parameter to 0.5.
			while (value.Attribute == CadEntityAttribute.Cad331)
			{
				MainObjectIds.Add(value.GetStringValue());
				value = formatInfo.GetVersion();
			}

			if (value.Attribute == CadEntityAttribute.Cad073)
			{
				MainObjectSubentType = value.GetShortValue();
				value = formatInfo.GetVersion();
			}

			if (value.Attribute == CadEntityAttribute.Cad091)
			{
				MainObjectGsMarker = value.GetIntValue();
				value = formatInfo.GetVersion();
			}

			if (value.Attribute == CadEntityAttribute.Cad301)
			{
				HandleXrefObject = value.GetStringValue();
				value = formatInfo.GetVersion();
			}

			if (value.Attribute == CadEntityAttribute.Cad040)
			{
				GeometryParameter = value.GetDoubleValue();
				value = formatInfo.GetVersion();
			}

			// Only the 010 code is tested. The next two pairs are taken as Y and Z without
			// checking their codes.
			if (value.Attribute == CadEntityAttribute.Cad010)
			{
				OsnapPoint.X = value.GetDoubleValue();
				value = formatInfo.GetVersion();
				OsnapPoint.Y = value.GetDoubleValue();
				value = formatInfo.GetVersion();
				OsnapPoint.Z = value.GetDoubleValue();
				value = formatInfo.GetVersion();
			}

			// Works like the 331 loop but appends to IntersectionObjectIds.
			while (value.Attribute == CadEntityAttribute.Cad332)
			{
				IntersectionObjectIds.Add(value.GetStringValue());
				value = formatInfo.GetVersion();
			}

			if (value.Attribute == CadEntityAttribute.Cad074)
			{
				IntersctionObjectSubentType = value.GetShortValue();
				value = formatInfo.GetVersion();
			}

			if (value.Attribute == CadEntityAttribute.Cad092)
			{
				IntersctionObjectGsMarker = value.GetIntValue();
				value = formatInfo.GetVersion();
			}

			if (value.Attribute == CadEntityAttribute.Cad302)
			{
				HandleIntersectionXrefObject = value.GetStringValue();
				value = formatInfo.GetVersion();
			}

			if (value.Attribute == CadEntityAttribute.Cad075)
			{
				HasLastPointRef = value.GetShortValue();
				value = formatInfo.GetVersion();
			}
			// If no optional code matched, this is the pair that directly followed 001.
			return value;
		}
	}
}
