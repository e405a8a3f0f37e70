/*
 * Declares the ncrypt.dll calls needed to open a key storage provider, import a key blob into it,
 * encrypt with that key, and free the objects. The provider and key handles are SafeHandle
 * subclasses whose ReleaseHandle calls NCryptFreeObject, so the runtime frees them. The signatures
 * imply the order: open a provider, import the key through its handle, then encrypt. ThrowOnError
 * turns any non-zero status into an exception.
 */
using System;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32.SafeHandles;

internal static class NativeMethods
{
    [DllImport("ncrypt.dll")]
    public static extern UInt32 NCryptFreeObject( IntPtr hObject );

    [DllImport("ncrypt.dll")]
    public static extern UInt32 NCryptEncrypt( SafeNCryptKeyHandle hKey,
     [MarshalAs( UnmanagedType.LPArray )] Byte[] pbInput, Int32 cbInput, IntPtr pPaddingInfo,
     [MarshalAs( UnmanagedType.LPArray )] Byte[] pbOutput, Int32 cbOutput, out Int32 pcbResult, Int32 dwFlags );


    [DllImport( "ncrypt.dll", CharSet = CharSet.Unicode ) ]
    public static extern UInt32 NCryptOpenStorageProvider( out SafeNCryptProviderHandle phProvider, string pszProviderName, UInt32 dwFlags );


    [DllImport( "ncrypt.dll", CharSet = CharSet.Unicode ) ]
    public static extern UInt32 NCryptImportKey( SafeNCryptProviderHandle hProvider, IntPtr hImportKey,
     string pszBlobType, IntPtr pParameterList, out SafeNCryptKeyHandle phKey,
     [MarshalAs( UnmanagedType.LPArray )] 
                                    Byte[] pbData, Int32 cbData, UInt32 dwFlags );

    /// <summary>
    /// Zero is the only status treated as success.
    /// </summary>
    public static void ThrowOnError( UInt32 status )
    {
        if (status != 0)
        {
            // The message is the status in decimal, so status 5 gives the message "5".
            throw new InvalidOperationException( status.ToString() );
        }
    }

    #region ##### SECURITY #####

    public struct SSPIAuthIdentity
    {
        public UInt32 Flags;
        public Int32 SspiWideAuthIdentityMaxUserSize,
                SspiWideAuthIdentityMaxUserEncodedSize,
                SspiWideAuthIdentityMaxDomainSize,
                SspiWideAuthIdentityMaxDomainEncodedSize,
                SspiWideAuthIdentityMaxPasswordSize;
    }


    [SecurityCritical()]
    public sealed class SafeNCryptProviderHandle :
    SafeHandleZeroOrMinusOneIsInvalid
{
    /// <summary>
    /// Passing true marks the handle as owned, so ReleaseHandle runs on dispose or finalization.
    /// The constructor is private because the marshaller creates the instance for the out
    /// parameter.
    /// </summary>
    private SafeNCryptProviderHandle()
        : base( true )
    {
    }

    public override bool IsInvalid
    {
        // Only a zero handle counts as invalid here, which overrides the base rule that also
        // rejects -1.
        get { return this.handle == IntPtr.Zero; }
    }

    // Release handle.
    protected override bool ReleaseHandle()
    {
        // NCryptFreeObject returns zero on success, and any other status reports a failed release
        // to the runtime.
        return (0 == NCryptFreeObject( this.handle ));
    }
}

    [SecurityCritical()]
    public sealed class SafeNCryptKeyHandle :
    SafeHandleZeroOrMinusOneIsInvalid
{
    private SafeNCryptKeyHandle()
        : base( true )
    {
    }

    public override bool IsInvalid
    {
        get { return this.handle == IntPtr.Zero; }
    }

    // Release handle.
    protected override bool ReleaseHandle()
    {
        return ( 0 == NCryptFreeObject( this.handle ) );
    }
}
    #endregion #### SECURITY ####
}
