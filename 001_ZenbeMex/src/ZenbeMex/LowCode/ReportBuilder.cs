namespace ZenbeMex.LowCode;

using ZenbeMex;
using ZenbeMex.Saving;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Represents an object that orchestrates operations with data sources using report options
/// </summary>
public class ReportBuilder : Processor
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ReportBuilderContext mContext;

    /// <summary>
    /// Keeps a typed reference to the context, because the base class stores it only as its own
    /// context type.
    /// </summary>
    internal ReportBuilder(ReportBuilderContext c) : base(c)
    {
        mContext = c;
    }

    public static ReportBuilder Create()
    {
        // A fresh context starts with no data sources and default report options.
        return Create(new ReportBuilderContext());
    }

    public static ReportBuilder Create(ReportBuilderContext context)
    {
        return new ReportBuilder(context);
    }

    /// <summary>
    /// Builds the working document from the context, then fills it with the registered data sources
    /// before the base step runs. The merge has to finish first, so the base step gets the merged
    /// document and not the bare template.
    /// </summary>
    protected override void ExecuteCore()
    {
        // Initialize the current document.
        mResultDocument = mContext.BuildDocument();

        // When no data sources are registered, the engine still runs with a placeholder object.
        // Template fields are therefore still processed against an empty source and the template
        // is not saved unmerged.
        if (mContext.DataSources.Count > 0)
        {
            int i = 0;
            // Both arrays are sized from one count and filled in a single pass, so they always
            // have equal length. Their order follows the dictionary's enumeration order.
            var data = new object[mContext.DataSources.Count];
            var names = new string[mContext.DataSources.Count];

            foreach (var keyValuePair in mContext.DataSources)
            {
                // The dictionary key is the data object and the value is its name. Each key
                // becomes an entry in data and each value the entry with the same index in names,
                // so data[k] always pairs with names[k].
                data[i] = keyValuePair.Key;
                names[i] = keyValuePair.Value;
                ++i;
            }
            mContext.ReportBuilderOptions.GetReportingEngine().BuildReport(mResultDocument, data, names);
        }
        else
        {
            // A fresh object stands in as the data source here. It has no members, so field
            // references that need data find nothing to bind to.
            mContext.ReportBuilderOptions.GetReportingEngine().BuildReport(mResultDocument, new object());
        }

        // Runs the shared processing after the report is built, so anything it does sees the
        // merged result.
        base.ExecuteCore();
    }

    /// <summary>
    /// Saves data to the file using report options supplied by the user.
    /// </summary>
    /// <param name="inputFileName">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputFileName">The file name of the resulting document.</param>
    /// <param name="data">Data source.</param>
    public static void BuildReport(string inputFileName, string outputFileName, object data)
    {
        // The cast picks the overload that takes ReportBuilderOptions, and null means the defaults
        // are used.
        BuildReport(inputFileName, outputFileName, data, (ReportBuilderOptions)null);
    }

    /// <summary>
    /// Saves data to the file using report options supplied by the user.
    /// </summary>
    /// <param name="inputFileName">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputFileName">The file name of the resulting document.</param>
    /// <param name="data">Data source.</param>
    /// <param name="reportBuilderOptions"><see cref="ReportBuilderOptions"/> supplied by user.</param>
    public static void BuildReport(string inputFileName, string outputFileName, object data, ReportBuilderOptions reportBuilderOptions)
    {
        // The save format is inferred from the output file's extension, for example ".pdf" from
        // "report.pdf". If the name has no extension, Path.GetExtension returns an empty string.
        var saveFormat = FileFormatUtil.ExtensionToSaveFormat(Path.GetExtension(outputFileName));
        BuildReport(inputFileName, outputFileName, saveFormat, data, reportBuilderOptions);
    }

    /// <summary>
    /// Saves data to the file using report options supplied by the user.
    /// </summary>
    /// <param name="inputFileName">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputFileName">The file name of the resulting document.</param>
    /// <param name="saveFormat">Save format of the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    public static void BuildReport(string inputFileName, string outputFileName, SaveFormat saveFormat, object data)
    {
        BuildReport(inputFileName, outputFileName, saveFormat, data, (ReportBuilderOptions)null);
    }

    /// <summary>
    /// Saves data to the file using report options supplied by the user.
    /// </summary>
    /// <param name="inputFileName">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputFileName">The file name of the resulting document.</param>
    /// <param name="saveFormat">Save format of the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    /// <param name="reportBuilderOptions"><see cref="ReportBuilderOptions"/> supplied by user.</param>
    public static void BuildReport(string inputFileName, string outputFileName, SaveFormat saveFormat, object data, ReportBuilderOptions reportBuilderOptions)
    {
        // Save options are derived from the format, and the output file name is passed along too.
        var saveOpt = SaveOptionsFactory.CreateSaveOptions(saveFormat, outputFileName);
        BuildReport(inputFileName, outputFileName, saveOpt, data, reportBuilderOptions);
    }

    /// <summary>
    /// Saves data to the file using report options supplied by the user.
    /// </summary>
    /// <param name="inputFileName">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputFileName">The file name of the resulting document.</param>
    /// <param name="saveOptions">An <see cref="SaveOptions"/> object that specifies the options for saving the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    public static void BuildReport(string inputFileName, string outputFileName, SaveOptions saveOptions, object data)
    {
        BuildReport(inputFileName, outputFileName, saveOptions, data, (ReportBuilderOptions)null);
    }

    /// <summary>
    /// Saves data to the file using report options supplied by the user.
    /// </summary>
    /// <param name="inputFileName">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputFileName">The file name of the resulting document.</param>
    /// <param name="saveOptions">An <see cref="SaveOptions"/> object that specifies the options for saving the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    /// <param name="reportBuilderOptions"><see cref="ReportBuilderOptions"/> supplied by user.</param>
    public static void BuildReport(string inputFileName, string outputFileName, SaveOptions saveOptions, object data, ReportBuilderOptions reportBuilderOptions)
    {
        // A null data source name is passed, so the data is registered without a name.
        BuildReport(inputFileName, outputFileName, saveOptions, data, null, reportBuilderOptions);
    }

    /// <summary>
    /// Saves data to the stream using report options supplied by the user.
    /// </summary>
    /// <param name="inputStream">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputStream">Output stream.</param>
    /// <param name="saveFormat">Save format of the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    public static void BuildReport(Stream inputStream, Stream outputStream, SaveFormat saveFormat, object data)
    {
        BuildReport(inputStream, outputStream, saveFormat, data, (ReportBuilderOptions)null);
    }

    /// <summary>
    /// Saves data to the stream using report options supplied by the user.
    /// </summary>
    /// <param name="inputStream">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputStream">Output stream.</param>
    /// <param name="saveFormat">Save format of the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    /// <param name="reportBuilderOptions"><see cref="ReportBuilderOptions"/> supplied by user.</param>
    public static void BuildReport(Stream inputStream, Stream outputStream, SaveFormat saveFormat, object data, ReportBuilderOptions reportBuilderOptions)
    {
        // No file name exists for stream output, so null is passed and the options depend on the
        // format alone.
        var saveOpt = SaveOptionsFactory.CreateSaveOptions(saveFormat, null);
        BuildReport(inputStream, outputStream, saveOpt, data, reportBuilderOptions);
    }

    /// <summary>
    /// Saves data to the stream using report options supplied by the user.
    /// </summary>
    /// <param name="inputStream">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputStream">Output stream.</param>
    /// <param name="saveOptions">An <see cref="SaveOptions"/> object that specifies the options for saving the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    public static void BuildReport(Stream inputStream, Stream outputStream, SaveOptions saveOptions, object data)
    {
        BuildReport(inputStream, outputStream, saveOptions, data, (ReportBuilderOptions)null);
    }

    /// <summary>
    /// Saves data to the stream using report options supplied by the user.
    /// </summary>
    /// <param name="inputStream">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputStream">Output stream.</param>
    /// <param name="saveOptions">An <see cref="SaveOptions"/> object that specifies the options for saving the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    /// <param name="reportBuilderOptions"><see cref="ReportBuilderOptions"/> supplied by user.</param>
    public static void BuildReport(Stream inputStream, Stream outputStream, SaveOptions saveOptions, object data, ReportBuilderOptions reportBuilderOptions)
    {
        // The cast to string selects the overload that takes a single source name, which here is
        // null.
        BuildReport(inputStream, outputStream, saveOptions, data, (string)null, reportBuilderOptions);
    }


    /// <summary>
    /// Saves data to the file using report options supplied by the user.
    /// </summary>
    /// <param name="inputFileName">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputFileName">The file name of the resulting document.</param>
    /// <param name="data">Data source.</param>
    /// <param name="dataSourceName">Data source name.</param>
    public static void BuildReport(string inputFileName, string outputFileName, object data, String dataSourceName)
    {
        BuildReport(inputFileName, outputFileName, data, dataSourceName, null);
    }

    /// <summary>
    /// Saves data to the file using report options supplied by the user.
    /// </summary>
    /// <param name="inputFileName">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputFileName">The file name of the resulting document.</param>
    /// <param name="data">Data source.</param>
    /// <param name="dataSourceName">Data source name.</param>
    /// <param name="reportBuilderOptions"><see cref="ReportBuilderOptions"/> supplied by user.</param>
    public static void BuildReport(string inputFileName, string outputFileName, object data, String dataSourceName,
        ReportBuilderOptions reportBuilderOptions)
    {
        // The save format is inferred from the extension of the output file name.
        var saveFormat = FileFormatUtil.ExtensionToSaveFormat(Path.GetExtension(outputFileName));
        BuildReport(inputFileName, outputFileName, saveFormat, data, dataSourceName, reportBuilderOptions);
    }

    /// <summary>
    /// Saves data to the file using report options supplied by the user.
    /// </summary>
    /// <param name="inputFileName">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputFileName">The file name of the resulting document.</param>
    /// <param name="saveFormat">Save format of the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    /// <param name="dataSourceName">Data source name.</param>
    public static void BuildReport(string inputFileName, string outputFileName, SaveFormat saveFormat, object data, String dataSourceName)
    {
        BuildReport(inputFileName, outputFileName, saveFormat, data, dataSourceName, null);
    }

    /// <summary>
    /// Saves data to the file using report options supplied by the user.
    /// </summary>
    /// <param name="inputFileName">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputFileName">The file name of the resulting document.</param>
    /// <param name="saveFormat">Save format of the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    /// <param name="dataSourceName">Data source name.</param>
    /// <param name="reportBuilderOptions"><see cref="ReportBuilderOptions"/> supplied by user.</param>
    public static void BuildReport(string inputFileName, string outputFileName, SaveFormat saveFormat, object data, String dataSourceName,
        ReportBuilderOptions reportBuilderOptions)
    {
        var saveOpt = SaveOptionsFactory.CreateSaveOptions(saveFormat, outputFileName);
        BuildReport(inputFileName, outputFileName, saveOpt, data, dataSourceName, reportBuilderOptions);
    }

    /// <summary>
    /// Saves data to the file using report options supplied by the user.
    /// </summary>
    /// <param name="inputFileName">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputFileName">The file name of the resulting document.</param>
    /// <param name="saveOptions">An <see cref="SaveOptions"/> object that specifies the options for saving the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    /// <param name="dataSourceName">Data source name.</param>
    public static void BuildReport(string inputFileName, string outputFileName, SaveOptions saveOptions, object data, String dataSourceName)
    {
        BuildReport(inputFileName, outputFileName, saveOptions, data, dataSourceName, null);
    }

    /// <summary>
    /// Saves data to the file using report options supplied by the user.
    /// </summary>
    /// <param name="inputFileName">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputFileName">The file name of the resulting document.</param>
    /// <param name="saveOptions">An <see cref="SaveOptions"/> object that specifies the options for saving the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    /// <param name="dataSourceName">Data source name.</param>
    /// <param name="reportBuilderOptions"><see cref="ReportBuilderOptions"/> supplied by user.</param>
    public static void BuildReport(string inputFileName, string outputFileName, SaveOptions saveOptions, object data, String dataSourceName,
        ReportBuilderOptions reportBuilderOptions)
    {
        // Wraps the single source and its name in one-element arrays so every overload ends up on
        // the array path. A null dataSourceName is passed through unchanged.
        BuildReport(inputFileName,
            outputFileName,
            saveOptions,
            new object[] { data },
            new[] { dataSourceName },
            reportBuilderOptions);
    }

    /// <summary>
    /// Saves data to the stream using report options supplied by the user.
    /// </summary>
    /// <param name="inputStream">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputStream">Output stream.</param>
    /// <param name="saveFormat">Save format of the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    /// <param name="dataSourceName">Data source name.</param>
    public static void BuildReport(Stream inputStream, Stream outputStream, SaveFormat saveFormat, object data, String dataSourceName)
    {
        BuildReport(inputStream, outputStream, saveFormat, data, dataSourceName, null);
    }

    /// <summary>
    /// Saves data to the stream using report options supplied by the user.
    /// </summary>
    /// <param name="inputStream">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputStream">Output stream.</param>
    /// <param name="saveFormat">Save format of the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    /// <param name="dataSourceName">Data source name.</param>
    /// <param name="reportBuilderOptions"><see cref="ReportBuilderOptions"/> supplied by user.</param>
    public static void BuildReport(Stream inputStream, Stream outputStream, SaveFormat saveFormat, object data, String dataSourceName,
        ReportBuilderOptions reportBuilderOptions)
    {
        // No file name exists for stream output, so the options come from the format only.
        var saveOpt = SaveOptionsFactory.CreateSaveOptions(saveFormat, null);
        BuildReport(inputStream, outputStream, saveOpt, data, dataSourceName, reportBuilderOptions);
    }

    /// <summary>
    /// Saves data to the stream using report options supplied by the user.
    /// </summary>
    /// <param name="inputStream">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputStream">Output stream.</param>
    /// <param name="saveOptions">An <see cref="SaveOptions"/> object that specifies the options for saving the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    /// <param name="dataSourceName">Data source name.</param>
    public static void BuildReport(Stream inputStream, Stream outputStream, SaveOptions saveOptions, object data, String dataSourceName)
    {
        BuildReport(inputStream, outputStream, saveOptions, data, dataSourceName, null);
    }

    /// <summary>
    /// Saves data to the stream using report options supplied by the user.
    /// </summary>
    /// <param name="inputStream">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputStream">Output Stream.</param>
    /// <param name="saveOptions">An <see cref="SaveOptions"/> object that specifies the options for saving the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    /// <param name="dataSourceName">Data source name.</param>
    /// <param name="reportBuilderOptions"><see cref="ReportBuilderOptions"/> supplied by user.</param>
    public static void BuildReport(Stream inputStream, Stream outputStream, SaveOptions saveOptions, object data, String dataSourceName,
        ReportBuilderOptions reportBuilderOptions)
    {
        // Wraps the single source and its name in one-element arrays, as the file overload does.
        BuildReport(inputStream,
            outputStream,
            saveOptions,
            new object[] { data },
            new[] { dataSourceName },
            reportBuilderOptions);
    }

    /// <summary>
    /// Saves data to the file using report options supplied by the user.
    /// </summary>
    /// <param name="inputFileName">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputFileName">The file name of the resulting document.</param>
    /// <param name="data">Data Sources.</param>
    /// <param name="dataSourceNames">Data source names.</param>
    public static void BuildReport(string inputFileName, string outputFileName, object[] data, String[] dataSourceNames)
    {
        BuildReport(inputFileName, outputFileName, data, dataSourceNames, null);
    }

    /// <summary>
    /// Saves data to the file using report options supplied by the user.
    /// </summary>
    /// <param name="inputFileName">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputFileName">The file name of the resulting document.</param>
    /// <param name="data">Data Sources.</param>
    /// <param name="dataSourceNames">Data source names.</param>
    /// <param name="reportBuilderOptions"><see cref="ReportBuilderOptions"/> supplied by user.</param>
    public static void BuildReport(string inputFileName, string outputFileName, object[] data, String[] dataSourceNames, ReportBuilderOptions reportBuilderOptions)
    {
        // The save format is inferred from the extension of the output file name.
        var saveFormat = FileFormatUtil.ExtensionToSaveFormat(Path.GetExtension(outputFileName));
        BuildReport(inputFileName, outputFileName, saveFormat, data, dataSourceNames, reportBuilderOptions);
    }

    /// <summary>
    /// Saves data to the file using report options supplied by the user.
    /// </summary>
    /// <param name="inputFileName">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputFileName">The file name of the resulting document.</param>
    /// <param name="saveFormat">Save format of the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    /// <param name="dataSourceNames">Data source names.</param>
    public static void BuildReport(string inputFileName, string outputFileName, SaveFormat saveFormat, object[] data, String[] dataSourceNames)
    {
        BuildReport(inputFileName, outputFileName, saveFormat, data, dataSourceNames, null);
    }

    /// <summary>
    /// Saves data to the file using report options supplied by the user.
    /// </summary>
    /// <param name="inputFileName">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputFileName">The file name of the resulting document.</param>
    /// <param name="saveFormat">Save format of the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    /// <param name="dataSourceNames">Data source names.</param>
    /// <param name="reportBuilderOptions"><see cref="ReportBuilderOptions"/> supplied by user.</param>
    public static void BuildReport(string inputFileName, string outputFileName, SaveFormat saveFormat, object[] data, String[] dataSourceNames,
        ReportBuilderOptions reportBuilderOptions)
    {
        BuildReport(inputFileName, outputFileName,
            SaveOptionsFactory.CreateSaveOptions(saveFormat, outputFileName),
            data,
            dataSourceNames,
            reportBuilderOptions);
    }

    /// <summary>
    /// Saves data to the file using report options supplied by the user.
    /// </summary>
    /// <param name="inputFileName">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputFileName">The file name of the resulting document.</param>
    /// <param name="saveOptions">An <see cref="SaveOptions"/> object that specifies the options for saving the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    /// <param name="dataSourceNames">Data source names.</param>
    public static void BuildReport(string inputFileName, string outputFileName, SaveOptions saveOptions, object[] data, String[] dataSourceNames)
    {
        BuildReport(inputFileName, outputFileName, saveOptions, data, dataSourceNames, null);
    }

    /// <summary>
    /// Saves data to the file using report options supplied by the user.
    /// </summary>
    /// <param name="inputFileName">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputFileName">The file name of the resulting document.</param>
    /// <param name="saveOptions">An <see cref="SaveOptions"/> object that specifies the options for saving the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    /// <param name="dataSourceNames">Data source names.</param>
    /// <param name="reportBuilderOptions"><see cref="ReportBuilderOptions"/> supplied by user.</param>
    public static void BuildReport(string inputFileName, string outputFileName, SaveOptions saveOptions, object[] data, String[] dataSourceNames,
        ReportBuilderOptions reportBuilderOptions)
    {
        var builderContext = new ReportBuilderContext();

        // When the options are null, the context keeps its own defaults.
        if (reportBuilderOptions != null)
            builderContext.SetReportBuilderOptions(reportBuilderOptions);

        // The data and dataSourceNames arrays must have the same length. A shorter names array
        // throws IndexOutOfRangeException, and extra names are ignored. DataSources is keyed by
        // the data object, so passing the same object twice throws on Add.
        for (int i = 0; i < data.Length; i++)
        {
            builderContext.DataSources.Add(data[i], dataSourceNames[i]);
        }

        // Reads the template from the file, builds the report and writes the result with the given
        // save options. Nothing is written until Execute runs.
        Create(builderContext)
            .From(inputFileName)
            .To(outputFileName, saveOptions)
            .Execute();
    }

    /// <summary>
    /// Saves data to the stream using report options supplied by the user.
    /// </summary>
    /// <param name="inputStream">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputStream">Output stream.</param>
    /// <param name="saveFormat">Save format of the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    /// <param name="dataSourceNames">Data source names.</param>
    public static void BuildReport(Stream inputStream, Stream outputStream, SaveFormat saveFormat, object[] data, String[] dataSourceNames)
    {
        BuildReport(inputStream, outputStream, saveFormat, data, dataSourceNames, null);
    }

    /// <summary>
    /// Saves data to the stream using report options supplied by the user.
    /// </summary>
    /// <param name="inputStream">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputStream">Output stream.</param>
    /// <param name="saveFormat">Save format of the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    /// <param name="dataSourceNames">Data source names.</param>
    /// <param name="reportBuilderOptions"><see cref="ReportBuilderOptions"/> supplied by user.</param>
    public static void BuildReport(Stream inputStream, Stream outputStream, SaveFormat saveFormat, object[] data, String[] dataSourceNames,
        ReportBuilderOptions reportBuilderOptions)
    {
        // No file name exists for stream output, so the options come from the format only.
        BuildReport(inputStream, outputStream,
            SaveOptionsFactory.CreateSaveOptions(saveFormat, null),
            data,
            dataSourceNames,
            reportBuilderOptions);
    }

    /// <summary>
    /// Saves data to the stream using report options supplied by the user.
    /// </summary>
    /// <param name="inputStream">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputStream">Output stream.</param>
    /// <param name="saveOptions">An <see cref="SaveOptions"/> object that specifies the options for saving the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    /// <param name="dataSourceNames">Data source names.</param>
    public static void BuildReport(Stream inputStream, Stream outputStream, SaveOptions saveOptions, object[] data, String[] dataSourceNames)
    {
        BuildReport(inputStream, outputStream, saveOptions, data, dataSourceNames, null);
    }

    /// <summary>
    /// Saves data to the stream using report options supplied by the user.
    /// </summary>
    /// <param name="inputStream">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="outputStream">Output stream.</param>
    /// <param name="saveOptions">An <see cref="SaveOptions"/> object that specifies the options for saving the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    /// <param name="dataSourceNames">Data source names.</param>
    /// <param name="reportBuilderOptions"><see cref="ReportBuilderOptions"/> supplied by user.</param>
    public static void BuildReport(Stream inputStream, Stream outputStream, SaveOptions saveOptions, object[] data, String[] dataSourceNames,
        ReportBuilderOptions reportBuilderOptions)
    {
        var builderContext = new ReportBuilderContext();

        if (reportBuilderOptions != null)
            builderContext.SetReportBuilderOptions(reportBuilderOptions);

        // Same pairing rule as the file overload: each data[i] is registered under
        // dataSourceNames[i], the arrays must match in length, and a data object can appear only
        // once.
        for (int i = 0; i < data.Length; i++)
        {
            builderContext.DataSources.Add(data[i], dataSourceNames[i]);
        }

        // The stream overload reads the template from inputStream and writes to outputStream. This
        // method never closes either stream.
        Create(builderContext)
            .From(inputStream)
            .To(outputStream, saveOptions)
            .Execute();
    }

    /// <summary>
    /// Saves data to the stream using report options supplied by the user.
    /// </summary>
    /// <param name="inputFileName">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="saveOptions">An <see cref="ImageSaveOptions"/> object that specifies the options for saving the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    /// <param name="dataSourceNames">Data source names.</param>
    public static Stream[] BuildReportToImages(string inputFileName, ImageSaveOptions saveOptions, object[] data,
        String[] dataSourceNames)
    {
        return BuildReportToImages(inputFileName, saveOptions, data, dataSourceNames, null);
    }

    /// <summary>
    /// Saves data to the stream using report options supplied by the user.
    /// </summary>
    /// <param name="inputFileName">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="saveOptions">An <see cref="ImageSaveOptions"/> object that specifies the options for saving the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    /// <param name="dataSourceNames">Data source names.</param>
    /// <param name="reportBuilderOptions"><see cref="ReportBuilderOptions"/> supplied by user.</param>
    public static Stream[] BuildReportToImages(string inputFileName, ImageSaveOptions saveOptions, object[] data,
        String[] dataSourceNames, ReportBuilderOptions reportBuilderOptions)
    {
        var builderContext = new ReportBuilderContext();

        if (reportBuilderOptions != null)
            builderContext.SetReportBuilderOptions(reportBuilderOptions);

        // Same pairing rule: data[i] is registered under dataSourceNames[i], and a data object
        // cannot appear twice.
        for (int i = 0; i < data.Length; i++)
        {
            builderContext.DataSources.Add(data[i], dataSourceNames[i]);
        }

        // Execute fills this list with output streams, which are returned after it finishes.
        var outputStreams = new List<Stream>();

        Create(builderContext)
            .From(inputFileName)
            .To(outputStreams, saveOptions)
            .Execute();

        // The returned array holds whatever streams Execute produced.
        return outputStreams.ToArray();
    }

    /// <summary>
    /// Saves data to the stream using report options supplied by the user.
    /// </summary>
    /// <param name="inputStream">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="saveOptions">An <see cref="ImageSaveOptions"/> object that specifies the options for saving the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    /// <param name="dataSourceNames">Data source names.</param>
    public static Stream[] BuildReportToImages(Stream inputStream, ImageSaveOptions saveOptions, object[] data,
        String[] dataSourceNames)
    {
        return BuildReportToImages(inputStream, saveOptions, data, dataSourceNames, null);
    }

    /// <summary>
    /// Saves data to the stream using report options supplied by the user.
    /// </summary>
    /// <param name="inputStream">A template document that has embedded data fields and MailMerge regions.</param>
    /// <param name="saveOptions">An <see cref="ImageSaveOptions"/> object that specifies the options for saving the resulting document.</param>
    /// <param name="data"><see cref="System.Data.DataTable"/>, <see cref="System.Data.DataRow"/>, <see cref="System.Data.DataView"/>, or <see cref="System.Data.DataSet"/>
    /// that contains data to be put into mail merge fields.</param>
    /// <param name="dataSourceNames">Data source names.</param>
    /// <param name="reportBuilderOptions"><see cref="ReportBuilderOptions"/> supplied by user.</param>
    public static Stream[] BuildReportToImages(Stream inputStream, ImageSaveOptions saveOptions, object[] data,
        String[] dataSourceNames, ReportBuilderOptions reportBuilderOptions)
    {
        var builderContext = new ReportBuilderContext();

        if (reportBuilderOptions != null)
            builderContext.SetReportBuilderOptions(reportBuilderOptions);

        // Same pairing rule: data[i] is registered under dataSourceNames[i], and a data object
        // cannot appear twice.
        for (int i = 0; i < data.Length; i++)
        {
            builderContext.DataSources.Add(data[i], dataSourceNames[i]);
        }

        // Execute fills this list with output streams, which are then handed back to the caller.
        var outputStreams = new List<Stream>();

        Create(builderContext)
            .From(inputStream)
            .To(outputStreams, saveOptions)
            .Execute();

        return outputStreams.ToArray();
    }
}
