/*
 * Wraps a FontLibrary and exposes the fonts it loads as the name lookup of the NamedSymbolTable.
 * The table starts empty with case-insensitive names. LoadFile and LoadBytes replace it with the
 * library's font dictionary only after a load succeeds, so a failed load leaves the previous table
 * in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

internal sealed class ModuleLoader : NamedSymbolTable
{
    private readonly FontLibrary fontLibrary = new FontLibrary();

    public ModuleLoader()
    {
        SetItemsByName(new Dictionary<string, NameIndex>(StringComparer.OrdinalIgnoreCase));
    }

    public void LoadFile(string path)
    {
        if (path == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923558145));
        }
        if (path.Length == 0)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923558181));
        }
        // Failures become FileNotFoundException: a FileNotFoundException is rethrown as is, an
        // inner one is rethrown in its place, and anything else is wrapped with its message kept.
        try
        {
            fontLibrary.LoadFile(path);
        }
        catch (Exception ex)
        {
            if (ex is FileNotFoundException)
            {
                throw;
            }
            if (ex.InnerException is FileNotFoundException innerException)
            {
                throw innerException;
            }
            throw new FileNotFoundException(ex.Message, ex);
        }
        SetItemsByName(fontLibrary.GetFonts());
    }

    public void LoadFromMemory(IntPtr address, int size)
    {
        // Copies size bytes from unmanaged memory into a managed array before loading; a negative
        // size throws when the array is created.
        byte[] data = new byte[size];
        Marshal.Copy(address, data, 0, size);
        fontLibrary.LoadBytes(data);
    }

    public void LoadBytes(byte[] data)
    {
        fontLibrary.LoadBytes(data);
        SetItemsByName(fontLibrary.GetFonts());
    }
}
