/*
 * Turns hatch boundary edges (ellipse, arc, line and spline), Xrecord objects and block
 * definitions into DXF group-code/value pairs, and supplies the typed overloads that build those
 * pairs. Every typed overload ends in the string/string WriteKeyValueToStream, which drops the
 * pair when the writer's version is below minVersion, formats key and value with
 * GetStringValueWithSuffix and writes them as two lines. IfSet overloads write nothing for null,
 * so optional fields leave no pair. Point overloads expand into one pair per coordinate, always in
 * x, y, z order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.FileFormats.Cad.Dwg.PageAndSection.Writer;

namespace ZenviNor.FileFormats.Cad
{
	public partial class DxfWriter : ICadWriter
	{
		/// <summary>
		/// Emits an ellipse edge as center (10/20), major-axis end point (11/21), axis ratio (40),
		/// start and end angles (50/51) and the direction flag (73), in that order.
		/// </summary>
		private void WriteEdgeBoundaryEllipseData(CadBoundaryPathCircularEllipse ellipse, StreamContainer streamContainer)
		{
			this.WriteToStream(streamContainer, CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, ellipse.CenterPoint, CadAcadVersion.NONE, 3, 1);
			this.WriteToStream(streamContainer, CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, ellipse.MajorEndPoint, CadAcadVersion.NONE, 3, 1);
			this.WriteToStream(streamContainer, CadEntityAttribute.Cad040, ellipse.AxisRatio, CadAcadVersion.NONE, 3, 1);
			double num = ellipse.StartAngle;
			double num2 = ellipse.EndAngle;
			// When CounterclockwiseFlag is 1, both angles are mirrored as 360 minus the stored
			// value, e.g. start 30 and end 120 are written as 330 and 240. Any other flag value
			// writes the angles as stored.
			if (ellipse.CounterclockwiseFlag == 1)
			{
				num = 360.0 - ellipse.StartAngle;
				num2 = 360.0 - ellipse.EndAngle;
			}
			this.WriteToStream(streamContainer, CadEntityAttribute.Cad050, num, CadAcadVersion.NONE, 3, 1);
			this.WriteToStream(streamContainer, CadEntityAttribute.Cad051, num2, CadAcadVersion.NONE, 3, 1);
			this.WriteToStream(streamContainer, CadEntityAttribute.Cad073, ellipse.CounterclockwiseFlag, CadAcadVersion.NONE, 3, 1);
		}

		/// <summary>
		/// Arc edges use the same 10/20, 40, 50/51, 73 layout as ellipses but put the radius in
		/// group 40 and write the angles unchanged whatever the direction flag is.
		/// </summary>
		private void WriteEdgeBoundaryCircleData(CadBoundaryPathCircularArc arc, StreamContainer streamContainer)
		{
			this.WriteToStream(streamContainer, CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, arc.CenterPoint, CadAcadVersion.NONE, 3, 1);
			this.WriteToStream(streamContainer, CadEntityAttribute.Cad040, arc.Radius, CadAcadVersion.NONE, 3, 1);
			this.WriteToStream(streamContainer, CadEntityAttribute.Cad050, arc.StartAngle, CadAcadVersion.NONE, 3, 1);
			this.WriteToStream(streamContainer, CadEntityAttribute.Cad051, arc.EndAngle, CadAcadVersion.NONE, 3, 1);
			this.WriteToStream(streamContainer, CadEntityAttribute.Cad073, arc.CounterClockwize, CadAcadVersion.NONE, 3, 1);
		}

		/// <summary>
		/// A line edge is two 2D points, the first under 10/20 and the second under 11/21, with
		/// nothing else.
		/// </summary>
		private void WriteEdgeBoundaryLineData(CadBoundaryPathLine line, StreamContainer streamContainer)
		{
			this.WriteToStream(streamContainer, CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, line.FirstPoint, CadAcadVersion.NONE, 3, 1);
			this.WriteToStream(streamContainer, CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, line.SecondPoint, CadAcadVersion.NONE, 3, 1);
		}

		/// <summary>
		/// Writes the spline header first (degree 94, rational 73, periodic 74, knot count 95,
		/// control point count 96), then every knot, then the control points. The two counts come
		/// from KnotsNumber and ControlPointsNumber, not from the sizes of the collections that
		/// follow.
		/// </summary>
		private void WriteEdgeBoundarySplineData(CadBoundaryPathSpline cadSpline, StreamContainer streamContainer)
		{
			this.WriteToStream(streamContainer, CadEntityAttribute.Cad094, cadSpline.Degree, CadAcadVersion.NONE, 3, 1);
			this.WriteToStream(streamContainer, CadEntityAttribute.Cad073, cadSpline.Rational, CadAcadVersion.NONE, 3, 1);
			this.WriteToStream(streamContainer, CadEntityAttribute.Cad074, cadSpline.Periodirc, CadAcadVersion.NONE, 3, 1);
			this.WriteToStream(streamContainer, CadEntityAttribute.Cad095, cadSpline.KnotsNumber, CadAcadVersion.NONE, 3, 1);
			this.WriteToStream(streamContainer, CadEntityAttribute.Cad096, cadSpline.ControlPointsNumber, CadAcadVersion.NONE, 3, 1);
			ICollection knotValues = cadSpline.KnotValues;
			// Each knot is unboxed with a cast to double, so a knot of any other boxed type throws
			// InvalidCastException partway through the edge.
			foreach (object obj in knotValues)
			{
				double y = (double)obj;
				this.WriteToStream(streamContainer, CadEntityAttribute.Cad040, y, CadAcadVersion.NONE, 3, 1);
			}
			for (int i = 0; i < cadSpline.ControlPoints.Count; i++)
			{
				this.WriteToStream(streamContainer, CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, cadSpline.ControlPoints[i], CadAcadVersion.NONE, 3, 1);
				// A weight is written right after the control point at the same index, and only
				// while weights remain. For 4 points and 2 weights the output is
				// 10,20,42,10,20,42,10,20,10,20. Weights past the last control point are never
				// written.
				if (i < cadSpline.WeightParams.Count)
				{
					this.WriteToStream(streamContainer, CadEntityAttribute.Cad042, cadSpline.WeightParams[i], CadAcadVersion.NONE, 3, 1);
				}
			}
			// Start and end tangents are optional and produce no pairs when absent.
			this.WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, cadSpline.StartTangent, CadAcadVersion.NONE, 3, 1);
			this.WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, cadSpline.EndTangent, CadAcadVersion.NONE, 3, 1);
		}

		/// <summary>
		/// Writes Xrecord fields as optional pairs. Three separate properties share group 70 and
		/// are written in a fixed order, so only their position tells them apart in the output.
		/// </summary>
		private void WriteEntityCadXrecordObject(CadXrecordObject entity, StreamContainer streamContainer)
		{
			// The leading marker pair is written only when the group 280 value below is also
			// present, so the two appear together or not at all.
			if (entity.DuplicateRecordCloningFlag != null)
			{
				this.WriteKeyValueToStream(streamContainer, StringLookup.GetString(-883021447), StringLookup.GetString(-883028180), CadAcadVersion.NONE, 3, 1);
			}
			this.WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad280, entity.DuplicateRecordCloningFlag, CadAcadVersion.NONE, 3, 1);
			this.WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad070, entity.MTextFlag, CadAcadVersion.NONE, 3, 1);
			this.WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad070, entity.IsReallyLockedFlag, CadAcadVersion.NONE, 3, 1);
			this.WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad070, entity.SecondaryAttributesOrAttributeDefinitionsNumber, CadAcadVersion.NONE, 3, 1);
			// Each hard pointer id becomes its own 340 pair, in collection order, and an empty
			// collection writes none.
			foreach (string value in entity.HardPointerIds)
			{
				this.WriteToStream(streamContainer, CadEntityAttribute.Cad340, value, CadAcadVersion.NONE, 3, 1);
			}
			// The alignment point uses the 3D IfSet overload, which skips the point when it is
			// null and otherwise skips each coordinate that is null on its own.
			this.WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, entity.AlignmentPoint, CadAcadVersion.NONE, 3, 1);
			this.WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad040, entity.CurrentAnnotationScale, CadAcadVersion.NONE, 3, 1);
			this.WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad002, entity.DefinitionTagString, CadAcadVersion.NONE, 3, 1);
		}

		/// <summary>
		/// Writes one block definition: an opening record with handle, owner, markers and common
		/// properties, then name, flags, base point, xref path, description, xdata and the
		/// contained entities, then a closing record that repeats the same property layout from the
		/// EndBlock* properties. The entry's Value is expected to be a CadBlockEntity.
		/// </summary>
		private void WriteBlock(DictionaryEntry blockEntry, StreamContainer streamContainer)
		{
			CadBlockEntity cadBlockEntity = blockEntry.Value as CadBlockEntity;
			// A block with a null or empty name writes nothing at all, neither its records nor its
			// entities.
			if (string.IsNullOrEmpty(cadBlockEntity.Name))
			{
				return;
			}
			this.WriteKeyValueToStream(streamContainer, StringLookup.GetString(-883004180), StringLookup.GetString(-883020053), CadAcadVersion.NONE, 3, 1);
			this.WriteToStream(streamContainer, CadEntityAttribute.Cad005, cadBlockEntity.BlockHandle, CadAcadVersion.NONE, 3, 1);
			this.WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad330, cadBlockEntity.SoftOwner, CadAcadVersion.NONE, 3, 1);
			this.WriteKeyValueToStream(streamContainer, StringLookup.GetString(-883021447), StringLookup.GetString(-883020827), CadAcadVersion.NONE, 3, 1);
			// Group 67 is written only for model-segregated blocks, and it passes 6 rather than
			// the default 1 as the value's symbol count.
			if (cadBlockEntity.BlockModelSegregated)
			{
				this.WriteToStream(streamContainer, CadEntityAttribute.Cad067, StringLookup.GetString(-883004172), CadAcadVersion.NONE, 3, 6);
			}
			this.WriteToStream(streamContainer, CadEntityAttribute.Cad008, cadBlockEntity.LayerName, CadAcadVersion.NONE, 3, 1);
			this.WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad006, cadBlockEntity.Attribute6, CadAcadVersion.NONE, 3, 1);
			this.WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad048, cadBlockEntity.BlockAttribute48, CadAcadVersion.NONE, 3, 1);
			this.WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad062, cadBlockEntity.BlockAttribute62, CadAcadVersion.NONE, 3, 1);
			this.WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad420, cadBlockEntity.BlockAttribute420, CadAcadVersion.NONE, 3, 1);
			this.WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad370, cadBlockEntity.BlockAttribute370, CadAcadVersion.NONE, 3, 1);
			this.WriteKeyValueToStream(streamContainer, StringLookup.GetString(-883021447), StringLookup.GetString(-882970366), CadAcadVersion.NONE, 3, 1);
			this.WriteToStream(streamContainer, CadEntityAttribute.Cad002, cadBlockEntity.Name, CadAcadVersion.NONE, 3, 1);
			// Flags are turned into text first and passed through GetStringValueWithSuffix with 6,
			// then written through the string overload rather than a numeric one.
			this.WriteToStream(streamContainer, CadEntityAttribute.Cad070, this.GetStringValueWithSuffix(cadBlockEntity.Flags.ToString(), 6), CadAcadVersion.NONE, 3, 1);
			this.WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad071, cadBlockEntity.Attribute71, CadAcadVersion.NONE, 3, 1);
			// Unlike the IfSet variant, the base point always writes all three coordinate pairs.
			this.WriteToStream(streamContainer, CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, cadBlockEntity.BasePoint, CadAcadVersion.NONE, 3, 1);
			// The block name is written a second time here under a looked-up key. That key string
			// is parsed as an integer further down, so it has to be numeric text.
			this.WriteKeyValueToStream(streamContainer, StringLookup.GetString(-882970345), cadBlockEntity.Name, CadAcadVersion.NONE, 3, 1);
			// The xref path is written even when it is null, while the description just below is
			// skipped when null.
			this.WriteToStream(streamContainer, CadEntityAttribute.Cad001, cadBlockEntity.XRefPathName, CadAcadVersion.NONE, 3, 1);
			this.WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad004, cadBlockEntity.Description, CadAcadVersion.NONE, 3, 1);
			this.WriteXData(streamContainer, cadBlockEntity.XdataContainer);
			// Entities first go through CleanEldeTixEntitiesFromDuplicates, and only what it
			// returns is written. Each entity writes itself, given this writer and the same
			// stream.
			IEnumerable<CadBaseEntity> enumerable = this.CleanEldeTixEntitiesFromDuplicates(cadBlockEntity);
			foreach (CadBaseEntity cadBaseEntity in enumerable)
			{
				cadBaseEntity.Write(this, streamContainer);
			}
			// The closing record follows every entity. Its handle, segregation flag, layer and
			// optional properties come from the EndBlock* members, not from the opening record's
			// values.
			this.WriteKeyValueToStream(streamContainer, StringLookup.GetString(-883004180), StringLookup.GetString(-882970337), CadAcadVersion.NONE, 3, 1);
			this.WriteToStream(streamContainer, CadEntityAttribute.Cad005, cadBlockEntity.EndBlockHandle, CadAcadVersion.NONE, 3, 1);
			this.WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad330, cadBlockEntity.SoftOwner, CadAcadVersion.NONE, 3, 1);
			this.WriteKeyValueToStream(streamContainer, StringLookup.GetString(-883021447), StringLookup.GetString(-883020827), CadAcadVersion.NONE, 3, 1);
			if (cadBlockEntity.EndBlockModelSegregated)
			{
				this.WriteToStream(streamContainer, CadEntityAttribute.Cad067, StringLookup.GetString(-883004172), CadAcadVersion.NONE, 3, 6);
			}
			this.WriteToStream(streamContainer, CadEntityAttribute.Cad008, cadBlockEntity.EndBlockLayerName, CadAcadVersion.NONE, 3, 1);
			this.WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad006, cadBlockEntity.EndBlockAttribute6, CadAcadVersion.NONE, 3, 1);
			this.WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad048, cadBlockEntity.EndBlockAttribute48, CadAcadVersion.NONE, 3, 1);
			this.WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad062, cadBlockEntity.EndBlockAttribute62, CadAcadVersion.NONE, 3, 1);
			this.WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad420, cadBlockEntity.EndBlockAttribute420, CadAcadVersion.NONE, 3, 1);
			this.WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad370, cadBlockEntity.EndBlockAttribute370, CadAcadVersion.NONE, 3, 1);
			this.WriteKeyValueToStream(streamContainer, StringLookup.GetString(-883021447), StringLookup.GetString(-882970388), CadAcadVersion.NONE, 3, 1);
		}

		/// <summary>
		/// Each IfSet overload returns without writing even the key when the value is null.
		/// Otherwise it passes the unwrapped value, version and symbol counts unchanged to the
		/// matching non-nullable overload.
		/// </summary>
		internal void WriteToStreamIfSet(StreamContainer streamContainer, CadEntityAttribute attr, bool? value, CadAcadVersion minVersion = CadAcadVersion.NONE, int countSymbolsKey = 3, int countSymbolsValue = 1)
		{
			if (value == null)
			{
				return;
			}
			this.WriteToStream(streamContainer, attr, value.Value, minVersion, countSymbolsKey, countSymbolsValue);
		}

		/// <summary>
		/// A CadParameter is formatted through GetStringValue before the pair is written.
		/// </summary>
		internal void WriteToStream(StreamContainer streamContainer, CadEntityAttribute attr, CadParameter value, CadAcadVersion minVersion = CadAcadVersion.NONE, int countSymbolsKey = 3, int countSymbolsValue = 1)
		{
			// ToString("D") gives the enum's numeric value as decimal text rather than the member
			// name, which the core writer needs because it parses the key back with int.Parse. The
			// following ToString on that string returns the same text.
			this.WriteKeyValueToStream(streamContainer, attr.ToString("D").ToString(CultureInfo.InvariantCulture), this.GetStringValue(value), minVersion, countSymbolsKey, countSymbolsValue);
		}

		internal void WriteToStream(StreamContainer streamContainer, CadEntityAttribute attr, bool value, CadAcadVersion minVersion = CadAcadVersion.NONE, int countSymbolsKey = 3, int countSymbolsValue = 1)
		{
			this.WriteKeyValueToStream(streamContainer, attr.ToString("D").ToString(CultureInfo.InvariantCulture), this.GetStringValue(value), minVersion, countSymbolsKey, countSymbolsValue);
		}

		internal void WriteToStreamIfSet(StreamContainer streamContainer, CadEntityAttribute attr, int? value, CadAcadVersion minVersion = CadAcadVersion.NONE, int countSymbolsKey = 3, int countSymbolsValue = 1)
		{
			if (value == null)
			{
				return;
			}
			this.WriteToStream(streamContainer, attr, value.Value, minVersion, countSymbolsKey, countSymbolsValue);
		}

		internal void WriteToStream(StreamContainer streamContainer, CadEntityAttribute attr, int value, CadAcadVersion minVersion = CadAcadVersion.NONE, int countSymbolsKey = 3, int countSymbolsValue = 1)
		{
			this.WriteKeyValueToStream(streamContainer, attr.ToString("D").ToString(CultureInfo.InvariantCulture), this.GetStringValue(value), minVersion, countSymbolsKey, countSymbolsValue);
		}

		internal void WriteToStreamIfSet(StreamContainer streamContainer, CadEntityAttribute attr, long? value, CadAcadVersion minVersion = CadAcadVersion.NONE, int countSymbolsKey = 3, int countSymbolsValue = 1)
		{
			if (value == null)
			{
				return;
			}
			this.WriteToStream(streamContainer, attr, value.Value, minVersion, countSymbolsKey, countSymbolsValue);
		}

		/// <summary>
		/// Unlike the other numeric overloads, a long is formatted here directly with the invariant
		/// culture instead of through GetStringValue.
		/// </summary>
		internal void WriteToStream(StreamContainer streamContainer, CadEntityAttribute attr, long value, CadAcadVersion minVersion = CadAcadVersion.NONE, int countSymbolsKey = 3, int countSymbolsValue = 1)
		{
			this.WriteKeyValueToStream(streamContainer, attr.ToString("D").ToString(CultureInfo.InvariantCulture), value.ToString(CultureInfo.InvariantCulture), minVersion, countSymbolsKey, countSymbolsValue);
		}

		internal void WriteToStreamIfSet(StreamContainer streamContainer, CadEntityAttribute attr, short? value, CadAcadVersion minVersion = CadAcadVersion.NONE, int countSymbolsKey = 3, int countSymbolsValue = 1)
		{
			if (value == null)
			{
				return;
			}
			this.WriteToStream(streamContainer, attr, value.Value, minVersion, countSymbolsKey, countSymbolsValue);
		}

		internal void WriteToStream(StreamContainer streamContainer, CadEntityAttribute attr, short value, CadAcadVersion minVersion = CadAcadVersion.NONE, int countSymbolsKey = 3, int countSymbolsValue = 1)
		{
			this.WriteKeyValueToStream(streamContainer, attr.ToString("D").ToString(CultureInfo.InvariantCulture), this.GetStringValue(value), minVersion, countSymbolsKey, countSymbolsValue);
		}

		internal void WriteToStreamIfSet(StreamContainer streamContainer, CadEntityAttribute attr, double? value, CadAcadVersion minVersion = CadAcadVersion.NONE, int countSymbolsKey = 3, int countSymbolsValue = 1)
		{
			if (value == null)
			{
				return;
			}
			this.WriteToStream(streamContainer, attr, value.Value, minVersion, countSymbolsKey, countSymbolsValue);
		}

		internal void WriteToStream(StreamContainer streamContainer, CadEntityAttribute attr, double value, CadAcadVersion minVersion = CadAcadVersion.NONE, int countSymbolsKey = 3, int countSymbolsValue = 1)
		{
			this.WriteKeyValueToStream(streamContainer, attr.ToString("D").ToString(CultureInfo.InvariantCulture), this.GetStringValue(value), minVersion, countSymbolsKey, countSymbolsValue);
		}

		internal void WriteToStreamIfSet(StreamContainer streamContainer, CadEntityAttribute attr, string value, CadAcadVersion minVersion = CadAcadVersion.NONE, int countSymbolsKey = 3, int countSymbolsValue = 1)
		{
			if (value == null)
			{
				return;
			}
			this.WriteToStream(streamContainer, attr, value, minVersion, countSymbolsKey, countSymbolsValue);
		}

		/// <summary>
		/// The string value goes through unchanged, so a null reaches the core writer as it is.
		/// </summary>
		internal void WriteToStream(StreamContainer streamContainer, CadEntityAttribute attr, string value, CadAcadVersion minVersion = CadAcadVersion.NONE, int countSymbolsKey = 3, int countSymbolsValue = 1)
		{
			this.WriteKeyValueToStream(streamContainer, attr.ToString("D").ToString(CultureInfo.InvariantCulture), value, minVersion, countSymbolsKey, countSymbolsValue);
		}

		/// <summary>
		/// For a nullable Point2D, null skips both coordinates. Otherwise both are written, because
		/// the wrapped X and Y are never null.
		/// </summary>
		internal void WriteToStreamIfSet(StreamContainer streamContainer, CadEntityAttribute x, CadEntityAttribute y, Point2D? value, CadAcadVersion minVersion = CadAcadVersion.NONE, int countSymbolsKey = 3, int countSymbolsValue = 1)
		{
			if (value == null)
			{
				return;
			}
			this.WriteToStreamIfSet(streamContainer, x, new double?(value.Value.X), minVersion, countSymbolsKey, countSymbolsValue);
			this.WriteToStreamIfSet(streamContainer, y, new double?(value.Value.Y), minVersion, countSymbolsKey, countSymbolsValue);
		}

		internal void WriteToStream(StreamContainer streamContainer, CadEntityAttribute x, CadEntityAttribute y, Point2D value, CadAcadVersion minVersion = CadAcadVersion.NONE, int countSymbolsKey = 3, int countSymbolsValue = 1)
		{
			this.WriteToStream(streamContainer, x, value.X, minVersion, countSymbolsKey, countSymbolsValue);
			this.WriteToStream(streamContainer, y, value.Y, minVersion, countSymbolsKey, countSymbolsValue);
		}

		/// <summary>
		/// A null Cad2DPoint writes nothing. Otherwise each nullable coordinate is checked on its
		/// own, so a point with only X set writes its x pair and no y pair.
		/// </summary>
		internal void WriteToStreamIfSet(StreamContainer streamContainer, CadEntityAttribute x, CadEntityAttribute y, Cad2DPoint value, CadAcadVersion minVersion = CadAcadVersion.NONE, int countSymbolsKey = 3, int countSymbolsValue = 1)
		{
			if (value == null)
			{
				return;
			}
			this.WriteToStreamIfSet(streamContainer, x, value.NullableX, minVersion, countSymbolsKey, countSymbolsValue);
			this.WriteToStreamIfSet(streamContainer, y, value.NullableY, minVersion, countSymbolsKey, countSymbolsValue);
		}

		/// <summary>
		/// The non-IfSet point overloads write every coordinate, whatever the point holds.
		/// </summary>
		internal void WriteToStream(StreamContainer streamContainer, CadEntityAttribute x, CadEntityAttribute y, Cad2DPoint value, CadAcadVersion minVersion = CadAcadVersion.NONE, int countSymbolsKey = 3, int countSymbolsValue = 1)
		{
			this.WriteToStream(streamContainer, x, value.X, minVersion, countSymbolsKey, countSymbolsValue);
			this.WriteToStream(streamContainer, y, value.Y, minVersion, countSymbolsKey, countSymbolsValue);
		}

		/// <summary>
		/// Same rule as the 2D IfSet overload, extended to a third code for Z. Each present
		/// coordinate keeps its own group code.
		/// </summary>
		internal void WriteToStreamIfSet(StreamContainer streamContainer, CadEntityAttribute x, CadEntityAttribute y, CadEntityAttribute z, Cad3DPoint value, CadAcadVersion minVersion = CadAcadVersion.NONE, int countSymbolsKey = 3, int countSymbolsValue = 1)
		{
			if (value == null)
			{
				return;
			}
			this.WriteToStreamIfSet(streamContainer, x, value.NullableX, minVersion, countSymbolsKey, countSymbolsValue);
			this.WriteToStreamIfSet(streamContainer, y, value.NullableY, minVersion, countSymbolsKey, countSymbolsValue);
			this.WriteToStreamIfSet(streamContainer, z, value.NullableZ, minVersion, countSymbolsKey, countSymbolsValue);
		}

		internal void WriteToStream(StreamContainer streamContainer, CadEntityAttribute x, CadEntityAttribute y, CadEntityAttribute z, Cad3DPoint value, CadAcadVersion minVersion = CadAcadVersion.NONE, int countSymbolsKey = 3, int countSymbolsValue = 1)
		{
			this.WriteToStream(streamContainer, x, value.X, minVersion, countSymbolsKey, countSymbolsValue);
			this.WriteToStream(streamContainer, y, value.Y, minVersion, countSymbolsKey, countSymbolsValue);
			this.WriteToStream(streamContainer, z, value.Z, minVersion, countSymbolsKey, countSymbolsValue);
		}

		/// <summary>
		/// These overloads take the group code as text and format the value with GetStringValue
		/// before calling the string/string writer.
		/// </summary>
		internal void WriteKeyValueToStream(StreamContainer streamContainer, string key, bool value, CadAcadVersion minVersion = CadAcadVersion.NONE, int countSymbolsKey = 3, int countSymbolsValue = 1)
		{
			this.WriteKeyValueToStream(streamContainer, key, this.GetStringValue(value), minVersion, countSymbolsKey, countSymbolsValue);
		}

		internal void WriteKeyValueToStream(StreamContainer streamContainer, string key, short value, CadAcadVersion minVersion = CadAcadVersion.NONE, int countSymbolsKey = 3, int countSymbolsValue = 1)
		{
			this.WriteKeyValueToStream(streamContainer, key, this.GetStringValue(value), minVersion, countSymbolsKey, countSymbolsValue);
		}

		internal void WriteKeyValueToStream(StreamContainer streamContainer, string key, double value, CadAcadVersion minVersion = CadAcadVersion.NONE, int countSymbolsKey = 3, int countSymbolsValue = 1)
		{
			this.WriteKeyValueToStream(streamContainer, key, this.GetStringValue(value), minVersion, countSymbolsKey, countSymbolsValue);
		}

		internal void WriteKeyValueToStream(StreamContainer streamContainer, string key, int value, CadAcadVersion minVersion = CadAcadVersion.NONE, int countSymbolsKey = 3, int countSymbolsValue = 1)
		{
			this.WriteKeyValueToStream(streamContainer, key, this.GetStringValue(value), minVersion, countSymbolsKey, countSymbolsValue);
		}

		/// <summary>
		/// Converts an enum group code to its decimal text so that it reaches the core writer as a
		/// number string.
		/// </summary>
		internal void WriteKeyValueToStream(StreamContainer streamContainer, CadEntityAttribute key, string value, CadAcadVersion minVersion = CadAcadVersion.NONE, int countSymbolsKey = 3, int countSymbolsValue = 1)
		{
			this.WriteKeyValueToStream(streamContainer, key.ToString("D").ToString(CultureInfo.InvariantCulture), value, minVersion, countSymbolsKey, countSymbolsValue);
		}

		/// <summary>
		/// Every pair ends here. A pair whose minVersion is above the writer's version is dropped
		/// whole, key and value together.
		/// </summary>
		internal void WriteKeyValueToStream(StreamContainer streamContainer, string key, string value, CadAcadVersion minVersion = CadAcadVersion.NONE, int countSymbolsKey = 3, int countSymbolsValue = 1)
		{
			if (this.version < minVersion)
			{
				return;
			}
			bool flag = false;
			// The key must be integer text, since non-numeric text makes int.Parse throw
			// FormatException before anything is written.
			int num = int.Parse(key);
			// Codes not declared in CadEntityAttribute are never flagged, even if they would
			// resolve to a string type.
			if (Enum.IsDefined(typeof(CadEntityAttribute), num))
			{
				CadGroupCodeTypes cadGroupCodeTypes = GroupCodeTypeResolver.GetGroupCodeType(num);
				// Only the String, String255 and StringEx group types set the flag, and it is
				// passed only with the value line.
				if (cadGroupCodeTypes == CadGroupCodeTypes.String || cadGroupCodeTypes == CadGroupCodeTypes.String255 || cadGroupCodeTypes == CadGroupCodeTypes.StringEx)
				{
					flag = true;
				}
			}
			// The key line is written before the value line and never carries the flag, so each
			// pair is exactly two lines: code first, value second.
			this.WriteLineToStream(streamContainer, this.GetStringValueWithSuffix(key, countSymbolsKey), false);
			this.WriteLineToStream(streamContainer, this.GetStringValueWithSuffix(value, countSymbolsValue), flag);
		}
	}
}
