using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.XPath;
using System.ComponentModel;

namespace CyviRel.AuditLogView
{
	/// <summary>
	/// This AuditLogView class provides a functions and methods for working with audit logs
	/// </summary>
	public class AuditLogView
	{
		protected List<LogWindow> windows;
		protected object vault;
		protected RemoteLogAccess logAccess;

		private string cultureCode = "";

		/// <summary>
		/// Disposes resources used by the AuditLogView and all opened windows
		/// </summary>
		public void Dispose()
		{
			while(windows != null && windows.Count > 0)
			{
				// Each window is closed and disposed before it leaves the list. Setting the list
				// to null afterwards lets the next Init build a fresh one.
				windows.First().Close();
				windows.First().Dispose();
				windows.RemoveAt(0);
			}

			windows = null;
		}

		/// <summary>
		/// Opens a new log window without any filters.
		/// </summary>
		/// <param name="vault"></param>
		/// <param name="xml"></param>
		public void ShowNewList(dynamic vault, string xml)
		{
			LogWindow logWindow = null;

			try
			{
				Init(vault);

				logWindow = NewWindow();
				// cultureCode is not set here, so the window uses the value from the last
				// ShowNewListFilter call, or "" if there was none.
				logWindow.ShowList(xml);
			}
			catch(Exception)
			{
				// A deserialization or access failure throws before any window exists, so only a
				// window that was already created needs closing.
				if(logWindow != null)
				{
					logWindow.Close();
				}

				throw;
			}
		}

		/// <summary>
		/// Opens a new log window with predefined filters.
		/// </summary>
		/// <param name="vault"></param>
		/// <param name="filterJson"></param>
		public void ShowNewListFilter(dynamic vault, string filterJson,string localCode)
		{
			cultureCode = localCode;

			LogWindow logWindow = null;

			try
			{
				Init(vault);
                // Get the filters

                CyviRel.ComplianceKit.LogExporter.Common.EventFilters eventFilters =
                    Newtonsoft.Json.JsonConvert.DeserializeObject<CyviRel.ComplianceKit.LogExporter.Common.EventFilters>(filterJson);


                // Initiate the search
                logWindow = NewWindow();
				logWindow.UseFilters(eventFilters);
			}
			catch(Exception)
			{
				if(logWindow != null)
				{
					logWindow.Close();
				}

				throw;
			}
		}

		/// <summary>
		/// Sets the folder that holds the resource files used by the log windows.
		/// </summary>
		/// <param name="path"></param>
		public void SetResourceFolder(string path)
		{
			LogWindow.ResourceFolder = path;
		}

		// Initial tasks on the class
		private void Init(dynamic vault)
		{
			// Every value in the list must pass the access check. The first failure throws before
			// the window list, vault or logAccess are touched.
			List<int> minVersions = new List<int> { 2, 256 };

			for(int i = 0; i < minVersions.Count; i++)
			{
				if(!vault.SessionInfo.CheckVaultAccess(minVersions[i]))
				{
					throw new Exception(CyviRel.ComplianceKit.Resources.TextResources.NoAccess);
				}
			}


			// Create window list
			if(windows == null)
			{
				windows = new List<LogWindow>();
			}

			this.vault = vault;

			// One logAccess is created and handed to every window. Each call only points it at the
			// latest vault.
			if(logAccess == null)
			{
				logAccess = new RemoteLogAccess();
			}

			logAccess.Vault = this.vault;
		}

		/// <summary>
		/// Opens up a new window and appends it to the list of open windows.
		/// </summary>
		/// <returns></returns>
		private LogWindow NewWindow()
		{
			LogWindow newWindow = new LogWindow(logAccess,cultureCode);
			// The window joins the list before Show, so Dispose still closes it if Show throws
			// before the caller gets a reference.
			windows.Add(newWindow);

			newWindow.Show();


			return newWindow;
		}
	}

	/// <summary>
	/// Put different local helper methods in here.
	/// </summary>
	class LocalHelpers
	{
		/// <summary>
		/// Creates a new subfolder for temporary files in the temporary base folder (provided by the system).
		/// </summary>
		/// <returns>The full path to the new subfolder.</returns>
		public static string CreateTempFolder()
		{ 
			// The count is decremented before the check, so at most 19 random names are tried
			// before giving up.
			int tries = 20;
			string exportPath = "";

			do
			{
				tries--;

				if(tries == 0)
				{
					throw new SystemException("Unable to create a temporary file.");
				}

				exportPath = System.IO.Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			}
			while(Directory.Exists(exportPath));

			Directory.CreateDirectory(exportPath);
			return exportPath;
		}

		/// <summary>
		/// Delete a file or directory from disk.
		/// </summary>
		/// <param name="path">The full path to a file or directory.</param>
		public static void DeleteFromDisk(string path)
		{
			// An empty path does nothing. A null path throws. Directories are deleted with all
			// their contents.
			if(path.Length > 0)
			{
				if(File.Exists(path))
				{
					File.Delete(path);
				}
				else if(Directory.Exists(path))
				{
					Directory.Delete(path, true);
				}
			}
		}

