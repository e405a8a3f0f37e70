/*
 * Holds the data of a dimension entity whose object type is reported as LARGE_RADIAL_DIMENSION:
 * four 3D points and one double, on top of what CadDimensionBase carries. Each property is a plain
 * pass-through to its private field, and its attribute ties it to entity codes in the
 * "AcDbRadialDimensionLarge" group, all marked MustHave. The constructor gives every point a fresh
 * Cad3DPoint, so the points start non-null.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadObjects
{
	[ComVisible(false)]
	public class CadJoggedDimension : CadDimensionBase
	{
		/// <summary>
		/// The three codes Cad010, Cad020 and Cad030 map to this single point, and the false flag
		/// is passed the same way on all four point properties.
		/// </summary>
		[Cad3DPointAttribute(ZenviNor.FileFormats.Cad.CadConsts.CadEntityAttribute.Cad010, ZenviNor.FileFormats.Cad.CadConsts.CadEntityAttribute.Cad020, ZenviNor.FileFormats.Cad.CadConsts.CadEntityAttribute.Cad030, ZenviNor.FileFormats.Cad.CadConsts.CadParameterType.MustHave, "AcDbRadialDimensionLarge", false)]
		public Cad3DPoint CenterPoint
		{
			get
			{
				return this.centerPoint;
			}
			set
			{
				this.centerPoint = value;
			}
		}

		[Cad3DPointAttribute(ZenviNor.FileFormats.Cad.CadConsts.CadEntityAttribute.Cad013, ZenviNor.FileFormats.Cad.CadConsts.CadEntityAttribute.Cad023, ZenviNor.FileFormats.Cad.CadConsts.CadEntityAttribute.Cad033, ZenviNor.FileFormats.Cad.CadConsts.CadParameterType.MustHave, "AcDbRadialDimensionLarge", false)]
		public Cad3DPoint ChordPoint
		{
			get
			{
				return this.chordPoint;
			}
			set
			{
				this.chordPoint = value;
			}
		}

		/// <summary>
		/// This is the only scalar in the group, bound to the single code Cad040.
		/// </summary>
		[CadDouble(ZenviNor.FileFormats.Cad.CadConsts.CadEntityAttribute.Cad040, ZenviNor.FileFormats.Cad.CadConsts.CadParameterType.MustHave, "AcDbRadialDimensionLarge")]
		public double Unknown
		{
			get
			{
				return this.unknown;
			}
			set
			{
				this.unknown = value;
			}
		}

		[Cad3DPointAttribute(ZenviNor.FileFormats.Cad.CadConsts.CadEntityAttribute.Cad014, ZenviNor.FileFormats.Cad.CadConsts.CadEntityAttribute.Cad024, ZenviNor.FileFormats.Cad.CadConsts.CadEntityAttribute.Cad034, ZenviNor.FileFormats.Cad.CadConsts.CadParameterType.MustHave, "AcDbRadialDimensionLarge", false)]
		public Cad3DPoint OverrideCenter
		{
			get
			{
				return this.overrideCenter;
			}
			set
			{
				this.overrideCenter = value;
			}
		}

		[Cad3DPointAttribute(ZenviNor.FileFormats.Cad.CadConsts.CadEntityAttribute.Cad015, ZenviNor.FileFormats.Cad.CadConsts.CadEntityAttribute.Cad025, ZenviNor.FileFormats.Cad.CadConsts.CadEntityAttribute.Cad035, ZenviNor.FileFormats.Cad.CadConsts.CadParameterType.MustHave, "AcDbRadialDimensionLarge", false)]
		public Cad3DPoint JogPoint
		{
			get
			{
				return this.jogPoint;
			}
			set
			{
				this.jogPoint = value;
			}
		}

		/// <summary>
		/// Overrides the base to tag instances with LARGE_RADIAL_DIMENSION.
		/// </summary>
		internal override AcDbObjectType GetObjectType()
		{
			return AcDbObjectType.LARGE_RADIAL_DIMENSION;
		}

		/// <summary>
		/// A setter stores whatever it is given, so a point can still be set to null after
		/// construction.
		/// </summary>
		public CadJoggedDimension()
		{
			this.CenterPoint = new Cad3DPoint();
			this.ChordPoint = new Cad3DPoint();
			this.OverrideCenter = new Cad3DPoint();
			this.JogPoint = new Cad3DPoint();
		}

		private Cad3DPoint centerPoint;

		private Cad3DPoint chordPoint;

		private double unknown;

		private Cad3DPoint overrideCenter;

		private Cad3DPoint jogPoint;
	}
}
