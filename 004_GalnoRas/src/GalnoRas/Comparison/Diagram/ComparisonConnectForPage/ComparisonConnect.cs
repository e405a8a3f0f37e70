/*
 * Holds the values of one Aspose.Diagram Connect (the from and to cell, part and sheet) as a
 * separate object that can be compared, cloned and turned back into a Connect. The Connect
 * constructor copies all six values in, and GetAsposeObject builds a fresh Connect from them, so
 * later property changes on one object do not reach the other. Equals and GetHashCode both use all
 * six values exactly.
 */
using System;

using Aspose.Diagram;

namespace GalnoRas.Comparison.Diagram.ComparisonConnectForPage
{
	internal partial class ComparisonConnect : ConnectBase
	{
		private string fromCell;

		private string toCell;

		private ConnectPart fromPart;

		private ConnectPartTarget toPart;

		private long fromSheet;

		private long toSheet;

		/// <summary>
		/// Empty connect: null cells, Undefined parts and sheet 0.
		/// </summary>
		internal ComparisonConnect()
		{
			FromCell = null;
			FromPart = ConnectPart.Undefined;
			FromSheet = 0L;
			ToCell = null;
			ToPart = ConnectPartTarget.Undefined;
			ToSheet = 0L;
		}

		internal ComparisonConnect(Connect c)
		{
			FromCell = c.FromCell;
			FromPart = c.FromPart;
			FromSheet = c.FromSheet;
			ToCell = c.ToCell;
			ToPart = c.ToPart;
			ToSheet = c.ToSheet;
		}

		public string FromCell
		{
			get
			{
				return fromCell;
			}
			set
			{
				fromCell = value;
			}
		}

		public string ToCell
		{
			get
			{
				return toCell;
			}
			set
			{
				toCell = value;
			}
		}

		public ConnectPart FromPart
		{
			get
			{
				return fromPart;
			}
			set
			{
				fromPart = value;
			}
		}

		public ConnectPartTarget ToPart
		{
			get
			{
				return toPart;
			}
			set
			{
				toPart = value;
			}
		}

		public long FromSheet
		{
			get
			{
				return fromSheet;
			}
			set
			{
				fromSheet = value;
			}
		}

		public long ToSheet
		{
			get
			{
				return toSheet;
			}
			set
			{
				toSheet = value;
			}
		}

		public Connect GetAsposeObject()
		{
			Connect connect = new Connect();
			connect.FromCell = FromCell;
			connect.FromPart = FromPart;
			connect.FromSheet = FromSheet;
			connect.ToCell = ToCell;
			connect.ToPart = ToPart;
			connect.ToSheet = ToSheet;
			return connect;
		}

		/// <summary>
		/// Returns a new ComparisonConnect with the same six values, which Equals treats as equal
		/// to this one.
		/// </summary>
		public ConnectBase Clone()
		{
			ComparisonConnect comparisonConnect = new ComparisonConnect();
			comparisonConnect.FromCell = FromCell;
			comparisonConnect.FromPart = FromPart;
			comparisonConnect.FromSheet = FromSheet;
			comparisonConnect.ToCell = ToCell;
			comparisonConnect.ToPart = ToPart;
			comparisonConnect.ToSheet = ToSheet;
			return comparisonConnect;
		}

		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}
			// The runtime type check above has passed, so obj is a ComparisonConnect; its values
			// are read through ConnectBase.
			ConnectBase other = (ConnectBase)obj;
			bool[] results = new bool[6];
			results[0] = string.Equals(FromCell, other.FromCell);
			results[1] = FromPart.Equals(other.FromPart);
			results[2] = FromSheet.Equals(other.FromSheet);
			results[3] = string.Equals(ToCell, other.ToCell);
			results[4] = ToPart.Equals(other.ToPart);
			results[5] = ToSheet.Equals(other.ToSheet);
			return BoolArrays.AllTrue(results);
		}

		public override int GetHashCode()
		{
			// Starts from 6749, XORs in each value and multiplies by 397 between steps; null cells
			// add 0, so two connects with null cells and equal parts and sheets hash the same.
			int hash = ((6749 ^ ((FromCell != null) ? FromCell.GetHashCode() : 0)) * 397 ^ ((ToCell != null) ? ToCell.GetHashCode() : 0)) * 397;
			hash = (hash ^ FromPart.GetHashCode()) * 397;
			hash = (hash ^ ToPart.GetHashCode()) * 397;
			hash = (hash ^ FromSheet.GetHashCode()) * 397;
			return hash ^ ToSheet.GetHashCode();
		}
	}
}
