/*
 * Holds fixed build metadata as static read-only fields: assembly and file version strings, the
 * product name, major and minor numbers, and a release date.
 */
namespace Aspose.OMR {
	using System;
	using System.Globalization;
	
	public static class BuildVersionInfo {
		
		public static readonly string AssemblyVersion = "2.3.0.0";
		
		public static readonly string FileVersion = "2.3.0.0";
		
		public static readonly string Product = "Aspose.OMR for .NET 2.3.0";
		
		public static readonly int ProductMajor = 2;
		
		public static readonly int ProductMinor = 3;
		
		/// <summary>
		/// The en-US culture fixes how the month, day and hour parts of the literal are read,
		/// whatever the current thread culture is.
		/// </summary>
		public static readonly DateTime ReleaseDate = DateTime.Parse("10/31/2012 12:00:00 PM", CultureInfo.CreateSpecificCulture("en-US"));
	}
}
