/*
 * Holds process-wide static state for the document framework: events through which the host
 * application supplies behaviour, a factory for KHData objects, cached configuration switches, and
 * stored client-document credentials. Event subscriptions use a compare-and-swap loop so that
 * concurrent add and remove calls don't lose handlers. The raise helpers copy the delegate into a
 * local before invoking it. Switches and credentials are read from configuration through
 * SharedProc on first use, cached in static fields, and written back by the setters. Credentials
 * are kept encrypted in configuration, and loading the user name also fills the separate domain
 * and user caches. The public credential Get and Set methods act only when their first argument
 * equals the encryption of a fixed phrase followed by today's date.
 */
using System;
using GalvoNix;
using KHCommonControls;
using Microsoft.VisualBasic.CompilerServices;
using Process = System.Diagnostics.Process;
namespace GarlaZo
{
    public partial class NetworkSecurity
    {
        public static System.Threading.Thread FastCopyThread = null;
        /// <summary>
        /// Copied into each KHData that GetKHD creates, so it must be set before calling GetKHD for
        /// the new object to carry it. Changing it later does not alter objects that already exist.
        /// </summary>
        public static string CurrentHandlerCode;

        /// <summary>
        /// Backing delegate for SetBusy. It is null while no handler is subscribed, and the
        /// attribute hides it from the debugger's variable view.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static SetBusyEventHandler SetBusyEvent;

