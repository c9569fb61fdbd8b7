// Stand-in for the NCMB (Nifty Cloud mobile backend) Unity SDK: a small local backend whose records
// are kept in a file the host names, not the real service.
using System;

namespace NCMB
{
    /// <summary>
    /// An error answered by the backend, handed to the callbacks. ErrorCode follows the service's
    /// codes: E401002 wrong user name or password, E404001 no such record, E409001 duplicate user
    /// name, E400001/E400003 bad request; an empty code means the network was unreachable.
    /// </summary>
    public class NCMBException : Exception
    {
        public NCMBException(string errorCode, string errorMessage) : base(errorMessage)
        {
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
        }

        public string ErrorCode { get; set; }

        public string ErrorMessage { get; set; }
    }
}
