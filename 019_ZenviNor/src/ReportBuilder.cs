using System.Text;

internal sealed class ReportBuilder
{
    private readonly StringBuilder text = new StringBuilder();

    public void AppendEntry(string name, string value)
    {
        text.AppendLine();
        text.AppendLine(ResourceStrings2.GetString(-922973692));
        text.AppendLine(string.Format(ResourceStrings2.GetString(-922973679), name));
        text.AppendLine(string.Format(ResourceStrings2.GetString(-922973193), value));
        text.AppendLine(ResourceStrings2.GetString(-923316977));
    }

    public bool ContainsEntry(string name)
    {
        string value = string.Format(ResourceStrings2.GetString(-922973679), name);
        return text.ToString().IndexOf(value, System.StringComparison.Ordinal) > 0;
    }

    public string EncodeBase64(System.IO.Stream stream)
    {
        byte[] array = new byte[stream.Length - stream.Position];
        int total = 0;
        while (total < array.Length)
        {
            int read = stream.Read(array, total, array.Length - total);
            if (read <= 0)
            {
                break;
            }
            total += read;
        }
        if (total < array.Length)
        {
            System.Array.Resize(ref array, total);
        }
        return System.Convert.ToBase64String(array);
    }

    public string GetText()
    {
        return text.ToString();
    }
}