        /// <summary>
        /// Subscription is lock-free. The accessor reads the current delegate, builds a combined
        /// one, and publishes it only if the field still holds what it read; otherwise it retries
        /// with the newer value. Delegates are immutable, so a concurrent raise sees either the old
        /// list or the new one, never a partial one. The Synchronized attribute also serializes
        /// calls to each accessor on the type.
        /// </summary>
        public static event SetBusyEventHandler SetBusy
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions
                .Synchronized)]
            add
            {
                var b = SetBusyEvent;
                SetBusyEventHandler c;
                do
                {
                    c = b;
                    // If the current value is null, combining yields value alone. Either way a new
                    // delegate instance is built, and the field is not touched until the exchange
                    // below.
                    var d = c + value;
                    // CompareExchange returns what the field held before the attempt. If that
                    // differs from c, another thread changed the list in between, and the loop
                    // rebuilds from that value. Example: thread A reads H1, then thread B
                    // publishes H1+H2. A's exchange returns H1+H2, which is not H1, so A retries
                    // from H1+H2 and publishes H1+H2+H3 instead of dropping H2.
                    b = System.Threading.Interlocked.CompareExchange(ref SetBusyEvent, d, c);
                } while (b != c); 
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions
                .Synchronized)]
            remove
            {
                var b = SetBusyEvent;
                SetBusyEventHandler c;
                do
                {
                    c = b;
                    // Removing the last handler yields null. Removing a handler that isn't
                    // subscribed leaves the list unchanged. If the same handler was added twice,
                    // only its last occurrence is removed.
                    var d = c - value;
                    b = System.Threading.Interlocked.CompareExchange(ref SetBusyEvent, d, c);
                } while (b != c); 
            }
        } //SetBusy

        /// <summary>
        /// Raises SetBusy with no arguments and does nothing when there are no subscribers.
        /// </summary>
        public static void DoSetBusy()
        {
            // Reads the field once into a local. A concurrent unsubscribe between the null test
            // and the call therefore cannot turn the call into a null invocation.
            var ev = SetBusyEvent;
            if (!(ev == null)) ev();
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static GetDocumentTextEventHandler GetDocumentTextEvent;

        /// <summary>
        /// Passes straight through to Globals with no caching here, so every read and write goes to
        /// shared global state.
        /// </summary>
        public static bool IsAzureDatabase
        {
            get
            {
                return Globals.IsAzureDatabase;
            }
            set
            {
                Globals.IsAzureDatabase = value;
            }
        }

        /// <summary>
        /// Uses the same compare-and-swap subscription as SetBusy. GetDocumentTextExternally raises
        /// this event and passes the document text by reference for handlers to fill.
        /// </summary>
        public static event GetDocumentTextEventHandler GetDocumentText
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions
                .Synchronized)]
            add
            {
                var b = GetDocumentTextEvent;
                GetDocumentTextEventHandler c;
                do
                {
                    c = b;
                    var d = c + value;
                    b = System.Threading.Interlocked.CompareExchange(ref GetDocumentTextEvent, d, c);
                } while (b != c); 
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions
                .Synchronized)]
            remove
            {
                var b = GetDocumentTextEvent;
                GetDocumentTextEventHandler c;
                do
                {
                    c = b;
                    var d = c - value;
                    b = System.Threading.Interlocked.CompareExchange(ref GetDocumentTextEvent, d, c);
                } while (b != c); 
            }
        } //GetDocumentText
        /// <summary>
        /// Backing delegate for DocumentAlreadyCheckedOut; null while it has no subscribers.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static DocumentAlreadyCheckedOutEventHandler DocumentAlreadyCheckedOutEvent;

        /// <summary>
        /// Uses the same lock-free add and remove as SetBusy, with its own backing field.
        /// </summary>
        public static event DocumentAlreadyCheckedOutEventHandler DocumentAlreadyCheckedOut
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions
                .Synchronized)]
            add
            {
                var b = DocumentAlreadyCheckedOutEvent;
                DocumentAlreadyCheckedOutEventHandler c;
                do
                {
                    c = b;
                    var d = c + value;
                    b = System.Threading.Interlocked.CompareExchange(ref DocumentAlreadyCheckedOutEvent, d, c);
                } while (b != c); 
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions
                .Synchronized)]
            remove
            {
                var b = DocumentAlreadyCheckedOutEvent;
                DocumentAlreadyCheckedOutEventHandler c;
                do
                {
                    c = b;
                    var d = c - value;
                    b = System.Threading.Interlocked.CompareExchange(ref DocumentAlreadyCheckedOutEvent, d, c);
                } while (b != c); 
            }
        } //DocumentAlreadyCheckedOut
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static CannotCheckoutDocumentCreateFolderEventHandler CannotCheckoutDocumentCreateFolderEvent;

        /// <summary>
        /// Uses the same lock-free add and remove as SetBusy, with its own backing field.
        /// </summary>
        public static event CannotCheckoutDocumentCreateFolderEventHandler CannotCheckoutDocumentCreateFolder
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions
                .Synchronized)]
            add
            {
                var b = CannotCheckoutDocumentCreateFolderEvent;
                CannotCheckoutDocumentCreateFolderEventHandler c;
                do
                {
                    c = b;
                    var d = c + value;
                    b = System.Threading.Interlocked.CompareExchange(ref CannotCheckoutDocumentCreateFolderEvent, d, c);
                } while (b != c); 
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions
                .Synchronized)]
            remove
            {
                var b = CannotCheckoutDocumentCreateFolderEvent;
                CannotCheckoutDocumentCreateFolderEventHandler c;
                do
                {
                    c = b;
                    var d = c - value;
                    b = System.Threading.Interlocked.CompareExchange(ref CannotCheckoutDocumentCreateFolderEvent, d, c);
                } while (b != c); 
            }
        } //CannotCheckoutDocumentCreateFolder
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static CannotCheckoutDocumentLocalCopyFailEventHandler CannotCheckoutDocumentLocalCopyFailEvent;

        /// <summary>
        /// Uses the same lock-free add and remove as SetBusy, with its own backing field.
        /// </summary>
        public static event CannotCheckoutDocumentLocalCopyFailEventHandler CannotCheckoutDocumentLocalCopyFail
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions
                .Synchronized)]
            add
            {
                var b = CannotCheckoutDocumentLocalCopyFailEvent;
                CannotCheckoutDocumentLocalCopyFailEventHandler c;
                do
                {
                    c = b;
                    var d = c + value;
                    b = System.Threading.Interlocked.CompareExchange(ref CannotCheckoutDocumentLocalCopyFailEvent, d,
                        c);
                } while (b != c); 
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions
                .Synchronized)]
            remove
            {
                var b = CannotCheckoutDocumentLocalCopyFailEvent;
                CannotCheckoutDocumentLocalCopyFailEventHandler c;
                do
                {
                    c = b;
                    var d = c - value;
                    b = System.Threading.Interlocked.CompareExchange(ref CannotCheckoutDocumentLocalCopyFailEvent, d,
                        c);
                } while (b != c); 
            }
        } //CannotCheckoutDocumentLocalCopyFail
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static LogHandledErrorEventHandler LogHandledErrorEvent;

        /// <summary>
        /// Uses the same lock-free add and remove as SetBusy, with its own backing field.
        /// </summary>
        public static event LogHandledErrorEventHandler LogHandledError
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions
                .Synchronized)]
            add
            {
                var b = LogHandledErrorEvent;
                LogHandledErrorEventHandler c;
                do
                {
                    c = b;
                    var d = c + value;
                    b = System.Threading.Interlocked.CompareExchange(ref LogHandledErrorEvent, d, c);
                } while (b != c); 
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions
                .Synchronized)]
            remove
            {
                var b = LogHandledErrorEvent;
                LogHandledErrorEventHandler c;
                do
                {
                    c = b;
                    var d = c - value;
                    b = System.Threading.Interlocked.CompareExchange(ref LogHandledErrorEvent, d, c);
                } while (b != c); 
            }
        } //LogHandledError
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static LogDebugErrorEventHandler LogDebugErrorEvent;

        /// <summary>
        /// Uses the same lock-free add and remove as SetBusy. DoLogDebugError raises this event.
        /// </summary>
        public static event LogDebugErrorEventHandler LogDebugError
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions
                .Synchronized)]
            add
            {
                var b = LogDebugErrorEvent;
                LogDebugErrorEventHandler c;
                do
                {
                    c = b;
                    var d = c + value;
                    b = System.Threading.Interlocked.CompareExchange(ref LogDebugErrorEvent, d, c);
                } while (b != c); 
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions
                .Synchronized)]
            remove
            {
                var b = LogDebugErrorEvent;
                LogDebugErrorEventHandler c;
                do
                {
                    c = b;
                    var d = c - value;
                    b = System.Threading.Interlocked.CompareExchange(ref LogDebugErrorEvent, d, c);
                } while (b != c); 
            }
        } //LogDebugError
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static NavigateToOpenDocumentEventHandler NavigateToOpenDocumentEvent;

        /// <summary>
        /// Follows the same pattern, except that the accessors call Delegate.Combine and
        /// Delegate.Remove directly and cast the result. That is what the + and - operators on
        /// delegates do, so the behaviour matches the other events.
        /// </summary>
        public static event NavigateToOpenDocumentEventHandler NavigateToOpenDocument
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions
                .Synchronized)]
            add
            {
                var b = NavigateToOpenDocumentEvent;
                NavigateToOpenDocumentEventHandler c;
                do
                {
                    c = b;
                    var d = (NavigateToOpenDocumentEventHandler)System.Delegate.Combine(c, value);
                    b = System.Threading.Interlocked.CompareExchange(ref NavigateToOpenDocumentEvent, d, c);
                } while (b != c); 
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions
                .Synchronized)]
            remove
            {
                var b = NavigateToOpenDocumentEvent;
                NavigateToOpenDocumentEventHandler c;
                do
                {
                    c = b;
                    var d = (NavigateToOpenDocumentEventHandler)System.Delegate.Remove(c, value);
                    b = System.Threading.Interlocked.CompareExchange(ref NavigateToOpenDocumentEvent, d, c);
                } while (b != c); 
            }
        } //NavigateToOpenDocument
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static StartStopwatchEventHandler StartStopwatchEvent;

        /// <summary>
        /// Uses the same lock-free add and remove as SetBusy, with its own backing field.
        /// </summary>
        public static event StartStopwatchEventHandler StartStopwatch
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions
                .Synchronized)]
            add
            {
                var b = StartStopwatchEvent;
                StartStopwatchEventHandler c;
                do
                {
                    c = b;
                    var d = c + value;
                    b = System.Threading.Interlocked.CompareExchange(ref StartStopwatchEvent, d, c);
                } while (b != c); 
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions
                .Synchronized)]
            remove
            {
                var b = StartStopwatchEvent;
                StartStopwatchEventHandler c;
                do
                {
                    c = b;
                    var d = c - value;
                    b = System.Threading.Interlocked.CompareExchange(ref StartStopwatchEvent, d, c);
                } while (b != c); 
            }
        } //StartStopwatch
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static GetStopwatchMillisecondsEventHandler GetStopwatchMillisecondsEvent;

        /// <summary>
        /// Like NavigateToOpenDocument, it calls Delegate.Combine and Delegate.Remove explicitly
        /// and behaves the same as the operator form.
        /// </summary>
        public static event GetStopwatchMillisecondsEventHandler GetStopwatchMilliseconds
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions
                .Synchronized)]
            add
            {
                var b = GetStopwatchMillisecondsEvent;
                GetStopwatchMillisecondsEventHandler c;
                do
                {
                    c = b;
                    var d = (GetStopwatchMillisecondsEventHandler)System.Delegate.Combine(c, value);
                    b = System.Threading.Interlocked.CompareExchange(ref GetStopwatchMillisecondsEvent, d, c);
                } while (b != c); 
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions
                .Synchronized)]
            remove
            {
                var b = GetStopwatchMillisecondsEvent;
                GetStopwatchMillisecondsEventHandler c;
                do
                {
                    c = b;
                    var d = (GetStopwatchMillisecondsEventHandler)System.Delegate.Remove(c, value);
                    b = System.Threading.Interlocked.CompareExchange(ref GetStopwatchMillisecondsEvent, d, c);
                } while (b != c); 
            }
        } //GetStopwatchMilliseconds

        /// <summary>
        /// Asks the host for a file's text. With no subscriber, sDocumentText keeps whatever the
        /// caller passed in, so callers should preset it to a usable default. With several
        /// handlers, the ref argument is passed along the invocation list. Each handler then sees
        /// the value left by the one before it, and the caller receives the last handler's value.
        /// </summary>
        internal static void GetDocumentTextExternally(string sFile, ref string sDocumentText)
        {
            var ev = GetDocumentTextEvent;
            if (!(ev == null)) ev(sFile, ref sDocumentText);
        }

        /// <summary>
        /// Forwards an exception, the procedure name and the current action to LogDebugError
        /// subscribers. With no subscribers the report is silently dropped.
        /// </summary>
        internal static void DoLogDebugError(Exception ex, string sProcedure, string sCurrentAction)
        {
            var ev = LogDebugErrorEvent;
            if (!(ev == null)) ev(ex, sProcedure, sCurrentAction);
        }

        /// <summary>
        /// Builds a KHData carrying CurrentHandlerCode and an application name unique to this
        /// domain, machine and session. Any exception during setup is swallowed: the partly built
        /// object is disposed and null is returned. Callers must therefore check for null, and they
        /// get no detail about the failure. On success the caller owns the returned object and is
        /// responsible for disposing it.
        /// </summary>
        internal static KHData GetKHD()
        {
            KHData oKHD = null;
            try
            {
                oKHD = new KHData();
                oKHD.CurrentHandlerCode = CurrentHandlerCode;
                oKHD.ApplicationName(GetMyAppName());
            }
            catch (Exception)
            {
                // The cleanup is guarded as well, so a failing Dispose cannot escape. The
                // reference is cleared whether or not Dispose succeeds, so a half-built object is
                // never returned.
                try
                {
                    if (oKHD != null)
                    {
                        try
                        {
                            oKHD.Dispose();
                        }
                        catch (Exception)
                        {
                            ;
                        }

                        oKHD = null;
                    }
                }
                catch (Exception)
                {
                    ;
                }
            }

            return oKHD;
        }

        /// <summary>
        /// Example: domain DOM, machine PC1 and operating-system session 2 give
        /// "KHDesktop_DOM-PC1_2". Two sessions on the same machine therefore get different names.
        /// </summary>
        private static string GetMyAppName()
        {
            // SessionId identifies the operating-system session, not this launch. Two instances
            // running in the same session produce the same name.
            var theProcess = Process.GetCurrentProcess();
            return "KHDesktop_" + CKName() + "_" + theProcess.SessionId;
        }

        private static string CKName()
        {
            // Joins the domain name, not the user name, to the machine name with a hyphen.
            return Environment.UserDomainName + "-" + Environment.MachineName;
        }

        /// <summary>
        /// Read-only pass-through to Globals with no caching here.
        /// </summary>
        public static string SiteGuid
        {
            get
            {
                return Globals.SiteGuid;
            }
        }

        /// <summary>
        /// These switches use a tri-state cache: 0 means not yet read from configuration, 1 means
        /// true and 2 means false. The getters consult configuration only while the value is 0.
        /// </summary>
        private static int mnUseClientDocumentFolderSecurity = 0;

        private static int mnUseCheckoutFunctionality = 0;

        private static int mnAlwaysSaveNewVersion= 0;

        /// <summary>
        /// Defaults to true: only a stored value of exactly "False" turns it off. "false", "FALSE"
        /// or any other text reads as true.
        /// </summary>
        public static bool AlwaysSaveNewVersion
        {
            get
            {
                if (mnAlwaysSaveNewVersion == 0)
                {
                    var sTemp = SharedProc.GetConfigurationSetting("AlwaysSaveNewVersion");
                    // With textCompare false, Operators.CompareString does a binary (ordinal)
                    // comparison, which is why case matters here.
                    if (Operators.CompareString(sTemp, "False", false) == 0) mnAlwaysSaveNewVersion = 2;
                    else
                    {
                        mnAlwaysSaveNewVersion = 1;
                    }
                }

                if (mnAlwaysSaveNewVersion == 2) 
                    return false;
                return true;
            }
            set
            {
                // The setting is written first and the cache second. If writing throws, the cached
                // value stays as it was.
                if (value)
                {
                    SharedProc.SetConfigurationSetting("AlwaysSaveNewVersion", "True");
                    mnAlwaysSaveNewVersion = 1;
                }
                else
                {
                    SharedProc.SetConfigurationSetting("AlwaysSaveNewVersion", "False");
                    mnAlwaysSaveNewVersion = 2;
                }
            }
        } //AlwaysSaveNewVersion

        /// <summary>
        /// Defaults to false: only an exact, case-sensitive "True" turns it on. This is the
        /// opposite default from AlwaysSaveNewVersion.
        /// </summary>
        public static bool UseClientDocumentFolderSecurity
        {
            get
            {
                if (mnUseClientDocumentFolderSecurity == 0)
                {
                    var sTemp = SharedProc.GetConfigurationSetting("UseClientDocumentFolderSecurity");
                    if (Operators.CompareString(sTemp, "True", false) == 0) mnUseClientDocumentFolderSecurity = 1;
                    else
                    {
                        mnUseClientDocumentFolderSecurity = 2;
                    }
                }

                if (mnUseClientDocumentFolderSecurity == 1) return true;
                return false;
            }
            set
            {
                if (value)
                {
                    SharedProc.SetConfigurationSetting("UseClientDocumentFolderSecurity", "True");
                    mnUseClientDocumentFolderSecurity = 1;
                }
                else
                {
                    SharedProc.SetConfigurationSetting("UseClientDocumentFolderSecurity", "False");
                    mnUseClientDocumentFolderSecurity = 2;
                }
            }
        } //UseClientDocumentFolderSecurity

        /// <summary>
        /// Uses the same rule as UseClientDocumentFolderSecurity: it is on only when the stored
        /// text is exactly "True".
        /// </summary>
        public static bool UseCheckoutFunctionality
        {
            get
            {
                if (mnUseCheckoutFunctionality == 0)
                {
                    var sTemp = SharedProc.GetConfigurationSetting("UseCheckoutFunctionality");
                    if (Operators.CompareString(sTemp, "True", false) == 0) mnUseCheckoutFunctionality = 1;
                    else
                    {
                        mnUseCheckoutFunctionality = 2;
                    }
                }

                if (mnUseCheckoutFunctionality == 1) return true;
                return false;
            }
            set
            {
                if (value)
                {
                    SharedProc.SetConfigurationSetting("UseCheckoutFunctionality", "True");
                    mnUseCheckoutFunctionality = 1;
                }
                else
                {
                    SharedProc.SetConfigurationSetting("UseCheckoutFunctionality", "False");
                    mnUseCheckoutFunctionality = 2;
                }
            }
        } //UseCheckoutFunctionality

        /// <summary>
        /// Returns the stored user name, encrypted, only when sValue equals the encryption of a
        /// fixed phrase followed by today's local date as yyyyMMdd. Any other input gets an
        /// encrypted refusal string. The expected token changes at local midnight, so it must be
        /// built on the same day. The comparison can match only if Encryption.Encrypt gives the
        /// same output for the same input.
        /// </summary>
        public static string GetClientDocumentsSecurityUserName(string sValue)
        {
            if (Operators.CompareString(sValue,
                    Encryption.Encrypt("KHFramework42GetClientDocumentSecurityUserName" +
                                       DateTime.Today.ToString("yyyyMMdd")), false) != 0)
                return Encryption.Encrypt("NoClientDocumentSecurityUserNameForYou");
            // Reading the property may trigger the first configuration load, which also fills the
            // domain and user caches.
            return Encryption.Encrypt(ClientDocumentsSecurityUserName);
        } //GetClientDocumentsSecurityUserName

        /// <summary>
        /// Applies a new user name only when sValue1 matches the daily token built from the Set
        /// phrase. Otherwise the call does nothing and reports nothing. sValue2 is expected to be
        /// encrypted and is decrypted before storing; null or empty stores an empty name.
        /// </summary>
        public static void SetClientDocumentsSecurityUserName(string sValue1, string sValue2)
        {
            if (Operators.CompareString(sValue1,
                    Encryption.Encrypt("KHFramework42SetClientDocumentSecurityUserName" +
                                       DateTime.Today.ToString("yyyyMMdd")), false) == 0)
                if (string.IsNullOrEmpty(sValue2))
                    ClientDocumentsSecurityUserName = string.Empty;
                else
                {
                    ClientDocumentsSecurityUserName = Encryption.Decrypt(sValue2);
                }
        } //SetClientDocumentsSecurityUserName

        private static string msClientDocumentsSecurityUserName = null;

        /// <summary>
        /// Lazy-loaded from configuration, where the value is kept encrypted, while the cache holds
        /// plain text. A null backing field means not yet loaded. Both loading and setting refresh
        /// the domain and user caches, which keeps the three values in step.
        /// </summary>
        internal static string ClientDocumentsSecurityUserName
        {
            get
            {
                if (msClientDocumentsSecurityUserName == null)
                {
                    var sTemp = SharedProc.GetConfigurationSetting("ClientDocumentsSecurityUserName");
                    // The user and domain caches are filled here on the first load, and by the
                    // setter. They are reset to empty first, so a name without a domain leaves the
                    // domain as empty rather than null.
                    msClientDocumentsSecurityDomain = string.Empty;
                    msClientDocumentsSecurityUser = string.Empty;
                    // An empty setting skips decryption and leaves the domain and user empty.
                    if (string.IsNullOrEmpty(sTemp)) msClientDocumentsSecurityUserName = string.Empty;
                    else
                    {
                        msClientDocumentsSecurityUserName = Encryption.Decrypt(sTemp);
                        SplitSecurityUserName(msClientDocumentsSecurityUserName, out msClientDocumentsSecurityDomain, out msClientDocumentsSecurityUser);
                    }
                }

                return msClientDocumentsSecurityUserName;
            }
            set
            {
                // A null value clears the stored setting to an empty string and empties all three
                // caches. Any other value, including an empty string, is encrypted before it is
                // written.
                if (value == null)
                {
                    SharedProc.SetConfigurationSetting("ClientDocumentsSecurityUserName", string.Empty);
                    msClientDocumentsSecurityUserName = string.Empty;
                    msClientDocumentsSecurityDomain = string.Empty;
                    msClientDocumentsSecurityUser = string.Empty;
                }
                else
                {
                    SharedProc.SetConfigurationSetting("ClientDocumentsSecurityUserName", Encryption.Encrypt(value));
                    msClientDocumentsSecurityUserName = value;
                    SplitSecurityUserName(value, out msClientDocumentsSecurityDomain, out msClientDocumentsSecurityUser);
                }
            }
        } //ClientDocumentsSecurityUserName

        /// <summary>
        /// Splits a security account name at the first backslash. For example, "CORP\svc" gives
        /// domain "CORP" and user "svc", and "A\B\C" gives domain "A" and user "B\C". A plain "svc"
        /// gives user "svc" and an empty domain.
        /// </summary>
        private static void SplitSecurityUserName(string sUserName, out string sDomain, out string sUser)
        {
            // Requires a non-null name. The property getter and setter above call it only with a
            // non-null string.
            int nSlash = sUserName.IndexOf(@"\");
            sDomain = nSlash < 0 ? string.Empty : sUserName.Substring(0, nSlash);
            sUser = nSlash < 0 ? sUserName : sUserName.Substring(nSlash + 1);
        }

        /// <summary>
        /// Applies the same daily-token check as GetClientDocumentsSecurityUserName, but with the
        /// password phrase. A mismatch returns the same encrypted refusal string as the user-name
        /// getter, so the two refusals look identical.
        /// </summary>
        public static string GetClientDocumentsSecurityPassword(string sValue)
        {
            if (Operators.CompareString(sValue,
                    Encryption.Encrypt("KHFramework42GetClientDocumentSecurityPassword" +
                                       DateTime.Today.ToString("yyyyMMdd")), false) != 0)
                return Encryption.Encrypt("NoClientDocumentSecurityUserNameForYou");
            return Encryption.Encrypt(ClientDocumentsSecurityPassword);
        } //GetClientDocumentsSecurityPassword

        /// <summary>
        /// Mirrors SetClientDocumentsSecurityUserName: a wrong token makes the call a silent no-op,
        /// and sValue2 is decrypted before storing.
        /// </summary>
        public static void SetClientDocumentsSecurityPassword(string sValue1, string sValue2)
        {
            if (Operators.CompareString(sValue1,
                    Encryption.Encrypt("KHFramework42SetClientDocumentSecurityPassword" +
                                       DateTime.Today.ToString("yyyyMMdd")), false) == 0)
                if (string.IsNullOrEmpty(sValue2))
                    ClientDocumentsSecurityPassword = string.Empty;
                else
                {
                    ClientDocumentsSecurityPassword = Encryption.Decrypt(sValue2);
                }
        } //SetClientDocumentsSecurityPassword

        private static string msClientDocumentsSecurityPassword = null;

        /// <summary>
        /// Lazy-loaded and cached like the user name, but without splitting. Configuration holds
        /// only the encrypted form, while the cache holds plain text.
        /// </summary>
        internal static string ClientDocumentsSecurityPassword
        {
            get
            {
                if (msClientDocumentsSecurityPassword == null)
                {
                    var sTemp = SharedProc.GetConfigurationSetting("ClientDocumentsSecurityPassword");
                    if (string.IsNullOrEmpty(sTemp)) msClientDocumentsSecurityPassword = string.Empty;
                    else
                    {
                        msClientDocumentsSecurityPassword = Encryption.Decrypt(sTemp);
                    }
                }

                return msClientDocumentsSecurityPassword;
            }
            set
            {
                if (value == null)
                {
                    SharedProc.SetConfigurationSetting("ClientDocumentsSecurityPassword", string.Empty);
                    msClientDocumentsSecurityPassword = string.Empty;
                }
                else
                {
                    SharedProc.SetConfigurationSetting("ClientDocumentsSecurityPassword", Encryption.Encrypt(value));
                    msClientDocumentsSecurityPassword = value;
                }
            }
        } //ClientDocumentsSecurityPassword

        private static string msClientDocumentsSecurityUser = null;

        /// <summary>
        /// Has no loading of its own. On first access it reads ClientDocumentsSecurityUserName so
        /// that getter fills this cache, then returns the cache.
        /// </summary>
        internal static string ClientDocumentsSecurityUser
        {
            get
            {
                if (msClientDocumentsSecurityUser == null)
                {
                    // The local is discarded. The read matters only because it loads the user and
                    // domain caches.
                    var sTemp = ClientDocumentsSecurityUserName;
                }

                return msClientDocumentsSecurityUser;
            }
        } //ClientDocumentsSecurityUser

        private static string msClientDocumentsSecurityDomain = null;

        /// <summary>
        /// Loaded the same indirect way as ClientDocumentsSecurityUser. An account name without a
        /// backslash gives an empty domain, not null.
        /// </summary>
        internal static string ClientDocumentsSecurityDomain
        {
            get
            {
                if (msClientDocumentsSecurityDomain == null)
                {
                    var sTemp = ClientDocumentsSecurityUserName;
                }

                return msClientDocumentsSecurityDomain;
            }
        } //ClientDocumentsSecurityDomain

        private static string msSCWPFolder = null;
        /// <summary>
        /// Starts at 0, the value the switches above use to mean not yet read.
        /// </summary>
        private static int mnUsePrecedentsFolderSecurity = 0;

        /// <summary>
        /// Starts as null, like the client-document caches above, where null marks a value not yet
        /// loaded.
        /// </summary>
        private static string msPrecedentsSecurityUserName = null;

        private static string msPrecedentsSecurityPassword = null;

        private static string msPrecedentsSecurityUser = null;

        private static string msPrecedentsSecurityDomain = null;

        private static string msPrecedentsFolder = null;
    } //class
} //namespace
