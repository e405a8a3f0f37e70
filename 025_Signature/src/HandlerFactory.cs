/*
 * Chooses and constructs the signature handler for a document, either from its file extension
 * together with the requested option types, or by detecting the format from the stream. Open tries
 * TryCreateByExtension first and falls back to CreateFromSource. Both end in CreateHandler, which
 * maps a numeric category to one concrete handler class. The static map built at type load lets
 * FindMatchingFormat pick the first category whose handler supports the runtime type of every
 * requested option.
 */
using System;
using System.Collections.Generic;
using System.IO;

using GalnoRas.Signature.Options;

#region HandlerFactory
/// <summary>
/// Creates signature handlers for document formats.
/// </summary>
internal static class HandlerFactory<T>
    where T : class
{
    /// <summary>
    /// Maps format categories to the option types supported by their handlers.
    /// </summary>
    private static Dictionary<int, Dictionary<Type, Type[]>> _map;

    /// <summary>
    /// Each category number is paired with its handler's option map. The map's keys are option base
    /// types and its values are the exact option types supported. The maps come from the string
    /// instantiations, so they are the same for every T.
    /// </summary>
    static HandlerFactory()
    {
        _map = new Dictionary<int, Dictionary<Type, Type[]>>();

        _map.Add(4, CellsSignatureHandler<string>.OptionTypeMap);
        _map.Add(2, SignatureHandlerRegistry<string>.Handlers);
        _map.Add(1, SignatureHandlerRegistry2<string>.GetHandlerTypeMap());
        _map.Add(3, SlidesSignatureEngine<string>.GetOptionTypeMap());
        _map.Add(5, SignatureProcessor<string>.GetSupportedTypes());
    }

    /// <summary>
    /// Category numbers must match the ones used in the static map: 1 through 5 each build a
    /// different handler, and any other value returns null. Only categories 1 and 3 receive
    /// isProtected.
    /// </summary>
    internal static SignatureHandlerBase<T> CreateHandler(int category, FileFormat format, SignatureDocument document, OutputStreamContext output, LoadOptions loadOptions, SaveOptions saveOptions, bool isProtected)
    {
        SignatureHandlerBase<T> handler = null;
        switch (category)
        {
            case 1:
                handler = new SignatureHandlerRegistry2<T>(format, document, output, loadOptions, saveOptions, isProtected);
                break;
            case 2:
                handler = new SignatureHandlerRegistry<T>(format, document, output, loadOptions, saveOptions);
                break;
            case 4:
                handler = new CellsSignatureHandler<T>(format, document, output, loadOptions, saveOptions);
                break;
            case 3:
                handler = new SlidesSignatureEngine<T>(format, document, output, loadOptions, saveOptions, isProtected);
                break;
            case 5:
                handler = new SignatureProcessor<T>(format, document, output, loadOptions, saveOptions);
                break;
            default:
                handler = null;
                break;
        }
        return handler;
    }

    public static SignatureHandlerBase<T> CreateFromSource(SignatureDocument document, OutputStreamContext output, LoadOptions loadOptions, SaveOptions saveOptions)
    {
        FileFormat format = FileFormat.Undefined;
        try
        {
            // Detects the format from the stream content, using the password for protected files,
            // and records the result on loadOptions.
            format = StreamUtils.LoadDocument(document.GetSeekableStream(), loadOptions.Password);
            loadOptions.SetSourceFormat(format);
        }
        finally
        {
            // Rewinds the document stream whether or not detection threw, so the handler created
            // next reads from the start.
            document.ResetStream();
        }
        bool isProtected = !string.IsNullOrEmpty(loadOptions.Password);
        // The handler is null when FormatCategoryMap yields a category outside 1 to 5.
        return CreateHandler(new FormatCategoryMap().GetCategory(format), format, document, output, loadOptions, saveOptions, isProtected);
    }

    /// <summary>
    /// Works only for file-based documents. The format comes from the extension text after its dot,
    /// and the category comes from the option types. If either is unknown, the method returns null
    /// and sets nothing on loadOptions.
    /// </summary>
    public static SignatureHandlerBase<T> TryCreateByExtension(SignatureDocument document, OutputStreamContext output, object options, LoadOptions loadOptions, SaveOptions saveOptions)
    {
        SignatureHandlerBase<T> handler = null;
        if (document.IsFileBased)
        {
            int category = FindMatchingFormat(options);
            FileFormat format = DocumentFormatRegistry.ParseFormat(Path.GetExtension(document.FilePath).TrimStart('.'));
            bool isProtected = !string.IsNullOrEmpty(loadOptions.Password);
            if (format != FileFormat.Undefined && category != -1)
            {
                loadOptions.SetSourceFormat(format);
                handler = CreateHandler(category, format, document, output, loadOptions, saveOptions, isProtected);
            }
        }
        return handler;
    }

    public static SignatureHandlerBase<T> Open(SignatureDocument document, OutputStreamContext output, object options, LoadOptions loadOptions, SaveOptions saveOptions)
    {
        // Extension-based creation does not touch the stream, and content detection runs only when
        // it yields null.
        SignatureHandlerBase<T> handler = TryCreateByExtension(document, output, options, loadOptions, saveOptions);
        if (handler == null)
        {
            handler = CreateFromSource(document, output, loadOptions, saveOptions);
        }
        return handler;
    }

    /// <summary>
    /// Returns -1 unless options is a sign, verify or search option collection with at least one
    /// item. Otherwise the result is the first category, in the map's enumeration order, whose list
    /// contains the exact runtime type of every item. Subclasses never match, because types are
    /// compared with Equals.
    /// </summary>
    internal static int FindMatchingFormat(object options)
    {
        int result = -1;
        Type baseType = null;
        List<object> items = null;

        if (options is SignatureOptionsCollection)
        {
            baseType = typeof(SignOptions);
            items = (options as SignatureOptionsCollection).GetTrackedItems();
        }
        if (options is VerifyOptionsCollection)
        {
            baseType = typeof(VerifyOptions);
            items = (options as VerifyOptionsCollection).GetAllItems();
        }
        if (options is SearchOptionsCollection)
        {
            baseType = typeof(SearchOptions);
            items = (options as SearchOptionsCollection).GetFlatOptions();
        }

        if (items != null && items.Count > 0)
        {
            foreach (int category in _map.Keys)
            {
                // The indexer throws KeyNotFoundException if a category's map has no entry for
                // this base type.
                Type[] supportedTypes = _map[category][baseType];
                bool allSupported = true;
                foreach (object item in items)
                {
                    Type itemType = item.GetType();
                    bool found = false;
                    foreach (Type supportedType in supportedTypes)
                    {
                        if (itemType.Equals(supportedType))
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        allSupported = false;
                    }
                }
                if (allSupported)
                {
                    result = category;
                    break;
                }
            }
        }
        return result;
    }
}
#endregion
