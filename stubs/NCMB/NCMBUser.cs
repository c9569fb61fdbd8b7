// Stand-in for the NCMB (Nifty Cloud mobile backend) Unity SDK: a small local backend whose records
// are kept in a file the host names, not the real service.
using System.Collections.Generic;

namespace NCMB
{
    /// <summary>
    /// A member record (class "user"). Signing up or logging in makes it CurrentUser; a user record
    /// can only be fetched or updated while logged in as that user.
    /// </summary>
    public class NCMBUser : NCMBObject
    {
        internal static NCMBUser current;

        string password;

        public NCMBUser() : base(NCMBStore.UserClass)
        {
        }

        /// <summary>The logged-in user, or null before any sign-up or log-in.</summary>
        public static NCMBUser CurrentUser
        {
            get { return current; }
        }

        public string UserName
        {
            get { return this["userName"] as string; }
            set { this["userName"] = value; }
        }

        /// <summary>Sent with the next save; never read back.</summary>
        public string Password
        {
            set { password = value; }
        }

        /// <summary>Fails if the name is empty or taken, or the password is empty.</summary>
        public void SignUpAsync(NCMBCallback callback)
        {
            if (NCMBStore.NetworkError() == null && !string.IsNullOrEmpty(ObjectId))
            {
                Answer(callback, new NCMBException("E400001", "This user has already signed up."));
                return;
            }
            SaveAsync(callback);
        }

        /// <summary>An unknown name or a wrong password fails with E401002.</summary>
        public static void LogInAsync(string name, string password, NCMBCallback callback)
        {
            NCMBException error = NCMBStore.NetworkError();
            if (error == null)
            {
                NCMBStore.Record r = findByName(name);
                if (r == null || r.Password != password)
                {
                    error = new NCMBException("E401002", "Authentication error with ID/PASS incorrect.");
                }
                else
                {
                    NCMBUser user = new NCMBUser();
                    user.Load(r);
                    current = user;
                }
            }
            Answer(callback, error);
        }

        public static void LogOutAsync()
        {
            LogOutAsync(null);
        }

        public static void LogOutAsync(NCMBCallback callback)
        {
            NCMBException error = NCMBStore.NetworkError();
            if (error == null)
            {
                current = null;
            }
            Answer(callback, error);
        }

        internal override NCMBException CheckAccess()
        {
            if (current == null || current.ObjectId != ObjectId)
            {
                return new NCMBException("E401001", "Authentication error by header incorrect.");
            }
            return null;
        }

        internal override NCMBException Validate(NCMBStore.Record r, bool isNew, Dictionary<string, object> changes)
        {
            if (isNew || changes.ContainsKey("userName"))
            {
                object name;
                changes.TryGetValue("userName", out name);
                if (!(name is string) || ((string)name).Length == 0)
                {
                    return new NCMBException("E400003", "userName must not be empty.");
                }
                NCMBStore.Record other = findByName((string)name);
                if (other != null && other != r)
                {
                    return new NCMBException("E409001", "userName is duplicated.");
                }
            }
            if (isNew && string.IsNullOrEmpty(password))
            {
                return new NCMBException("E400003", "password must not be empty.");
            }
            return null;
        }

        internal override void Saved(NCMBStore.Record r, bool isNew)
        {
            if (password != null)
            {
                r.Password = password;
                password = null;
            }
            if (isNew)
            {
                current = this;
            }
        }

        static NCMBStore.Record findByName(string name)
        {
            foreach (NCMBStore.Record r in NCMBStore.Class(NCMBStore.UserClass))
            {
                if (NCMBStore.JsonEquals(NCMBStore.FieldOf(r, "userName"), name))
                {
                    return r;
                }
            }
            return null;
        }
    }
}
