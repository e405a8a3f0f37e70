/*
 * Keeps one process-wide list of converters behind a single lock object, and every read or change
 * of the list takes that lock. The static constructor creates the list and the lock, then
 * initialises the plugin loader for two component kinds. Find walks the list from the newest entry
 * backwards, so the latest registration that accepts a file type wins. Create turns that match
 * into a factory through GetOwner. RegisterValidated checks for null and for a power-of-two format
 * value before adding; Register adds without any check.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;


/// <summary>
/// Контейнер всемозможных конвертеров от группы
/// </summary>
internal static class ConverterRegistry2
{
    /// <summary>
    /// Конвертеры
    /// </summary>
    private static readonly List<ICadMatchable> converters;

    /// <summary>
    /// Объект синхронизации для конвертеров
    /// </summary>
    private static object syncRoot;

    /// <summary>
    /// Инициализирует статические данные класса
    /// </summary>
    static ConverterRegistry2()
    {
        // The list and the lock are assigned before the loader calls, so any registration made
        // while plugins initialise has somewhere to go.
        ConverterRegistry2.converters = new List<ICadMatchable>();
        ConverterRegistry2.syncRoot = new object();
        PluginLoader.Initialize(ComponentKind.Creators);
        PluginLoader.Initialize(ComponentKind.ZaldeTorrawing);
    }

    /// <summary>
    /// Возвращает кумулятивный тип, который включает в себя все поддерживаемые конвертерами типы
    /// </summary>
    /// <returns>Кумулятивный тип</returns>
    public static ImageFormat5 GetCapabilities()
    {
        // The result starts as Undefined and gathers each converter's format flags with OR. With
        // no converters registered, it stays Undefined.
        ImageFormat5 formats = ImageFormat5.Undefined;
        object obj = ConverterRegistry2.syncRoot;
        lock (obj)
        {
            foreach (ICadMatchable current in ConverterRegistry2.converters)
            {
                formats |= current.GetFormats();
            }
        }
        return formats;
    }

    public static ICadMatchable[] GetRegistered()
    {
        lock (ConverterRegistry2.syncRoot)
        {
            // ToArray copies the list while the lock is held, so callers can iterate the copy
            // while other threads register or remove converters.
            return ConverterRegistry2.converters.ToArray();
        }
    }

    /// <summary>
    /// Добавляет конвертер из группы
    /// </summary>
    /// <param name="converter">Конвертер</param>
    public static void Register(ICadMatchable converter)
    {
        object obj = ConverterRegistry2.syncRoot;
        bool flag = false;
        try
        {
            // The flag becomes true only once the lock is actually taken, so the finally block
            // exits the monitor only when it was entered.
            Monitor.Enter(obj, ref flag);
            // Duplicate entries are allowed; a null converter would make Find throw when it
            // reaches that entry.
            ConverterRegistry2.converters.Add(converter);
        }
        finally
        {
            if (flag)
            {
                Monitor.Exit(obj);
            }
        }
    }

    public static ICadMatchable Find(ImageBase fileType)
    {
        if (fileType == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923750742));
        }
        object obj = ConverterRegistry2.syncRoot;
        bool flag = false;
        ICadMatchable result;
        try
        {
            Monitor.Enter(obj, ref flag);
            // Walking backwards gives later registrations priority over earlier ones that accept
            // the same type.
            for (int i = ConverterRegistry2.converters.Count - 1; i >= 0; i--)
            {
                ICadMatchable candidate = ConverterRegistry2.converters[i];
                if (candidate.Accepts(fileType))
                {
                    result = candidate;
                    // Returning from inside the try block still runs the finally block, so the
                    // lock is released.
                    return result;
                }
            }
        }
        finally
        {
            if (flag)
            {
                Monitor.Exit(obj);
            }
        }
        // The result is null when no registered converter accepts the type.
        result = null;
        return result;
    }

    public static IEntityFactory2 Create(ImageBase fileType)
    {
        IEntityFactory2 factory = null;
        ICadMatchable converter = ConverterRegistry2.Find(fileType);
        if (converter != null)
        {
            // The factory stays null when Find matches nothing.
            factory = converter.GetOwner();
        }
        return factory;
    }

    /// <summary>
    /// Добавляет конвертер из группы
    /// </summary>
    /// <param name="converter">Конвертер</param>
    public static void RegisterValidated(ICadMatchable converter)
    {
        if (converter == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923750721));
        }
        // The converter's formats must pass IsPowerOfTwo, otherwise an ArgumentException is thrown
        // and nothing is added.
        if (!PowerOfTwoExtensions.IsPowerOfTwo(converter.GetFormats()))
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923750780), ResourceStrings2.GetString(-923750786));
        }
        object obj = ConverterRegistry2.syncRoot;
        bool flag = false;
        try
        {
            Monitor.Enter(obj, ref flag);
            ConverterRegistry2.converters.Add(converter);
        }
        finally
        {
            if (flag)
            {
                Monitor.Exit(obj);
            }
        }
    }

    /// <summary>
    /// Удаляет конвертер из группы
    /// </summary>
    /// <remarks>Метод удаляет только одно вхождение конвертера в группу</remarks>
    public static void Unregister(ICadMatchable converter)
    {
        if (converter == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923750845));
        }
        object obj = ConverterRegistry2.syncRoot;
        bool flag = false;
        try
        {
            Monitor.Enter(obj, ref flag);
            // List.Remove deletes only the first equal entry and does nothing if there is none, so
            // an unknown converter is ignored silently.
            ConverterRegistry2.converters.Remove(converter);
        }
        finally
        {
            if (flag)
            {
                Monitor.Exit(obj);
            }
        }
    }
}
