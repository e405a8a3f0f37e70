using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Aspose.OMR.Exceptions;
using Aspose.OMR.Generation;
using Newtonsoft.Json;

/// <summary>
/// Contains metadata about omr template to generate.
/// </summary>
internal sealed class TemplateConfig2 : ColumnProvider
{
    /// <summary>
    /// Template records.
    /// </summary>
    [JsonProperty("records")]
    internal BatchRecord[] Records;

    /// <summary>
    /// Starts with no records, so AddRecord and FindRecord work before any load.
    /// </summary>
    internal TemplateConfig2()
    {
        Records = new BatchRecord[0];
    }

    private static Encoding FileEncoding = Encoding.UTF8;

    /// <summary>
    /// Load configuration from json file.
    /// </summary>
    /// <param name="path">Path to json file.</param>
    internal void LoadFromFile(string path)
    {
        using FileStream fs = File.OpenRead(path);
        // Disposing the StreamReader in LoadFromStream also closes this stream.
        LoadFromStream(fs);
    }

    /// <summary>
    /// Load configuration from json stream.
    /// </summary>
    public void LoadFromStream(Stream stream)
    {
        using var reader = new StreamReader(stream);
        var jsonString = reader.ReadToEnd();
        // Barcode, records and headers are replaced wholesale. The display name is not copied.
        var configuration = JsonConvert.DeserializeObject<TemplateConfig2>(jsonString);
        Barcode = configuration.Barcode;
        Records = configuration.Records;
        Headers = configuration.Headers;
    }

    /// <summary>
    /// Save content to configuration file specified by path.
    /// </summary>
    /// <param name="path">Path to configuration file.</param>
    internal void SaveToFile(string path)
    {
        using FileStream fs = File.Create(path);
        SaveToStream(fs);
    }

    public void SaveToStream(Stream stream)
    {
        // The StreamWriter disposes the stream, so it cannot be used after saving.
        var jsonString = JsonConvert.SerializeObject(this, Formatting.None);
        using var writer = new StreamWriter(stream);
        writer.Write(jsonString);
        writer.Flush();
    }

    /// <summary>
    /// Add headers and a record from generation result.
    /// </summary>
    public void AddFromGeneration(GenerationResult args)
    {
        // Headers are added before the record, so generation warnings always reach the header
        // list.
        foreach (var header in args.GetWarningSequence())
        {
            AddHeader(header);
        }
        var hash = CreateMd5(args);
        BatchRecord record = CreateRecord(args, hash, args.rawTemplate);
        AddRecord(record);
    }

    /// <summary>
    /// Add configuration to omr template configuration.
    /// </summary>
    public void AddRecord(BatchRecord configuration)
    {
        // Templates with the same hash are merged by appending batch ids. Duplicates are not
        // removed.
        var record = Records.FirstOrDefault((item) => configuration.Hash.Equals(item.Hash));
        if (record != null)
        {
            record.BatchIds.AddRange(configuration.BatchIds);
        }
        else
        {
            // Resizing copies the array, so the cost grows with each record added.
            Array.Resize(ref Records, Records.Length + 1);
            Records[Records.Length - 1] = configuration;
        }
    }

    /// <summary>
    /// Load omr template by batch id.
    /// </summary>
    /// <exception cref="InvalidConfigurationException"></exception>
    public BatchRecord FindRecord(string batchid)
    {
        // Returns the first record containing the id and throws if there is none. A record whose
        // BatchIds is null throws NullReferenceException here.
        var entry = Records.FirstOrDefault((item) => item.BatchIds.Contains(batchid));
        if (entry == null)
        {
            throw new InvalidConfigurationException($"Plugin: Failed to find configuration for given batchid: {batchid}");
        }

        return entry;
    }

    /// <summary>
    /// Barcode definition used during the matching process.
    /// </summary>
    [JsonProperty("barcode")]
    internal string Barcode;

    /// <summary>
    /// Sets the value only when none is present, so the first non-blank value wins.
    /// </summary>
    public void SetBarcode(string v)
    {
        if (!string.IsNullOrWhiteSpace(Barcode))
            return;
        Barcode = v;
    }

    public string GetBarcode() => Barcode;

    /// <summary>
    /// List of fields on form omr sheet.
    /// </summary>
    [JsonProperty("headers")]
    internal string[] Headers;

    /// <summary>
    /// Adds new header to configuration.
    /// </summary>
    public void AddHeader(string header)
    {
        // A new header list always starts with "#", the column that TemplatePageProvider reads as
        // the barcode.
        if (Headers == null)
        {
            Headers = new string[] { "#" };
        }

        // Each header is added only once.
        if (Headers.Contains(header))
            return;


        Array.Resize(ref Headers, Headers.Length + 1);
        Headers[Headers.Length - 1] = header;
    }

    public string[] GetHeaders() => Headers;

    [JsonProperty("display_name")]
    internal string DisplayName;

    public void SetDisplayName(string v)
    {
        if (!string.IsNullOrWhiteSpace(DisplayName))
            return;
        DisplayName = v;
    }

    /// <summary>
    /// Falls back to "#" when unset.
    /// </summary>
    public string GetDisplayName() => DisplayName ?? "#";

    private BatchRecord CreateRecord(GenerationResult source, string hash, string batchId)
    {
        BatchRecord record = new BatchRecord();
        record.Hash = hash;
        record.OmrTemplate = source.Template;
        // The template text passed as batchId becomes the initial batch id.
        record.BatchIds = new List<string>(1) { batchId };
        return record;
    }

    /// <summary>
    /// Create hash of template.
    /// </summary>
    private string CreateMd5(GenerationResult source)
    {
        string hash = null;
        var bytes = FileEncoding.GetBytes(source.Template);
        using (var md5 = GetPreferredAlgorithm(bytes))
        {
            byte[] result = md5.ComputeHash(bytes);
            hash = GetString(result);
        }
        return hash;
    }

    /// <summary>
    /// Use SHA256 if there are no bytes, MD5 otherwise.
    /// </summary>
    private HashAlgorithm GetPreferredAlgorithm(byte[] bytes)
    {
        if (bytes == null)
            return SHA256.Create();
        else
            return MD5.Create();
    }

    /// <summary>
    /// Converts checksum bytes to string.
    /// </summary>
    private string GetString(byte[] checksum)
    {
        // Two lowercase hex digits per byte, so MD5 gives 32 characters.
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < checksum.Length; i++)
        {
            sb.Append(checksum[i].ToString("x2"));
        }
        return sb.ToString();
    }
}
