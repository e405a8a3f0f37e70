/*
 * Opens ZenbeMex documents from a path or from a stream, with an optional password. Each load runs
 * InstanceLocator.Verify with a flag that is set for trial or expired licenses. Known load
 * failures are logged and rethrown as the suite's own exceptions, while any other exception is
 * logged and rethrown unchanged. ContainsValue is a plain linear search of an int array.
 */
using System;
using System.IO;

using ZenbeMex;
using ZenbeMex.Loading;

using GalnoRas.Comparison.Common.Exceptions;

/// <summary>
/// Loads ZenbeMex documents and maps load failures to the suite's exceptions.
/// </summary>
internal static class DocumentLoader12
{
    internal static bool ContainsValue(int[] a, int b)
    {
        foreach (int num in a)
        {
            if (num == b)
            {
                return true;
            }
        }

        return false;
    }

    internal static Document OpenDocument(string path, string password)
    {
        try
        {
            LoadOptions loadOptions = new LoadOptions();
            // A null password leaves the default in LoadOptions, and any non-null value, even an
            // empty one, is passed through.
            if (password != null)
            {
                loadOptions.Password = password;
            }

            bool flag = GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired;
            InstanceLocator.Verify(loadOptions, flag);
            return new Document(path, loadOptions);
        }
        catch (UnsupportedFileFormatException ex)
        {
            LoggerHub.LogError(ex.Message, ex);
            // The original exception is logged but not attached to the replacement exception.
            throw new DocumentFormatException();
        }
        catch (IncorrectPasswordException ex2)
        {
            LoggerHub.LogError(ex2.Message, ex2);
            throw new PasswordException();
        }
        catch (Exception ex3)
        {
            LoggerHub.LogError(ex3.Message, ex3);
            throw;
        }
    }

    internal static Document OpenDocument(GalnoRas.Comparison.Document a)
    {
        try
        {
            // The stream is rewound first, so a stream that was already read from is still loaded
            // from its start.
            a.Stream.Position = 0L;
            LoadOptions loadOptions = new LoadOptions();
            if (a.Password != null)
            {
                loadOptions.Password = a.Password;
            }

            bool flag = GalnoRas.Comparison.License.IsTrialLicense || GalnoRas.Comparison.License.IsLicenseExpired;
            InstanceLocator.Verify(loadOptions, flag);
            return new Document(a.Stream, loadOptions);
        }
        catch (UnsupportedFileFormatException ex)
        {
            LoggerHub.LogError(ex.Message, ex);
            throw new DocumentFormatException();
        }
        catch (IncorrectPasswordException ex2)
        {
            LoggerHub.LogError(ex2.Message, ex2);
            // When no password was given, the failure means the file needs one, so it becomes
            // PasswordProtectedFileException. When a password was given, it was wrong, so it
            // becomes PasswordException.
            if (a.Password == null)
            {
                throw new PasswordProtectedFileException();
            }

            throw new PasswordException();
        }
        catch (Exception ex3)
        {
            LoggerHub.LogError(ex3.Message, ex3);
            throw;
        }
    }
}
