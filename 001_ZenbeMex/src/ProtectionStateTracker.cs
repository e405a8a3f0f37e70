/// <summary>
/// Latches a flag for a documentProtection, writeProtection, fileProtection or sectionProtection
/// element whose value is not "none". The element must also pass attributes.fbdz("enforcement",
/// "1") and carry a hash, salt, algorithm SID or algorithm name attribute. The flag is never
/// cleared, and later calls return at once.
/// </summary>
internal sealed class ProtectionStateTracker
{
    private bool _isProtected;

    public ProtectionStateTracker()
    {
    }

    internal void CheckProtection(string n, string v, PropertyBag5 attributes)
    {
		if (IsProtected())
			return;

		if (v == "none")
			return;

		if (n != "documentProtection" &&
		    n != "writeProtection" &&
		    n != "fileProtection" &&
		    n != "sectionProtection")
			return;


		if (attributes.fbdz("enforcement", "1"))
		{
			if (attributes["hashValue"] != null || attributes["saltValue"] != null ||
			    attributes["cryptAlgorithmSid"] != null || attributes["algorithmName"] != null)
				SetProtected(true);
		}
    }

    internal bool IsProtected()
    {
        return _isProtected;
    }

    private void SetProtected(bool value)
    {
        _isProtected = value;
    }
}
