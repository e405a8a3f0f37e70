/*
 * Holds a record's end-point, point-count and point-type holders plus its raw data. Accept turns
 * them into a float list for the document's path builder, and WriteMarker writes them back
 * followed by the 157 marker byte. WriteValue files each incoming holder by its payload, and the
 * holders must be filed there before Accept can read points from them.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadEntities;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.Lisp;
using ZenviNor.Sources;
namespace ZenviNor
{
	internal sealed class SplineEntity3 : RecordBase4
	{
		private ElementHolder2 endPoint;
		private ElementHolder2 numberOfPoints;
		private ElementHolder2 pointType;
		public override void Accept(IDocumentState state)
		{
			float[] points = null;
			if (numberOfPoints != null && pointType != null && GetData() != null)
			{
				int count = RecordBase4.GetInt(numberOfPoints);
				int type = RecordBase4.GetInt(pointType);
				// The ratio uses integer division: 12 bytes with count 3 gives 4, and 7 bytes
				// gives 2. Both are accepted and read as count × 2 values. Any other ratio adds
				// nothing, and the end point is not tried, because it is used only when a holder
				// or the data is missing.
				if (count != 0 && (GetData().Length / count == 2 || GetData().Length / count == 4))
				{
					points = ElementReader.ReadFloats(GetData(), count * 2, (ComponentType)type);
				}
			}
			else if (endPoint != null)
			{
				points = RecordBase4.GetFloatPair(endPoint);
			}
			if (points != null)
			{
				((IPathBuilder)state.GetBody()).AddPoints(points, true);
			}
		}
		public override string GetName()
		{
			return RecordBase4.ToHexString(157);
		}
		public override void WriteMarker(ExtendedBinaryWriter writer)
		{
			RecordBase4.WriteObject(endPoint, writer);
			RecordBase4.WriteObject(numberOfPoints, writer);
			RecordBase4.WriteObject(pointType, writer);
			writer.WriteByte(157);
			if (GetData() != null)
			{
				RecordBase4.WriteBytes(GetData(), writer);
			}
		}
		/// <summary>
		/// Holders with any other payload are ignored. A second holder with the same payload
		/// replaces the first.
		/// </summary>
		protected internal override void WriteValue(ElementHolder2 holder)
		{
			if (holder.GetPayload() == PrintCommand.EndPoint)
			{
				endPoint = holder;
			}
			else if (holder.GetPayload() == PrintCommand.NumberOfPoints)
			{
				numberOfPoints = holder;
			}
			else if (holder.GetPayload() == PrintCommand.PointType)
			{
				pointType = holder;
			}
		}
		public ElementHolder2 GetEndPoint()
		{
			return this.endPoint;
		}
		public void SetEndPoint(ElementHolder2 value)
		{
			endPoint = value;
		}
		public ElementHolder2 GetNumberOfPoints()
		{
			return this.numberOfPoints;
		}
		public void SetNumberOfPoints(ElementHolder2 value)
		{
			numberOfPoints = value;
		}
		public ElementHolder2 GetPointType()
		{
			return this.pointType;
		}
		public void SetPointType(ElementHolder2 value)
		{
			pointType = value;
		}
	}
}
