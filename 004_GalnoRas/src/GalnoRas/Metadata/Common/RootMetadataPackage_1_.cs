/*
 * Base class for a file's root metadata, built around a property map that is filled by registering
 * named factories. Sanitize removes any XMP, EXIF and IPTC blocks the subclass exposes and counts
 * them. CopyTo2 copies whole blocks and then every nested property to a target of the same
 * metadata type. CopyPropertyTags copies only properties matching given tags, capping each tag's
 * writes at the target's match count. Both save paths go through SaveCore, which hands the package
 * and stream to the ResourceLoader5 invoker.
 */
using GalnoRas.Metadata.Logging;
using GalnoRas.Metadata.Options;
using GalnoRas.Metadata.Standards.Exif;
using GalnoRas.Metadata.Standards.Iptc;
using GalnoRas.Metadata.Standards.Xmp;
using GalnoRas.Metadata.Tagging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
namespace GalnoRas.Metadata.Common;

[ComVisible(false)]
public abstract partial class RootMetadataPackage : MetadataPackage
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isLoaded;

    /// <summary>
    /// Set through SetContentStream; GetFileExtension reads a name from it only when it is a
    /// FileStream.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Stream contentStream;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ComparisonBase extraPackage;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private MetadataBridgeRegistry previewData;

    /// <summary>
    /// Backs GetPropertyDictionary, so CopyTo2's walk and base-class lookups read this map;
    /// AddPropertyFactory dereferences it, so it must be set before any factory is registered.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PropertyMap<string, MetadataProperty> propertyMap;

    /// <summary>
    /// Gets FileType component of the root metadata
    /// </summary>
    public FileTypePackage FileType => GetValue("FileType").ToClass<FileTypePackage>();

    /// <summary>
    /// Each subclass supplies its own FileType component.
    /// </summary>
    internal abstract FileTypePackage GetFileTypePackage();

    internal bool GetIsLoaded()
    {
        return isLoaded;
    }

    private void SetIsLoaded(bool value)
    {
        isLoaded = value;
    }

    internal Stream GetContentStream()
    {
        return contentStream;
    }

    internal void SetContentStream(Stream stream)
    {
        contentStream = stream;
    }

    internal ComparisonBase GetExtraPackage()
    {
        return extraPackage;
    }

    private void SetExtraPackage(ComparisonBase value)
    {
        extraPackage = value;
    }

    internal MetadataBridgeRegistry GetPreviewData()
    {
        return previewData;
    }

    private void SetPreviewData(MetadataBridgeRegistry value)
    {
        previewData = value;
    }

    internal PropertyMap<string, MetadataProperty> GetPropertyMap()
    {
        return propertyMap;
    }

    private void SetPropertyMap(PropertyMap<string, MetadataProperty> value)
    {
        propertyMap = value;
    }

    /// <summary>
    /// Defaults to false, matching the empty default of ProcessStream; subclasses that read the
    /// stream override both.
    /// </summary>
    internal virtual bool RequiresStreamProcessing()
    {
        return false;
    }

    internal override IDictionary<string, MetadataProperty> GetPropertyDictionary()
    {
        return GetPropertyMap();
    }

    internal virtual bool SupportsSanitize()
    {
        return true;
    }

    /// <summary>
    /// Removes from metadata information which can damage confidentiality
    /// </summary>
    /// <returns>Count of removed metadata information pieces</returns>
    public override int Sanitize()
    {
        // Counts one per block removed: a package holding XMP and EXIF but no IPTC gives 2, plus
        // whatever base.Sanitize reports.
        int num = 0;
        // Only subclasses implementing IXmp take this branch, and an absent packet is neither
        // cleared nor counted.
        if ((object)this is IXmp iXmp)
        {
            IXmp iXmp2 = iXmp;
            if (iXmp2 != null && iXmp2.XmpPackage != null)
            {
                iXmp2.XmpPackage = null;
                num++;
            }
        }
        if ((object)this is IExif exif && exif.ExifPackage != null)
        {
            exif.ExifPackage = null;
            num++;
        }
        if ((object)this is IIptc iptc && iptc.IptcPackage != null)
        {
            iptc.IptcPackage = null;
            num++;
        }
        return num + base.Sanitize();
    }

    /// <summary>
    /// The context carries the factory, owner and name, so the map receives a CreateProperty
    /// callback bound to them; overwrite is passed straight to the map.
    /// </summary>
    internal void AddPropertyFactory(string name, Func<MetadataPackage> factory, bool overwrite)
    {
        PropertyFactoryContext context = new PropertyFactoryContext();
        context.factory = factory;
        context.owner = this;
        context.name = name;
        GetPropertyMap().AddFactory(context.name, context.CreateProperty, overwrite);
    }

    internal virtual void ProcessStream(Stream stream)
    {
    }

    internal void SaveToStream(Stream stream)
    {
        SaveCore(stream);
    }

    /// <summary>
    /// OpenOrCreate does not truncate an existing file, so its bytes are still present when
    /// SaveCore runs; the using disposes the stream even if SaveCore throws.
    /// </summary>
    internal void SaveToFile(string path)
    {
        using FileStream stream = File.Open(path, FileMode.OpenOrCreate, FileAccess.ReadWrite);
        SaveCore(stream);
    }

    /// <summary>
    /// Throws NotSupportedException when the target's MetadataType differs. Each block is copied
    /// only when the source has it and the target lacks it, so existing target blocks are kept. Any
    /// exception is logged before being thrown again.
    /// </summary>
    internal virtual void CopyTo2(MetadataPackage target)
    {
        try
        {
            if (MetadataType != target.MetadataType)
            {
                throw new NotSupportedException("Preview generation is not supported for the specified format");
            }
            IXmp xmpSource = this as IXmp;
            IExif exifSource = this as IExif;
            IIptc iptcSource = this as IIptc;
            IXmp xmpTarget = target as IXmp;
            IExif exifTarget = target as IExif;
            IIptc iptcTarget = target as IIptc;
            XmpPacketWrapper? obj = ((xmpSource != null) ? xmpSource.XmpPackage : null);
            if (obj != null && ((xmpTarget != null) ? xmpTarget.XmpPackage : null) == null)
            {
                // The target gets a new wrapper with the source's header, trailer and meta, then
                // each source package is added to it one by one.
                XmpPacketWrapper? xmpPackage = xmpSource.XmpPackage;
                xmpTarget.XmpPackage = new XmpPacketWrapper(xmpPackage.HeaderPI, xmpPackage.TrailerPI, xmpPackage.Meta);
                foreach (XmpPackage package in xmpPackage.Packages)
                {
                    xmpTarget.XmpPackage.AddPackage(package);
                }
            }
            if (((exifSource != null) ? exifSource.ExifPackage : null) != null && ((exifTarget != null) ? exifTarget.ExifPackage : null) == null)
            {
                ExifPackage exifPackage = exifSource.ExifPackage;
                // A new EXIF package is built from the source's GPS and EXIF IFD packages.
                exifTarget.ExifPackage = new ExifPackage(exifPackage.GpsPackage, exifPackage.ExifIfdPackage);
            }
            if (((iptcSource != null) ? iptcSource.IptcPackage : null) != null && ((iptcTarget != null) ? iptcTarget.IptcPackage : null) == null)
            {
                IptcRecordSet iptcPackage = iptcSource.IptcPackage;
                // IPTC is rebuilt from the source's data set list turned into an array.
                iptcTarget.IptcPackage = new IptcRecordSet(iptcPackage.ToDataSetList().ToArray());
            }
            // Properties with null values and null nested packages are skipped; each value is
            // expanded with ToMetadataPackages and every property inside is copied.
            foreach (MetadataProperty value in GetPropertyDictionary().Values)
            {
                if (value.Value == null)
                {
                    continue;
                }
                foreach (MetadataPackage item in value.Value.ToMetadataPackages())
                {
                    if (item == null)
                    {
                        continue;
                    }
                    IEnumerator<MetadataProperty> enumerator3 = item.GetEnumerator();
                    try
                    {
                        while (enumerator3.MoveNext())
                        {
                            // A new context per property gives IsSameProperty that one property to
                            // match; target.SetProperties writes its value to every target
                            // property the matcher accepts.
                            PropertyCopyContext copyContext = new PropertyCopyContext();
                            copyContext.property = enumerator3.Current;
                            target.SetProperties(copyContext.IsSameProperty, new PropertyValue(copyContext.property.Value));
                        }
                    }
                    finally
                    {
                        enumerator3?.Dispose();
                    }
                }
            }
        }
        catch (Exception exception)
        {
            Logging.Logging.LogError("CopyTo error: ", exception);
            throw exception;
        }
    }

    /// <summary>
    /// Sums the counts from each tag, so tags A and B setting 2 and 0 properties return 2; errors
    /// are logged and thrown again.
    /// </summary>
    internal virtual int CopyPropertyTags(MetadataPackage target, List<PropertyTag> tags)
    {
        try
        {
            int num = 0;
            foreach (PropertyTag item in tags)
            {
                num += CopyPropertyTag(target, item);
            }
            return num;
        }
        catch (Exception exception)
        {
            Logging.Logging.LogError("CopyTo error: ", exception);
            throw exception;
        }
    }

    /// <summary>
    /// The number of target properties matching the tag caps the writes. If three match, a default
    /// set (1), an XMP scalar set (2) and a typed set (3) reach the cap and stop. When none match,
    /// the loop exits at once and 0 is returned.
    /// </summary>
    private int CopyPropertyTag(MetadataPackage target, PropertyTag tag)
    {
        PropertyTagFilterContext context = new PropertyTagFilterContext();
        context.tag = tag;
        int num2 = 0;
        List<MetadataProperty> list2 = FindProperties(context.IsSourceMatch).ToList();
        // Taken as a list before any write, so the cap is the target's match count at the start.
        List<MetadataProperty> list = target.FindProperties(context.IsTargetMatch).ToList();
        int num3 = 0;
        foreach (MetadataProperty metadataProperty in list2)
        {
            if (num3 >= list.Count)
            {
                break;
            }
            num3 += target.SetProperties(context.IsDefaultMatch, new PropertyValue(metadataProperty.Value));
            if (num3 >= list.Count)
            {
                break;
            }
            if (metadataProperty.Descriptor is XmpPropertyDescriptor propertyDescriptor)
            {
                if (propertyDescriptor.Type == MetadataPropertyType.PropertyValueArray)
                {
                    if (propertyDescriptor.Interpreter != null)
                    {
                        // For array descriptors only the first element of the interpreted or raw
                        // string array is written; a value that is not a string array writes
                        // nothing.
                        string[] array = propertyDescriptor.Interpreter.ToInterpretedValue(metadataProperty.Value).RawValue as string[];
                        if (array != null)
                        {
                            num3 += target.SetProperties(context.IsInterpretedArrayMatch, new PropertyValue(array[0]));
                        }
                    }
                    else
                    {
                        string[] customValue = metadataProperty.Value.RawValue as string[];
                        if (customValue != null)
                        {
                            num3 += target.SetProperties(context.IsStringArrayMatch, new PropertyValue(customValue[0]));
                        }
                    }
                }
                else
                {
                    // Non-array XMP values go through the descriptor's interpreter when it has
                    // one, otherwise the raw value is used.
                    PropertyValue value;
                    if (propertyDescriptor.Interpreter != null)
                    {
                        value = propertyDescriptor.Interpreter.ToInterpretedValue(metadataProperty.Value);
                    }
                    else
                    {
                        value = metadataProperty.Value;
                    }
                    num3 += target.SetProperties(context.IsValueMatch, new PropertyValue(value));
                }
                if (num3 >= list.Count)
                {
                    break;
                }
            }
            // A typed XMP value is built from the source for each target property that holds an
            // XmpValueBase; TimeSpan, Long and unlisted types give null and are skipped.
            foreach (MetadataProperty item in list)
            {
                if (!(item.Value is XmpValueBase))
                {
                    continue;
                }
                XmpValueBase xmpValueBase = null;
                switch (metadataProperty.Descriptor.Type)
                {
                case MetadataPropertyType.String:
                    xmpValueBase = new XmpText(metadataProperty.Value.RawValue.ToString());
                    break;
                case MetadataPropertyType.Integer:
                    xmpValueBase = new XmpInteger(metadataProperty.Value.RawValue.ToString());
                    break;
                case MetadataPropertyType.Boolean:
                    xmpValueBase = new XmpBoolean(metadataProperty.Value.RawValue.ToString());
                    break;
                case MetadataPropertyType.DateTime:
                    try
                    {
                        xmpValueBase = new XmpDate(metadataProperty.Value.RawValue.ToString());
                    }
                    catch (ArgumentException)
                    {
                        // When XmpDate rejects the text with an ArgumentException, it is parsed
                        // with DateTime.Parse and rewritten in an ISO-style pattern with trailing
                        // fractional zeros dropped and the offset kept.
                        xmpValueBase = new XmpDate(DateTime.Parse(metadataProperty.Value.RawValue.ToString()).ToString("yyyy-MM-ddTHH:mm:ss.FFFFFFFK"));
                    }
                    break;
                case MetadataPropertyType.Double:
                    xmpValueBase = new XmpReal(metadataProperty.Value.RawValue.ToString());
                    break;
                case MetadataPropertyType.Guid:
                    xmpValueBase = new XmpGuid(metadataProperty.Value.RawValue.ToString());
                    break;
                case MetadataPropertyType.PropertyValueArray:
                    XmpPropertyDescriptor arrayDescriptor = metadataProperty.Descriptor as XmpPropertyDescriptor;
                    // Null when the raw value is not an XmpValueBase array.
                    XmpValueBase[] customValue2 = metadataProperty.Value.RawValue as XmpValueBase[];
                    xmpValueBase = new XmpArray(arrayDescriptor.GetArrayType(), customValue2);
                    break;
                case MetadataPropertyType.TimeSpan:
                    break;
                case MetadataPropertyType.Long:
                    break;
                }
                if (xmpValueBase != null)
                {
                    num3 += target.SetProperties(context.IsTypedMatch, xmpValueBase);
                    if (num3 >= list.Count)
                    {
                        break;
                    }
                }
            }
        }
        num2 += num3;
        return num2;
    }

    internal void InvokeRuntimeHelper()
    {
        // Passes this package to the ResourceLoader5 invoker with its payload stream and a fixed
        // key string.
        ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetPayloadStream(), "?Cmd\\R@'J@", new object[1] { this });
    }

    internal virtual IEnumerable<IDisposable> EnumerateDisposables()
    {
        yield break;
    }

    /// <summary>
    /// A FileStream named photo.jpg gives ".jpg"; any other stream type, or no stream, gives null.
    /// </summary>
    internal string GetFileExtension()
    {
        FileStream fileStream = GetContentStream() as FileStream;
        return fileStream != null ? Path.GetExtension(fileStream.Name) : null;
    }

    /// <summary>
    /// Subclasses without preview support inherit this NotSupportedException.
    /// </summary>
    internal virtual PreviewGenerator4 GeneratePreview(PreviewOptions options)
    {
        throw CreatePreviewException();
    }

    /// <summary>
    /// Shared so the message is the same one CopyTo2 uses.
    /// </summary>
    internal Exception CreatePreviewException()
    {
        return new NotSupportedException("Preview generation is not supported for the specified format");
    }

    /// <summary>
    /// By default a package reports no pages.
    /// </summary>
    internal virtual ReadOnlyList<PageInfo> GetPages()
    {
        return new ReadOnlyList<PageInfo>();
    }

    private void SaveCore(Stream stream)
    {
        // Both SaveToStream and SaveToFile end here, passing the package and the stream to the
        // invoker.
        ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetPayloadStream(), "rgoaRR@'J:", new object[2] { this, stream });
    }

    private sealed partial class PropertyFactoryContext
    {
        /// <summary>
        /// Copied from AddPropertyFactory's arguments for CreateProperty to use.
        /// </summary>
        public Func<MetadataPackage> factory;

        public RootMetadataPackage owner;

        public string name;
    }

    private sealed partial class PropertyTagFilterContext
    {
        /// <summary>
        /// The tag read by each matcher CopyPropertyTag passes to FindProperties and SetProperties.
        /// </summary>
        public PropertyTag tag;
    }

    private sealed partial class PropertyCopyContext
    {
        /// <summary>
        /// The property IsSameProperty compares target properties against.
        /// </summary>
        public MetadataProperty property;
    }
}
