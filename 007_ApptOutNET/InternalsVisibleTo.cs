// The helpers are internal; the test project reaches them.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("EnterpriseApplications.Tests")]
