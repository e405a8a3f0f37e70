/*
 * Loads a workbook from either a document's stream or a file path, with an optional password, and
 * maps load failures to this program's exceptions. Both overloads log every failure. A
 * CellsException whose message is exactly "Invalid password." becomes CellsPasswordException, and
 * any other CellsException becomes CellsFormatException. Other unexpected errors become an
 * ArgumentException carrying the localized INCORRECT.PASSWORD text.
 */
using System;
using System.IO;

internal static class CellsConverter
{
    internal static Aspose.Cells.Workbook OpenWorkbook(GalnoRas.Comparison.Document document)
    {
        Aspose.Cells.Workbook xls_xlsx;
        try
        {
            // Rewinds the stream so loading starts at the beginning. A null Stream raises
            // NullReferenceException here, which is logged and rethrown unchanged.
            document.Stream.Position = 0;
            if (document.Password == null)
            {
                Aspose.Cells.LoadOptions loadOptions = new Aspose.Cells.LoadOptions();
                // Passes whether the license is trial or expired to
                // NativeHandleLocator.CompareHandle together with the load options, before the
                // workbook is opened.
                NativeHandleLocator.CompareHandle(loadOptions, GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired);
                xls_xlsx = new Aspose.Cells.Workbook(document.Stream, loadOptions);
            }

            else
            {
                Aspose.Cells.LoadOptions passwordOptions = new Aspose.Cells.LoadOptions()
                {
                    Password = document.Password
                };
                NativeHandleLocator.CompareHandle(passwordOptions, GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired);
                xls_xlsx = new Aspose.Cells.Workbook(document.Stream, passwordOptions);
            }
        }
        catch (NullReferenceException exception)
        {
            LoggerHub.LogError(exception.Message, exception);
            throw;
        }
        catch (Aspose.Cells.CellsException exception)
        {
            LoggerHub.LogError(exception.Message, exception);
            // The string comparison is exact, so any other wording, including a difference in
            // case, falls through to CellsFormatException.
            if (exception.Message == "Invalid password.")
            {
                throw new CellsPasswordException();
            }

            else
            {
                throw new CellsFormatException();
            }
        }
        catch (Exception exception)
        {
            LoggerHub.LogError(exception.Message, exception);
            // Falls back to en-US when the thread's current culture is not in the supported list,
            // before looking up the message text.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            if (!GalnoRas.Comparison.Localization.SupportedLocales.IsLocaleSupported(culture))
            {
                LoggerHub.LogWarning("current culture is not supported, set default culture");
                culture = new System.Globalization.CultureInfo("en-US");
            }

            Localizer localizer = new Localizer();
            throw new ArgumentException(localizer.__ne06704c2bec16abf367d6eb6
                ("INCORRECT.PASSWORD", culture));
        }

        return xls_xlsx;
    }

    internal static Aspose.Cells.Workbook OpenWorkbook(string sourcePath, string password)
    {
        Aspose.Cells.Workbook xls_xlsx;
        try
        {
            if (password == null)
            {
                // Unlike the stream overload, the no-password path here opens the file with no
                // load options, so CompareHandle is not called.
                xls_xlsx = new Aspose.Cells.Workbook(sourcePath);
            }

            else
            {
                Aspose.Cells.LoadOptions xlsLoadOptions = new Aspose.Cells.LoadOptions();
                xlsLoadOptions.Password = password;
                NativeHandleLocator.CompareHandle(xlsLoadOptions, GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired);
                xls_xlsx = new Aspose.Cells.Workbook(sourcePath, xlsLoadOptions);
            }
        }
        catch (ArgumentNullException exception)
        {
            LoggerHub.LogError(exception.Message, exception);
            throw;
        }
        catch (FileNotFoundException exception)
        {
            LoggerHub.LogError(exception.Message, exception);
            throw;
        }
        catch (ArgumentException exception)
        {
            LoggerHub.LogError(exception.Message, exception);
            throw;
        }
        catch (Aspose.Cells.CellsException exception)
        {
            LoggerHub.LogError(exception.Message, exception);
            if (exception.Message == "Invalid password.")
            {
                throw new CellsPasswordException();
            }

            else
            {
                throw new CellsFormatException();
            }
        }
        catch (Exception exception)
        {
            LoggerHub.LogError(exception.Message, exception);
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            if (!GalnoRas.Comparison.Localization.SupportedLocales.IsLocaleSupported(culture))
            {
                LoggerHub.LogWarning("current culture is not supported, set default culture");
                culture = new System.Globalization.CultureInfo("en-US");
            }

            Localizer localizer = new Localizer();

            throw new ArgumentException(localizer.__ne06704c2bec16abf367d6eb6
                ("INCORRECT.PASSWORD", culture));
        }

        return xls_xlsx;
    }
}
