/*
 * Maps source-code file types to language definitions for viewing, building every definition once
 * during static initialisation. Fifteen file types are registered, and some share a language: HTM
 * and HTML use Html, JSON uses JavaScript, and PS1, PSM1 and PSD1 use PowerShell.
 */
using GalnoRas.Viewer;
using System.Collections.Generic;
internal static class ViewerHandlerRegistry2 {
	private static readonly Dictionary<FileType, IMetadataSource> languages=new Dictionary<FileType, IMetadataSource>() { { FileType.CPP, LanguageRegistry.Cpp() }, { FileType.CS, LanguageRegistry.CSharp() }, { FileType.CSS, LanguageRegistry.Css() }, { FileType.HTM, LanguageRegistry.Html() }, { FileType.HTML, LanguageRegistry.Html() }, { FileType.JAVA, LanguageRegistry.Java() }, { FileType.JS, LanguageRegistry.JavaScript() }, { FileType.JSON, LanguageRegistry.JavaScript() }, { FileType.PHP, LanguageRegistry.Php() }, { FileType.PS1, LanguageRegistry.PowerShell() }, { FileType.PSM1, LanguageRegistry.PowerShell() }, { FileType.PSD1, LanguageRegistry.PowerShell() }, { FileType.SQL, LanguageRegistry.Sql() }, { FileType.VB, LanguageRegistry.VbNet() }, { FileType.XML, LanguageRegistry.Xml() } };
	public static bool IsSupported(FileType fileType) {
		return GetHandler(fileType)!=null;
	}
	/// <summary>
	/// An unregistered type returns null instead of throwing, which is what IsSupported relies on.
	/// </summary>
	public static IMetadataSource GetHandler(FileType fileType) {
		if(languages.ContainsKey(fileType))
			return languages[fileType];
		return null;
	}
}
