/*
 * Runs a query over a record binder, a document element and a saver. It returns either a warning
 * source or a list of ListItemRecord. The third variant takes an extra object parameter in place
 * of the flag.
 */
using System.Collections.Generic;

internal interface IQueryRunner
{
    IWarningSource Execute(IRecordBinder binder, IDocumentElement element, IDocumentSaver saver, bool flag);

    List<ListItemRecord> ExecuteList(IRecordBinder binder, IDocumentElement element, IDocumentSaver saver, bool flag);

    IWarningSource ExecuteWithParameter(IRecordBinder binder, IDocumentElement element, IDocumentSaver saver, object parameter);
}