		/// <summary>
		/// Parses the supplied ID text to an <see cref="ObjFilter"/> object.
		/// The supplied text can either be in a form matching <b>(10-101)</b>, <b>(10)</b>, <b>Title (10-101)</b>, <b>Title (ID 10-101)</b>.
		/// Text matching the two last groups will also contain title.
		/// </summary>
		/// <param name="text">Text to parse.</param>
		/// <returns>The constructed <see cref="ObjFilter"/> on success; <c>null</c> on failure.</returns>
		public static CyviRel.ComplianceKit.LogExporter.Common.ObjFilter ParseObjID(string text)
		{
			// An optional "label: " prefix is skipped. A title is captured only when a space
			// separates it from the parenthesis. For example, "Doc (ID 10-101)" gives title "Doc"
			// and id "10-101". A null text throws.
			System.Text.RegularExpressions.Match headerMatch = System.Text.RegularExpressions.Regex.Match(text,
				@"(?:[^:]+: )?((?<title>.*) )?\((?:ID )?(?<id>[-0-9]+)\)");

			if(headerMatch.Success)
			{
				string title = null;

				if(headerMatch.Groups["title"].Success)
				{
					title = headerMatch.Groups["title"].Value;
				}

				System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(headerMatch.Groups["id"].Value,
					@"(?<id1>[0-9]+)(-(?<id2>[0-9]+))?");

				if(match.Success)
				{
					if(match.Groups["id2"].Success)
					{
						return new CyviRel.ComplianceKit.LogExporter.Common.ObjFilter(
							Convert.ToInt64(match.Groups["id1"].Value),
							Convert.ToInt64(match.Groups["id2"].Value),
							title);
					}
					else
					{
						// "(10)" has no second part, so the second ID is -1 and the title is null.
						// Digit runs too large for a long make Convert.ToInt64 throw.
						return new CyviRel.ComplianceKit.LogExporter.Common.ObjFilter(Convert.ToInt64(match.Groups["id1"].Value), -1, title);
					}
				}
			}

			return null;
		}
	}
	public class MFEventXElement
	{
		XElement xel;

		public XElement Element
		{
			get
			{
				return xel;
			}
		}

		public MFEventXElement(XElement el)
		{
			xel = el;
		}

		/// <summary>
		/// Gets the type of the event.
		/// </summary>
		public string Type
		{
			get
			{
				// The category element and its id attribute must exist. Only the custom-event
				// lookup below is guarded.
				if(xel.XPathSelectElement("category").Attribute("id").Value == "9") // Custom
				{
					try
					{
						string customeventType = xel.XPathSelectElement("data/customevent").Attribute("customeventtype").Value;

						if(!string.IsNullOrEmpty(customeventType))
						{
							return "Custom: " + customeventType;
						}
					}
					catch(Exception)
					{
					}
				}

				// Used when the event is not custom, or its custom type is missing or empty.
				return GetValue("unknown", xel, "type"); // no localization
			}
		}
		/// <summary>
		/// Gets the ID of the event.
		/// </summary>
		public long ID
		{
			get
			{
				return GetValue(0, xel, "id");
			}
		}
		/// <summary>
		/// Gets the timestamp of the event.
		/// </summary>
		public string Time
		{
			get
			{
				return GetValue("no time", xel, "timestamp");
			}
		}
		/// <summary>
		/// Gets the user who caused the event.
		/// </summary>
		public string User
		{
			get
			{
				// Throws if causedbyuser or its loginaccount attribute is missing.
				return xel.XPathSelectElement("causedbyuser").Attribute("loginaccount").Value;
			}
		}
		/// <summary>
		/// Gets the Title of the object related to the event, if any.
		/// </summary>
		public string Title
		{
			get
			{
				return GetValue(string.Empty, xel, "data/objectversion/title");
			}
		}
		/// <summary>
		/// Gets the name of the object type related to the event, if any.
		/// </summary>
		public string ObjType
		{
			get
			{
				XElement version = xel.XPathSelectElement("data/objectversion/objver");

				if(version != null)
				{
					// Throws if objver is present but has no objtype child.
					return version.XPathSelectElement("objtype").Value;
				}

				return string.Empty;
			}
		}
		/// <summary>
		/// Gets the ID of the object type related to the event, if any.
		/// </summary>
		public int ObjTypeID
		{
			get
			{
				XElement version = xel.XPathSelectElement("data/objectversion/objver");

				if(version != null)
				{
					XElement objType = version.XPathSelectElement("objtype");

					if(objType != null)
					{
						// Throws if the id attribute is missing or not an integer.
						return Convert.ToInt32(objType.Attribute("id").Value);
					}
				}

				return -1;
			}
		}
		/// <summary>
		/// Gets the object ID related to the event, if any.
		/// </summary>
		public long ObjID
		{
			get
			{
				XElement version = xel.XPathSelectElement("data/objectversion/objver");

				if(version != null)
				{
					return GetValue(-1, version, "objid");
				}

				return -1;
			}
		}
		/// <summary>
		/// Gets the object version related to the event, if any.
		/// </summary>
		public long ObjVersion
		{
			get
			{
				XElement version = xel.XPathSelectElement("data/objectversion/objver");

				if(version != null)
				{
					return GetValue(-1, version, "version");
				}

				return -1;
			}
		}
		/// <summary>
		/// Returns a string in the format (objtypeid-objid).
		/// </summary>
		public string ObjIDStr
		{
			get
			{
				// With no object this gives "(-1--1)". With type 0 and object 42 it gives
				// "(0-42)".
				return string.Format("({0}-{1})", ObjTypeID, ObjID);
			}
		}
		/// <summary>
		/// Returns a string in the format "objid, version versionid"
		/// or <see cref="String.Empty"/> if there is no version.
		/// </summary>
		public string ObjIDVersionString
		{
			get
			{
				if(ObjID == -1)
				{
					return string.Empty;
				}
				// For example, object 42 at version 3 gives "42, version 3".
				return string.Format("{0}, version {1}", ObjID, ObjVersion);
			}
		}
		/// <summary>
		/// Returns the content of the event as a string.
		/// </summary>
		/// <returns>Content of the event as string.</returns>
		public override string ToString()
		{
			return xel.ToString();
		}

