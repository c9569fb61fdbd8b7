// Stand-in for the NCMB (Nifty Cloud mobile backend) Unity SDK: a small local backend whose records
// are kept in a file the host names, not the real service.
using System.Collections.Generic;

namespace NCMB
{
    /// <summary>Answer of a save, fetch, sign-up or log-in: error is null on success.</summary>
    public delegate void NCMBCallback(NCMBException error);

    /// <summary>Answer of a query: objects is null and error set on failure.</summary>
    public delegate void NCMBQueryCallback<T>(List<T> objects, NCMBException error);
}
