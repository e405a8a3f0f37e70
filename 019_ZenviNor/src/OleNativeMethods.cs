/*
 * Declares P/Invoke entry points into ole32 and kernel32 for loading an OLE object from memory. An
 * HGLOBAL is wrapped as ILockBytes, checked and opened as structured storage, and the storage is
 * passed to OleLoad. OLE start-up and shutdown sit behind parameterless wrappers, and GlobalLock
 * and GlobalUnlock give access to the memory block.
 */
using System;
using System.Runtime.InteropServices;

internal static class OleNativeMethods {
        /// <summary>
        /// With fDeleteOnRelease true, the HGLOBAL is freed when the final reference to the
        /// returned lock bytes is released.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ole32.dll", EntryPoint = "CreateILockBytesOnHGlobal")]
        public static extern int CreateILockBytesOnHGlobal(nint hMemory, [System.Runtime.InteropServices.MarshalAs(UnmanagedType.Bool)] bool fDeleteOnRelease, out ffc ppILockBytes);

        /// <summary>
        /// Returns S_OK (0) when the bytes hold a compound file and S_FALSE (1) when they do not.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ole32.dll", EntryPoint = "StgIsStorageILockBytes")]
        public static extern int StgIsStorageILockBytes([System.Runtime.InteropServices.MarshalAs(UnmanagedType.Interface)] ffc pLkbyt);

        [System.Runtime.InteropServices.DllImport("ole32.dll", EntryPoint = "StgOpenStorageOnILockBytes")]
        public static extern int StgOpenStorageOnILockBytes([System.Runtime.InteropServices.MarshalAs(UnmanagedType.Interface)] ffc pLkbyt, [System.Runtime.InteropServices.MarshalAs(UnmanagedType.Interface)] aol pstgPriority, uint grfMode, nint snbExclude, int reserved, [System.Runtime.InteropServices.MarshalAs(UnmanagedType.Interface)] out aol ppstgOpen);

        /// <summary>
        /// Requires OLE to be initialized on the calling thread, so InitializeOle must run first.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("ole32.dll", EntryPoint = "OleLoad")]
        public static extern int OleLoad([System.Runtime.InteropServices.MarshalAs(UnmanagedType.Interface)] aol pIStorage, [System.Runtime.InteropServices.In] ref Guid iidInterface, [System.Runtime.InteropServices.MarshalAs(UnmanagedType.Interface)] IComClientSite pClientSite, [System.Runtime.InteropServices.MarshalAs(UnmanagedType.IUnknown)] out object ppvObj);

        #region Implementation

        [System.Runtime.InteropServices.DllImport("ole32.dll", EntryPoint = "OleInitialize")]
        private static extern int OleInitialize(nint pvReserved);

        /// <summary>
        /// Each successful call must be matched by UninitializeOle on the same thread; the HRESULT
        /// is not returned to the caller.
        /// </summary>
        public static void InitializeOle()
        {
            OleInitialize(IntPtr.Zero);
        }

        [System.Runtime.InteropServices.DllImport("ole32.dll", EntryPoint = "OleUninitialize")]
        private static extern void OleUninitialize();

        public static void UninitializeOle()
        {
            OleUninitialize();
        }

        #endregion Implementation

        /// <summary>
        /// Returns a pointer to the first byte of the block, or zero on failure, and increments the
        /// lock count; SetLastError lets Marshal.GetLastWin32Error read the failure code.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "GlobalLock", SetLastError = true)]
        public static extern nint GlobalLock(nint hGlobal);

        /// <summary>
        /// Returns false both on failure and when the lock count reaches zero, so the last error
        /// code is the only way to tell the two apart.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "GlobalUnlock", SetLastError = true)]
        public static extern bool GlobalUnlock(nint hGlobal);
    }
