/// <summary>
/// Sends its license checks and reports through the invoker from ResourceLoader5. Each call passes
/// the code stream, a fixed string key and an argument array that begins with this instance,
/// followed by any message, source or product. The result of InvokeFunction is cast to the return
/// type. The static constructor makes one such call with a null argument array. IsLicensed is the
/// only member that decides on its own: it returns true when the isLicensed field is set, and
/// otherwise compares the global state with LicenseState.Licensed.
/// </summary>
internal sealed class LicenseState3 {
    private bool isLicensed;
    private static readonly object syncRoot;
    public static readonly LicenseState3 DefaultResources;

    static LicenseState3() {
        // Under C# static-constructor rules this runs once, before the type's first use.
        ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetCodeStream(), "&\"T>aR@'K.", null);
    }

    public bool IsLicensed() {
        if (isLicensed) {
            return true;
        }
        // Reached only while the instance flag is false, so the answer then comes from the state
        // held by RuntimeBridge.
        return RuntimeBridge.LoadGlobal() == LicenseState.Licensed;
    }

    public bool CheckStatus() {
        object[] args = new object[] { this };
        // The object returned by the invoker is unboxed to bool.
        return (bool)ResourceLoader5.GetInvoker().InvokeFunction(ResourceLoader5.GetCodeStream(), "QCXY>R@'K3", args);
    }

    public void ReportMessage(string message, ProductDescriptor product) {
        object[] args = new object[] { this, message, product };
        ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetCodeStream(), "\"J)0VR@'K3", args);
    }

    public void ReportElement(StreamSource source, ProductDescriptor product) {
        object[] args = new object[] { this, source, product };
        ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetCodeStream(), "WL]ZQR@'K1", args);
    }

    public void ReportState() {
        object[] args = new object[] { this };
        ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetCodeStream(), "+.]$qR@'K-", args);
    }

    public void ReportContext(ProductDescriptor product) {
        object[] args = new object[] { this, product };
        ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetCodeStream(), "(7h(hR@'K2", args);
    }

    public byte[] LoadResource() {
        object[] args = new object[] { this };
        // The invoker's result is cast to byte[], and a null result comes back as null.
        return (byte[])ResourceLoader5.GetInvoker().InvokeFunction(ResourceLoader5.GetCodeStream(), "FIf%qR@'K'", args);
    }

    private StreamSource OpenSource(string name) {
        object[] args = new object[] { this, name };
        return (StreamSource)ResourceLoader5.GetInvoker().InvokeFunction(ResourceLoader5.GetCodeStream(), "9V%fIR@'K(", args);
    }

    public void Notify() {
        object[] args = new object[] { this };
        ResourceLoader5.GetInvoker().Invoke(ResourceLoader5.GetCodeStream(), "At>QcR@'K-", args);
    }
}
