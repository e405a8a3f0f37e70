/*
 * Builds request paths from fixed format strings, the client id captured at construction and the
 * given arguments, then hands them to HttpApiClient. Save and FindByIdDetailed share the same path
 * format: one posts a collection and the other reads it back.
 */
using System.Collections.Generic;

internal sealed partial class RecordQueries
{
  private readonly HttpApiClient client;
  private readonly string clientId;

  public RecordQueries(HttpApiClient a)
  {
    this.client = a;
    this.clientId = a.GetAuthInfo().GetClientId();
  }

  public SignatureSettings FindById(long a)
  {
    return this.client.GetSingleResult(string.Format(StringDecryptor.GetString(-2029197042), (object) this.clientId, (object) a));
  }

  public KpCollection Search(string a, List<string> b, int? c, int? d, string e, string f)
  {
    // A null list gives an empty filter. Otherwise each item goes to FilterBuilder.Append in list
    // order.
    string empty = BuildFilter(b);
    // string.Format turns null values, such as the nullable ints, into empty text.
    return this.client.GetResultList(string.Format(StringDecryptor.GetString(-2029197001), (object) this.clientId, (object) a, (object) empty, (object) c, (object) d, (object) e, (object) f));
  }

  public SourceInfo FindByIdSummary(long a)
  {
    return this.client.GetObjectInfo(string.Format(StringDecryptor.GetString(-2029196664), (object) this.clientId, (object) a));
  }

  private string BuildFilter(List<string> a)
  {
    FilterBuilder cf = new FilterBuilder();
    cf.Filter = string.Empty;
    if (a != null)
      a.ForEach(new System.Action<string>(cf.Append));
    return cf.Filter;
  }

  public void Save(long a, SignatureItemCollection b)
  {
    this.client.PostBody(string.Format(StringDecryptor.GetString(-2029196628), (object) this.clientId, (object) a), b);
  }

  public SignatureItemCollection FindByIdDetailed(long a)
  {
    return this.client.GetRowSet(string.Format(StringDecryptor.GetString(-2029196628), (object) this.clientId, (object) a));
  }

  private sealed partial class FilterBuilder
  {
    public string Filter;

    public FilterBuilder()
    {
    }
  }
}
