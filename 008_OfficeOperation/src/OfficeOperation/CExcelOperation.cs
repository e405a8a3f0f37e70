/*
 * Rebuilds an Excel workbook by copying each source worksheet through the clipboard into a new
 * workbook held by a second Excel instance, then copying column widths and row heights and saving
 * it with the xlWorkbookNormal format. The constructor runs Start on its own STA thread and waits
 * for it, because the Windows Forms clipboard needs an STA thread. Start stores what SaveAsExcel
 * returns in intResult, and GetResultValue hands that back. The result is the new workbook's sheet
 * count or a negative EnumReturnCode value. SaveImg is a separate static helper that writes one
 * sheet's used range to a JPEG file through the clipboard.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Reflection;
using System.Threading;

namespace OfficeOperation
{
    public class CExcelOperation
    {
        readonly String m_strSourcePath;
        readonly String m_strDesPath;
        /// <summary>
        /// Starts as ERROR_ABNORMAL, so the getter reports -1 if the worker thread never assigns a
        /// result.
        /// </summary>
        int intResult = (int)Common.Define.EnumReturnCode.ERROR_ABNORMAL;

        public CExcelOperation(String strSourceFilePath, String strDesFilePath)
        {
            try
            {
                m_strSourcePath = strSourceFilePath;
                m_strDesPath = strDesFilePath;
                // Join blocks until SaveAsExcel has finished, so GetResultValue called right after
                // construction already sees the final value.
                Thread t = new Thread(new ThreadStart(Start));
                t.SetApartmentState(ApartmentState.STA);
                t.Start();
                t.Join();
            }
            catch
            {
                CLog.writelog("Log.txt", "Thread start failed");
                intResult = (int)Common.Define.EnumReturnCode.ERROR_ABNORMAL;
            }
        }

        public int GetResultValue()
        {
            return intResult;
        }

        public void Start()
        {
            try
            {
                // SaveAsExcel catches its own errors; this catch only covers exceptions that
                // escape it.
                intResult = SaveAsExcel();
            }
            catch
            {
                CLog.writelog("Log.txt", "SaveAsExcel failed");
                intResult = (int)Common.Define.EnumReturnCode.ERROR_ABNORMAL;
            }
        }

        public int SaveAsExcel()
        {
            // This local shadows the field; Start copies the returned value into the field.
            int intResult = (int)Common.Define.EnumReturnCode.ERROR_ABNORMAL;
            ApplicationClass _oldapplication = null;
            Workbook _oldworkbook = null;

            ApplicationClass _newapplication = null;
            Workbook _newworkbook = null;
            try
            {
                object objOpt = Missing.Value;
                _oldapplication = new ApplicationClass();
                // Alerts and overwrite prompts are turned off so the unattended process is never
                // stopped by a dialog, including when SaveAs replaces an existing file.
                _oldapplication.DisplayAlerts = false;
                _oldapplication.AlertBeforeOverwriting = false;
                // The third argument opens the source read-only, so the source file is never
                // written.
                _oldworkbook = _oldapplication.Workbooks.Open(m_strSourcePath,
                        objOpt, true, objOpt, objOpt, objOpt,
                        objOpt, objOpt, objOpt, true, objOpt, objOpt, objOpt, objOpt, objOpt);

                _newapplication = new ApplicationClass();
                _newapplication.DisplayAlerts = false;
                _newapplication.AlertBeforeOverwriting = false;
                _newworkbook = _newapplication.Workbooks.Add(objOpt);

                Worksheet _newworksheet = null;
                // Excel sheet collections are 1-based, so i runs from 1 to Count inclusive.
                for (int i = 1; i <= _oldworkbook.Worksheets.Count; ++i)
                {
                    try
                    {
                        //copy content
                        Worksheet oldsheet = _oldworkbook.Worksheets[i] as Worksheet;
                        // Sheet order is kept: the first source sheet reuses the new workbook's
                        // active sheet, and each later one is added after the previous new sheet.
                        // For sources A, B and C, A renames the active sheet, B goes after A and C
                        // after B.
                        if (i == 1)
                        {
                            _newworksheet = _newworkbook.ActiveSheet as Worksheet;
                        }
                        else
                        {
                            _newworksheet = _newworkbook.Worksheets.Add(objOpt, _newworksheet, objOpt, objOpt) as Worksheet;
                        }
                        // If the rename throws, the sheet goes to the per-sheet catch below, which
                        // logs it and continues with the next sheet.
                        _newworksheet.Name = oldsheet.Name;
                        try
                        {
                           // The clipboard is cleared first so that nothing left over from a
                           // previous sheet is pasted.
                           Clipboard.Clear();
                           oldsheet.UsedRange.Copy(objOpt);
                           // Pasting at the cell where the source's UsedRange starts keeps the
                           // data at the same positions as in the source sheet.
                           (_newworksheet.Cells[oldsheet.UsedRange.Row, oldsheet.UsedRange.Column] as Range).PasteSpecial(XlPasteType.xlPasteAll,
                           XlPasteSpecialOperation.xlPasteSpecialOperationNone,
                           Type.Missing, Type.Missing);
                        }
                        catch
                        {
                            // The clear, copy and paste are retried once. A second failure drops
                            // to the per-sheet catch, which logs the sheet number.
                            Clipboard.Clear();
                            oldsheet.UsedRange.Copy(objOpt);
                            (_newworksheet.Cells[oldsheet.UsedRange.Row, oldsheet.UsedRange.Column] as Range).PasteSpecial(XlPasteType.xlPasteAll,
                            XlPasteSpecialOperation.xlPasteSpecialOperationNone,
                            Type.Missing, Type.Missing);
                        }
                        //set cells size
                        int nNewMaxRow = _newworksheet.UsedRange.Rows.Count;
                        // Both sheets' used-range sizes bound the loops below, so only indexes
                        // within both ranges are sized. For example, a new range of 4 columns and
                        // an old one of 5 copies widths for columns 1 to 4 only.
                        int nNewMaxCol = _newworksheet.UsedRange.Columns.Count;

                        int nOldMaxCol = oldsheet.UsedRange.Columns.Count;
                        int nOldMaxRow = oldsheet.UsedRange.Rows.Count;
                        for (int colnum = 1; colnum <= nNewMaxCol && colnum <= nOldMaxCol; colnum++)
                        {
                            Range newcol = _newworksheet.Cells[objOpt, colnum] as Range;
                            Range oldcol = oldsheet.Cells[objOpt, colnum] as Range;
                            // The width is copied from each source column to the column with the
                            // same index in the new sheet.
                            newcol.ColumnWidth = oldcol.ColumnWidth;
                        }
                        for (int rownum = 1; rownum <= nNewMaxRow && rownum <= nOldMaxRow; rownum++)
                        {
                            // When a sheet has no used columns, Missing is passed instead of
                            // column 1.
                            Range newrow = _newworksheet.Cells[rownum, nNewMaxCol > 0 ? 1 : objOpt] as Range;
                            Range oldrow = oldsheet.Cells[rownum, nOldMaxCol > 0 ? 1 : objOpt] as Range;
                            newrow.RowHeight = oldrow.RowHeight;
                        }
                    }
                    catch
                    {
                        // Logs the 1-based index of the failed sheet and moves on to the next one,
                        // so one bad sheet does not stop the whole copy.
                        CLog.writelog("Log.txt", "Failed pages:" + i.ToString());
                    }
                }
                //save file
                if (_newworkbook != null && _oldworkbook.Worksheets.Count>0)
                {
                    CLog.writelog("Log.txt", "in path:" + m_strSourcePath + ",out path:" + m_strDesPath);
                    _newworkbook.SaveAs(m_strDesPath, XlFileFormat.xlWorkbookNormal,
                                  Type.Missing, Type.Missing, Type.Missing,
                                  Type.Missing, XlSaveAsAccessMode.xlNoChange,
                                  Type.Missing, Type.Missing, Type.Missing,
                                  Type.Missing, Type.Missing);
                    // The count includes every sheet now in the new workbook, including any it was
                    // created with beyond the one reused for the first source sheet. If the count
                    // is zero, the result stays -1.
                    if (_newworkbook.Worksheets.Count > 0)
                    {
                        intResult = _newworkbook.Worksheets.Count;
                    }
                }
                else
                {
                    intResult = (int)Common.Define.EnumReturnCode.ERROR_FILE_PAGENUM_0;
                }
            }
            catch (Exception ex)
            {
                // Any exception that is not caught per sheet is logged with its message and turns
                // the result into -1.
                CLog.writelog("Log.txt", string.Format("{0}", ex.Message));
                intResult = (int)Common.Define.EnumReturnCode.ERROR_ABNORMAL;
            }
            finally
            {
                // Runs on success and on failure. It clears the clipboard, closes both workbooks
                // and quits both Excel instances started above; each step is skipped if that
                // object was never created.
                Clipboard.Clear();
                if (_oldworkbook != null)
                {
                    _oldworkbook.Close(Type.Missing, Type.Missing, Type.Missing);
                }
                if (_oldapplication != null)
                {
                    _oldapplication.Quit();
                }
                if (_newworkbook != null)
                {
                    _newworkbook.Close(Type.Missing, Type.Missing, Type.Missing);
                }
                if (_newapplication != null)
                {
                    _newapplication.Quit();
                }
            }
            return intResult;
        }


        /// <summary>
        /// Copies the used range of worksheet nPageNum (1-based) to the clipboard, redraws that
        /// bitmap onto a new bitmap of the same size and saves it as
        /// "{strImgOutPath}{strFileName}_{nPageNum}.{strFilterName}". For example, "C:\out\",
        /// "book", "jpg" and 2 give "C:\out\book_2.jpg". The caller must be on an STA thread.
        /// Returns 0 on success and -1 on any failure.
        /// </summary>
        public static int SaveImg(Workbook wb, String strImgOutPath, String strFileName, String strFilterName, int nPageNum)
        {
            int intResult = 0;
            Bitmap m_bmpOut = null;
            Bitmap m_bmpResult = null;
            Graphics m_grf = null;

            try
            {
                object objOpt = Missing.Value;
                Worksheet sheetSource = wb.Worksheets[nPageNum] as Worksheet;

                sheetSource.UsedRange.Copy(objOpt);
                // If the clipboard holds no bitmap, this yields null, and the Width access below
                // throws into the catch, which returns -1.
                m_bmpOut = (Bitmap)Clipboard.GetDataObject().GetData(DataFormats.Bitmap);
                m_bmpResult = new Bitmap(m_bmpOut.Width, m_bmpOut.Height);
                m_grf = Graphics.FromImage(m_bmpResult);
                m_grf.DrawImage(m_bmpOut, 0, 0);

                String foutImgName = string.Format("{0}{1}_{2}.{3}", strImgOutPath, strFileName, nPageNum, strFilterName);

                // The file is always JPEG-encoded; strFilterName only sets the file extension.
                m_bmpResult.Save(foutImgName, ImageFormat.Jpeg);
            }
            catch
            {
                intResult = (int)Common.Define.EnumReturnCode.ERROR_ABNORMAL ;
            }
            finally
            {
                Clipboard.Clear();
                if (m_bmpResult != null) { m_bmpResult.Dispose(); }
                if (m_bmpOut != null) { m_bmpOut.Dispose(); }
                // All three objects are disposed whether the save worked or not.
                if (m_grf != null) { m_grf.Dispose(); }
            }

            return intResult ;
        }
    }
}
