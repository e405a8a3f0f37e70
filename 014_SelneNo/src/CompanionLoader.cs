/// <summary>
/// Resolves a type named after a CodecKind and runs a static initializer on it. The lookup tries
/// ImageBase's own assembly first, then the assemblies already loaded, then Assembly.Load; each
/// failure becomes an ImageLoadException.
/// </summary>
[Label]
internal static class CompanionLoader
{
	private static string companionAssemblyName = StringTable.GetString(1522677803);

	public static void InvokeCompanionInitializer(CodecKind codecKind)
	{
		// The type name is companionAssemblyName with one substring removed, followed by another
		// StringTable string and the enum member's ToString() name.
		string typeName = companionAssemblyName.Replace(StringTable.GetString(1522677786), string.Empty) + StringTable.GetString(1522677770) + codecKind.ToString();
		System.Reflection.Assembly companionAssembly;
		System.Type type = typeof(ImageBase).Assembly.GetType(typeName);
		if (type == null)
		{
			companionAssembly = null;
			string assemblyName = GetCompanionAssemblyFullName();
			System.Reflection.Assembly[] assemblies = System.AppDomain.CurrentDomain.GetAssemblies();
			foreach (System.Reflection.Assembly assembly in assemblies)
			{
				// Full names are compared exactly, so version, culture and key token must all
				// match.
				if (assembly.FullName.Equals(assemblyName))
				{
					companionAssembly = assembly;
					break;
				}
			}
			if (companionAssembly == null)
			{
				try
				{
					companionAssembly = System.Reflection.Assembly.Load(assemblyName);
				}
				catch (System.IO.FileNotFoundException ex)
				{
					throw new SelneNo.CoreExceptions.ImageLoadException(assemblyName + StringTable.GetString(1522678008) + ex.Message);
				}
				catch (System.Exception ex2)
				{
					throw new SelneNo.CoreExceptions.ImageLoadException(ex2.Message);
				}
			}
			type = companionAssembly.GetType(typeName);
			if (type == null)
			{
				throw new SelneNo.CoreExceptions.ImageLoadException(typeName + StringTable.GetString(1523011903));
			}
		}
		try
		{
			// Finds a static non-public method declared on the type by name and calls it with no
			// target or arguments; any exception is rethrown as ImageLoadException.
			type.InvokeMember(StringTable.GetString(1523011855), System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.InvokeMethod, null, null, null);
		}
		catch (System.Exception ex3)
		{
			throw new SelneNo.CoreExceptions.ImageLoadException(StringTable.GetString(1523012093) + typeName + StringTable.GetString(1523012053) + ex3.Message);
		}
	}

	private static string GetCompanionAssemblyFullName()
	{
		System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
		// Only the simple name is swapped, so the companion keeps this assembly's version, culture
		// and key token.
		return executingAssembly.FullName.Replace(executingAssembly.GetName().Name, companionAssemblyName);
	}
}
