using Aspose.Cells;

namespace Aspose.Cells.GridDesktop.Data
{
	/// <summary>
	/// Represents a named cell name.
	/// </summary>
	public class GridName
	{
		/// <summary>
		/// Every property reads and writes straight through this object. The wrapper holds no state
		/// of its own, so a change made through one GridName is seen by any other GridName over the
		/// same name.
		/// </summary>
		private NameStorage m_name;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="name">Corresponding name object.</param>
		internal GridName(NameStorage name)
		{
			this.m_name = name;
		}

		/// <summary>
		/// Gets/sets the name of the name.
		/// </summary>
		public string Text
		{
			get
			{
				return m_name.bpnf();
			}

			set
			{
				m_name.bpmx(value);
			}
		}

		/// <summary>
		/// Gets/sets the reference of the name.
		/// </summary>
		public string RefersTo
		{
			get
			{ 
				return m_name.bpnd(); 
			}

			set
			{
				m_name.bpna(value);
			}
		}

		/// <summary>
		/// Gets/sets the corresponding worksheet index of the name.
		/// </summary>
		public int SheetIndex
		{
			get
			{
				return m_name.bpnr();
			}

			set
			{
				m_name.bpms(value);
			}
		}

		/// <summary>
		/// Returns a string that represents the name.
		/// </summary>
		/// <returns>A string that represents the name.</returns>
		public override string ToString()
		{
			return m_name.ToString();
		}
	}
}
