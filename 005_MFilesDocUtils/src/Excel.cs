/*
 * Opens the files of an M-Files object version as ExcelDocument instances and reports this
 * assembly's product version. The object overloads accept COM arguments and cast them to Vault and
 * ObjVer for the typed overloads.
 */
using System;
using MFilesAPI;
using Aspose.Cells;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Diagnostics;
namespace MFiles.DocUtils
{
	[Guid("6BA2255D-66FA-47FB-8EBC-D4A00267529A")]
	public class Excel
	{
		public string Version
		{
			get
			{
				// Reads ProductVersion from the file version resource of the assembly on disk.
				Assembly assemblyInfo = System.Reflection.Assembly.GetExecutingAssembly();
				var versionInfo = FileVersionInfo.GetVersionInfo(assemblyInfo.Location);
				return versionInfo.ProductVersion;
			}
		}
	
		public Excel() { }
		
		public ExcelDocument GetDocForEditing(object vault, object objVer)
		{ return GetDocForEditing((Vault)vault, (ObjVer)objVer); }
		public List<ExcelDocument> GetDocsForEditing(object vault, object objVer)
		{   return GetDocsForEditing((Vault)vault,(ObjVer)objVer); }
		
		[ComVisible(false)]
		public ExcelDocument GetDocForEditing(Vault vault, ObjVer objVer)
		{
			ObjectFiles oFiles = vault.ObjectFileOperations.GetFiles(objVer);
			
			// Exactly one file is required; the collection is then read at index 1 to get it.
			if(oFiles.Count != 1)
				throw new ArgumentException("File Count Mismatch. The ObjVer in GetDocForEditing must have one, and only one ObjectFile.");
			
			ExcelDocument doc = new ExcelDocument();
			doc.Initialize(vault, objVer, oFiles[1]);
			return doc;
		}
		
		[ComVisible(false)]
		public List<ExcelDocument> GetDocsForEditing(Vault vault, ObjVer objVer)
		{
			// One document per file, in collection order; an object version with no files gives an
			// empty list.
			List<ExcelDocument> outputDocList = new List<ExcelDocument>();
			ObjectFiles oFiles = vault.ObjectFileOperations.GetFiles(objVer);
			
			foreach(ObjectFile oFile in oFiles)
			{
				ExcelDocument doc = new ExcelDocument();
				doc.Initialize(vault,objVer,oFile);
				outputDocList.Add(doc);
			}
			
			return outputDocList;
		}
		
	}
}
