/*
 * Holds the values of one Aspose.Diagram Connection as a separate object that can be compared,
 * cloned and turned back into a Connection. The Connection constructor unwraps each cell's Value
 * and the prompt's StrValue, and GetAsposeObject writes them into the cells of a new Connection.
 * Equals checks all ten values, comparing the four coordinates within the tolerance of
 * ValueHelpers2.AreNearlyEqual, while GetHashCode uses only the six values compared exactly.
 */
using System;

using Aspose.Diagram;

namespace GalnoRas.Comparison.Diagram.ComparisonConnectorForShape
{
	internal partial class ComparisonConnector : ConnectorBase
	{
		private AutoGenFlag autoGen;

		private double dirX;

		private double dirY;

		private long id;

		private int ix;

		private string name;

		private string nameU;

		/// <summary>
		/// Holds the Connection's Prompt text, unwrapped from its StrValue.
		/// </summary>
		private string promt;

		private double x;

		private double y;

		/// <summary>
		/// Empty connector: default flag, zero coordinates and ids, null strings.
		/// </summary>
		internal ComparisonConnector()
		{
			AutoGen = default(AutoGenFlag);
			DirX = 0.0;
			DirY = 0.0;
			Id = 0L;
			Ix = 0;
			Name = null;
			NameU = null;
			Promt = null;
			X = 0.0;
			Y = 0.0;
		}

		/// <summary>
		/// Reads the Value of each cell-backed member, so c and each of those cells must be
		/// non-null, and Prompt must be a StrValue or the cast throws.
		/// </summary>
		internal ComparisonConnector(Connection c)
		{
			AutoGen = c.AutoGen.Value;
			DirX = c.DirX.Value;
			DirY = c.DirY.Value;
			Id = c.ID;
			Ix = c.IX;
			Name = c.Name;
			NameU = c.NameU;
			Promt = ((StrValue)c.Prompt).Value;
			X = c.X.Value;
			Y = c.Y.Value;
		}

		public AutoGenFlag AutoGen
		{
			get
			{
				return autoGen;
			}
			set
			{
				autoGen = value;
			}
		}

		public double DirX
		{
			get
			{
				return dirX;
			}
			set
			{
				dirX = value;
			}
		}

		public double DirY
		{
			get
			{
				return dirY;
			}
			set
			{
				dirY = value;
			}
		}

		public long Id
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}

		public int Ix
		{
			get
			{
				return ix;
			}
			set
			{
				ix = value;
			}
		}

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		public string NameU
		{
			get
			{
				return nameU;
			}
			set
			{
				nameU = value;
			}
		}

		public string Promt
		{
			get
			{
				return promt;
			}
			set
			{
				promt = value;
			}
		}

		public double X
		{
			get
			{
				return x;
			}
			set
			{
				x = value;
			}
		}

		public double Y
		{
			get
			{
				return y;
			}
			set
			{
				y = value;
			}
		}

		/// <summary>
		/// Writes into the cell objects the new Connection already exposes instead of replacing
		/// them; Id is cast to int before it is stored in ID.
		/// </summary>
		public Connection GetAsposeObject()
		{
			Connection connection = new Connection();
			connection.AutoGen.Value = AutoGen;
			connection.DirX.Value = DirX;
			connection.DirY.Value = DirY;
			connection.ID = (int)Id;
			connection.IX = Ix;
			connection.Name = Name;
			connection.NameU = NameU;
			((StrValue)connection.Prompt).Value = Promt;
			connection.X.Value = X;
			connection.Y.Value = Y;
			return connection;
		}

		/// <summary>
		/// Sets each value through ConnectorBase and returns a new connector that Equals treats as
		/// equal to this one.
		/// </summary>
		public ConnectorBase Clone()
		{
			ComparisonConnector comparisonConnector = new ComparisonConnector();
			((ConnectorBase)comparisonConnector).AutoGen = AutoGen;
			((ConnectorBase)comparisonConnector).DirX = DirX;
			((ConnectorBase)comparisonConnector).DirY = DirY;
			((ConnectorBase)comparisonConnector).Id = Id;
			((ConnectorBase)comparisonConnector).Ix = Ix;
			((ConnectorBase)comparisonConnector).Name = Name;
			((ConnectorBase)comparisonConnector).NameU = NameU;
			((ConnectorBase)comparisonConnector).Promt = Promt;
			((ConnectorBase)comparisonConnector).X = X;
			((ConnectorBase)comparisonConnector).Y = Y;
			return comparisonConnector;
		}

		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}
			ComparisonConnector comparisonConnector = (ComparisonConnector)obj;
			// All ten comparisons run before AllTrue; coordinates that differ only within the
			// AreNearlyEqual tolerance still match, while names and prompt must match exactly
			// (ordinal, with two nulls counted as equal).
			bool[] results = new bool[10];
			results[0] = AutoGen.Equals(comparisonConnector.AutoGen);
			results[1] = ValueHelpers2.AreNearlyEqual(DirX, comparisonConnector.DirX);
			results[2] = ValueHelpers2.AreNearlyEqual(DirY, comparisonConnector.DirY);
			results[3] = Id.Equals(comparisonConnector.Id);
			results[4] = Ix.Equals(comparisonConnector.Ix);
			results[5] = string.Equals(Name, comparisonConnector.Name);
			results[6] = string.Equals(NameU, comparisonConnector.NameU);
			results[7] = string.Equals(Promt, comparisonConnector.Promt);
			results[8] = ValueHelpers2.AreNearlyEqual(X, comparisonConnector.X);
			results[9] = ValueHelpers2.AreNearlyEqual(Y, comparisonConnector.Y);
			return BoolArrays.AllTrue(results);
		}

		public override int GetHashCode()
		{
			// Seed 6749, multiplier 397, XOR combining. Fields are folded in declaration order,
			// and null strings contribute 0. DirX, DirY, X and Y are left out because Equals compares
			// them within a tolerance.
			int hash = (6749 ^ AutoGen.GetHashCode()) * 397;
			hash = ((hash ^ Id.GetHashCode()) * 397 ^ Ix.GetHashCode()) * 397;
			int nameHash = (Name != null) ? Name.GetHashCode() : 0;
			hash = (((hash ^ nameHash) * 397 ^ ((NameU != null) ? NameU.GetHashCode() : 0)) * 397 ^ ((Promt != null) ? Promt.GetHashCode() : 0)) * 397;
			return hash;
		}
	}
}