		private static string GetValue(string defValue, XElement node, string select)
		{
			if(node != null)
			{
				XElement child = node.XPathSelectElement(select);

				if(child != null)
				{
					return child.Value;
				}
			}

			return defValue;
		}

		private static long GetValue(long defValue, XElement node, string select)
		{
			if(node != null)
			{
				XElement child = node.XPathSelectElement(select);

				long retValue = defValue;

				// When parsing fails, TryParse sets retValue to 0, so defValue is returned
				// explicitly rather than retValue.
				if(child != null && long.TryParse(child.Value, out retValue))
				{
					return retValue;
				}
			}

			return defValue;
		}
	}

	/// <summary>
	/// This comparer can be used to sort lists.
	/// </summary>
	/// <typeparam name="T">Element type of the list to sort.</typeparam>
	public class PropertyComparer<T> : System.Collections.Generic.IComparer<T>
	{
		private System.Collections.IComparer comparer;
		private PropertyDescriptor propertyDescriptor;
		private int reverse;

		/// <summary>
		/// Creates a new <see cref="PropertyComparer{T}"/>
		/// </summary>
		/// <param name="property">The field to sort by.</param>
		/// <param name="direction">The sorting direction.</param>
		public PropertyComparer(PropertyDescriptor property, ListSortDirection direction)
		{
			propertyDescriptor = property;
			// Builds Comparer<PropertyType>.Default by reflection so values are compared with
			// their own type's ordering. If that type implements neither IComparable nor
			// IComparable<T>, the error surfaces only when Compare runs.
			Type comparerForPropertyType = typeof(System.Collections.Generic.Comparer<>).MakeGenericType(property.PropertyType);
			this.comparer = (System.Collections.IComparer)comparerForPropertyType.InvokeMember("Default",
				BindingFlags.Static | BindingFlags.Public | BindingFlags.GetProperty,
				null, null, null);
			SetListSortDirection(direction);
		}

		#region IComparer<T> Members

		/// <summary>
		/// Compares to elements and resturns the sorting order.
		/// </summary>
		/// <param name="x">First element.</param>
		/// <param name="y">Second element.</param>
		/// <returns>A signed integer describing the sorting order.</returns>
		public int Compare(T x, T y)
		{
			// reverse is 1 or -1, so descending order just flips the sign: a raw result of -1
			// becomes 1.
			return reverse * comparer.Compare(propertyDescriptor.GetValue(x),
				propertyDescriptor.GetValue(y));
		}

		#endregion

		private void SetPropertyDescriptor(PropertyDescriptor descriptor)
		{
			propertyDescriptor = descriptor;
			Type comparerForPropertyType = typeof(System.Collections.Generic.Comparer<>).MakeGenericType(descriptor.PropertyType);
			this.comparer = (System.Collections.IComparer)comparerForPropertyType.InvokeMember("Default",
				BindingFlags.Static | BindingFlags.Public | BindingFlags.GetProperty,
				null, null, null);
		}

		private void SetListSortDirection(ListSortDirection direction)
		{
			reverse = direction == ListSortDirection.Ascending
				? 1 : -1;
		}

		/// <summary>
		/// Sets the sort direction and field.
		/// </summary>
		/// <param name="descriptor">The field to sort by.</param>
		/// <param name="direction">The sorting direction.</param>
		public void SetPropertyAndDirection(PropertyDescriptor descriptor,
			ListSortDirection direction)
		{
			SetPropertyDescriptor(descriptor);
			SetListSortDirection(direction);
		}
	}
}
