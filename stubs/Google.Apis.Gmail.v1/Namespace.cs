// Stand-in for the Gmail API client assembly, whose namespaces Google.Apis.Gmail.v1 and
// Google.Apis.Gmail.v1.Data DorteNex's AlbeVikCallApi names in using lines only (no member of
// them is called; no registry here serves the package): the namespaces alone.
namespace Google.Apis.Gmail.v1
{
    /// <summary>Holds the namespace; no job sends mail through it.</summary>
    public static class NamespaceHolder
    {
    }
}

namespace Google.Apis.Gmail.v1.Data
{
    /// <summary>Holds the namespace; no job reads mail data through it.</summary>
    public static class NamespaceHolder
    {
    }
}
