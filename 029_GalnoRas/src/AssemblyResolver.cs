/*
 * Resolves a fixed set of dependency assemblies by hand when the runtime's own probing fails. Hook
 * attaches OnAssemblyResolve to the current AppDomain's AssemblyResolve event, Unhook detaches it,
 * and a shared static flag keeps the handler attached at most once. For each request the handler
 * matches the requested name against four known prefixes, searches up to three folders through
 * FindAssemblyFile and loads the first file found. Each miss or load failure is written to the
 * console and answered with null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

internal static class AssemblyResolver
{
    /// <summary>
    /// Returns true only when this call attached the handler; a second call without Unhook returns
    /// false and leaves a single subscription.
    /// </summary>
    internal static bool Hook()
    {
        if (AssemblyResolver.isHooked)
        {
            return false;
        }
        AssemblyResolver.isHooked = true;
        AppDomain.CurrentDomain.AssemblyResolve += AssemblyResolver.OnAssemblyResolve;
        return true;
    }

    /// <summary>
    /// Returns true only when this call detached the handler, so unbalanced calls change nothing.
    /// </summary>
    internal static bool Unhook()
    {
        if (!AssemblyResolver.isHooked)
        {
            return false;
        }
        AssemblyResolver.isHooked = false;
        AppDomain.CurrentDomain.AssemblyResolve -= AssemblyResolver.OnAssemblyResolve;
        return true;
    }

    private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
    {
        HashSet<string> knownNames = new HashSet<string>();
        knownNames.Add(StringTable.Lookup(678699077));
        knownNames.Add(StringTable.Lookup(678700967));
        knownNames.Add(StringTable.Lookup(678700946));
        knownNames.Add(StringTable.Lookup(678701030));
        string requestedName = args.Name;
        string matchedName = null;
        foreach (string text in knownNames)
        {
            // args.Name is the full display name, so a prefix test accepts any version, culture or
            // key that follows the simple name. If more than one prefix matches, the first one in
            // set enumeration order wins.
            if (requestedName.StartsWith(text, StringComparison.OrdinalIgnoreCase))
            {
                matchedName = text;
                break;
            }
        }
        if (matchedName == null)
        {
            Console.WriteLine(StringTable.Lookup(678701001), requestedName, (args.RequestingAssembly == null) ? StringTable.Lookup(678700883) : (StringTable.Lookup(678700869) + args.RequestingAssembly.ToString() + StringTable.Lookup(678439350)));
            // Returning null lets the runtime go on with its usual load failure for names outside
            // the known set.
            return null;
        }
        // Candidate folders, in search order: the executing assembly's Location folder, its
        // CodeBase folder, and the base directory joined with the relative search path. Each is
        // added only if it exists, and the first two are often the same folder.
        List<DirectoryInfo> list = new List<DirectoryInfo>(3);
        FileInfo fileInfo = new FileInfo(new Uri(Assembly.GetExecutingAssembly().Location).LocalPath);
        if (fileInfo.Exists)
        {
            list.Add(fileInfo.Directory);
        }
        FileInfo fileInfo2 = new FileInfo(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
        if (fileInfo2.Exists)
        {
            list.Add(fileInfo2.Directory);
        }
        DirectoryInfo directoryInfo = new DirectoryInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AppDomain.CurrentDomain.RelativeSearchPath ?? string.Empty));
        if (directoryInfo.Exists)
        {
            list.Add(directoryInfo);
        }
        FileInfo fileInfo3 = null;
        foreach (DirectoryInfo directoryInfo2 in list)
        {
            fileInfo3 = AssemblyResolver.FindAssemblyFile(matchedName, directoryInfo2);
            if (fileInfo3 != null)
            {
                break;
            }
        }
        if (fileInfo3 == null)
        {
            Console.WriteLine(StringTable.Lookup(678700717), requestedName);
            return null;
        }
        Assembly assembly;
        try
        {
            assembly = Assembly.LoadFrom(fileInfo3.FullName);
        }
        catch (Exception ex)
        {
            // The error is logged with its type and message and does not propagate out of the
            // event handler.
            Console.WriteLine(StringTable.Lookup(678700564), new object[] { requestedName, fileInfo3.FullName, ex.GetType().Name, ex.Message });
            assembly = null;
        }
        return assembly;
    }

    private static FileInfo FindAssemblyFile(string name, DirectoryInfo directory)
    {
        // Only the folder itself is searched. Of the files matching the name pattern, the first
        // whose name ends with the required suffix (case-insensitive) is returned; otherwise the
        // result is null.
        FileInfo[] files = directory.GetFiles(name + StringTable.Lookup(678437555), SearchOption.TopDirectoryOnly);
        if (files == null || files.Length == 0)
        {
            return null;
        }
        foreach (FileInfo fileInfo in files)
        {
            if (fileInfo.Name.EndsWith(StringTable.Lookup(678700467), StringComparison.OrdinalIgnoreCase))
            {
                return fileInfo;
            }
        }
        return null;
    }

    private static bool isHooked;
}
