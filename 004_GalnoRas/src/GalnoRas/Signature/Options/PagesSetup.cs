/*
 * Describes which pages an operation targets, using four flags and an explicit list of page
 * numbers that all start off or empty. HasPageSelection is true when any flag is set or the list
 * holds at least one number. SelectsAllPages is its inverse, so a new instance selects all pages.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Signature.Options
{
	[ComVisible(false)]
	public class PagesSetup
	{
		private bool firstPage;

		private bool lastPage;

		private bool oddPages;

		private bool evenPages;

		private List<int> pageNumbers;

		public bool FirstPage
		{
			get
			{
				return firstPage;
			}
			set
			{
				firstPage = value;
			}
		}

		public bool LastPage
		{
			get
			{
				return lastPage;
			}
			set
			{
				lastPage = value;
			}
		}

		public bool OddPages
		{
			get
			{
				return oddPages;
			}
			set
			{
				oddPages = value;
			}
		}

		public bool EvenPages
		{
			get
			{
				return evenPages;
			}
			set
			{
				evenPages = value;
			}
		}

		public List<int> PageNumbers
		{
			get
			{
				return pageNumbers;
			}
			set
			{
				pageNumbers = value;
			}
		}

		public PagesSetup()
		{
			FirstPage = false;
			LastPage = false;
			OddPages = false;
			EvenPages = false;
			PageNumbers = new List<int>();
		}

		internal bool HasPageSelection()
		{
			// A null list counts the same as an empty one. Example: with no flags set, PageNumbers
			// {3} gives true, and a null list gives false.
			bool flag = PageNumbers != null && PageNumbers.Count > 0;
			if (!FirstPage && !LastPage && !OddPages && !EvenPages)
			{
				return flag;
			}
			return true;
		}

		internal bool SelectsAllPages()
		{
			return !HasPageSelection();
		}
	}
}
