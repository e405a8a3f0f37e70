/*
 * Keeps a process-wide set of syntax language definitions, filled once by the static constructor
 * and looked up by name. Definitions go into the Languages dictionary through the
 * LanguageRegistry2 wrapper built over it. The named accessors call FindItem with a fixed key such
 * as "c#" or "aspx(vb.net)", and FindLanguage does the same with any name the caller gives.
 * AddLanguage is public, so further definitions can be added after startup through the same
 * wrapper.
 */
using System;
using System.Collections.Generic;
using System.Threading;

internal static class LanguageRegistry
{
	/// <summary>
	/// This dictionary is the store that registry reads and writes, and it must be created before
	/// the next field so the wrapper receives it.
	/// </summary>
	internal static readonly Dictionary<string, IMetadataSource> Languages = new Dictionary<string, IMetadataSource>();

	internal static readonly LanguageRegistry2 registry = new LanguageRegistry2(Languages);

	internal static readonly Dictionary<string, CapturePattern> extensionHandlers = new Dictionary<string, CapturePattern>();

	internal static readonly ReaderWriterLock Lock = new ReaderWriterLock();

	/// <summary>
	/// Runs before the first use of any member, so every accessor sees the 22 built-in definitions
	/// already registered.
	/// </summary>
	static LanguageRegistry()
	{
		RegisterLanguages();
	}

	private static void RegisterLanguages()
	{
		// Each call builds one instance with the parameterless constructor that the new()
		// constraint guarantees.
		AddLanguage<AshxLanguage>();
		AddLanguage<AsaxLanguage>();
		AddLanguage<AspxLanguage>();
		AddLanguage<AspxCSharpLanguage>();
		AddLanguage<AspxVbNetLanguage>();
		AddLanguage<CSharpLanguage>();
		AddLanguage<HtmlLanguage>();
		AddLanguage<JavaLanguage>();
		AddLanguage<JavaScriptLanguage>();
		AddLanguage<PowerShellLanguage>();
		AddLanguage<SqlLanguage>();
		AddLanguage<VbNetLanguage>();
		AddLanguage<CssSyntaxDefinition>();
		AddLanguage<PhpLanguage>();
		AddLanguage<XmlLanguage>();
		AddLanguage<CppLanguage>();
		AddLanguage<TypeScriptLanguage>();
		AddLanguage<FSharpLanguage>();
		AddLanguage<KokaLanguage>();
		AddLanguage<HaskellLanguage>();
		AddLanguage<MarkdownLanguage>();
		AddLanguage<FortranLanguage>();
	}

	public static IEnumerable<IMetadataSource> All()
	{
		return registry.GetItems();
	}

	public static IMetadataSource Ashx()
	{
		return registry.FindItem("ashx");
	}

	public static IMetadataSource Asax()
	{
		return registry.FindItem("asax");
	}

	public static IMetadataSource Aspx()
	{
		return registry.FindItem("aspx");
	}

	public static IMetadataSource AspxCSharp()
	{
		// The key includes the host language in parentheses, which keeps the C# and VB.NET forms
		// of ASPX apart from plain "aspx".
		return registry.FindItem("aspx(c#)");
	}

	public static IMetadataSource AspxVbNet()
	{
		return registry.FindItem("aspx(vb.net)");
	}

	public static IMetadataSource CSharp()
	{
		return registry.FindItem("c#");
	}

	public static IMetadataSource Html()
	{
		return registry.FindItem("html");
	}

	public static IMetadataSource Java()
	{
		return registry.FindItem("java");
	}

	public static IMetadataSource JavaScript()
	{
		return registry.FindItem("javascript");
	}

	public static IMetadataSource PowerShell()
	{
		return registry.FindItem("powershell");
	}

	public static IMetadataSource Sql()
	{
		return registry.FindItem("sql");
	}

	public static IMetadataSource VbNet()
	{
		return registry.FindItem("vb.net");
	}

	public static IMetadataSource Xml()
	{
		return registry.FindItem("xml");
	}

	public static IMetadataSource Php()
	{
		return registry.FindItem("php");
	}

	public static IMetadataSource Css()
	{
		return registry.FindItem("css");
	}

	public static IMetadataSource Cpp()
	{
		return registry.FindItem("cpp");
	}

	public static IMetadataSource TypeScript()
	{
		return registry.FindItem("typescript");
	}

	public static IMetadataSource FSharp()
	{
		return registry.FindItem("f#");
	}

	public static IMetadataSource Koka()
	{
		return registry.FindItem("koka");
	}

	public static IMetadataSource Haskell()
	{
		return registry.FindItem("haskell");
	}

	public static IMetadataSource Markdown()
	{
		return registry.FindItem("markdown");
	}

	public static IMetadataSource Fortran()
	{
		return registry.FindItem("fortran");
	}

	/// <summary>
	/// Uses the same lookup as the fixed accessors, so a name such as "sql" returns the same
	/// definition as Sql().
	/// </summary>
	public static IMetadataSource FindLanguage(string syntaxName)
	{
		return registry.FindItem(syntaxName);
	}

	private static void AddLanguage<T>() where T : IMetadataSource, new()
	{
		AddLanguage(Activator.CreateInstance<T>());
	}

	/// <summary>
	/// Both the generic helper and outside callers come through here, so all additions go through
	/// registry.AddItem.
	/// </summary>
	public static void AddLanguage(IMetadataSource definition)
	{
		registry.AddItem(definition);
	}
}
