// Stand-in for the NCMB (Nifty Cloud mobile backend) Unity SDK: a small local backend whose records
// are kept in a file the host names, not the real service.
using System;
using System.Collections;
using System.Collections.Generic;

namespace NCMB
{
    /// <summary>
    /// A search of one class. Conditions on different keys all apply; a range condition adds to
    /// the others on its key, WhereEqualTo replaces them. "objectId", "createDate" and
    /// "updateDate" name the backend's own fields. Numbers compare by value, strings ordinally,
    /// dates as dates; a missing field matches no range condition.
    /// </summary>
    public class NCMBQuery<T> where T : NCMBObject
    {
        readonly Dictionary<string, Dictionary<string, object>> where = new Dictionary<string, Dictionary<string, object>>();
        string orderKey;
        bool descending;

        public NCMBQuery(string className)
        {
            if (string.IsNullOrEmpty(className))
            {
                throw new ArgumentException("className must not be empty.");
            }
            ClassName = className;
            Limit = 100;
        }

        public string ClassName { get; private set; }

        /// <summary>Most results returned, 1 to 1000 (100 by default).</summary>
        public int Limit { get; set; }

        public NCMBQuery<T> WhereEqualTo(string key, object value)
        {
            where[key] = new Dictionary<string, object> { { "$eq", NCMBStore.ToJson(value) } };
            return this;
        }

        public NCMBQuery<T> WhereContainedIn(string key, IEnumerable values)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }
            ArrayList list = NCMBStore.ToJson(values) as ArrayList;
            if (list == null)
            {
                list = new ArrayList();
                list.Add(values);
            }
            return range(key, "$in", list);
        }

        public NCMBQuery<T> WhereGreaterThan(string key, object value)
        {
            return range(key, "$gt", NCMBStore.ToJson(value));
        }

        public NCMBQuery<T> WhereGreaterThanOrEqualTo(string key, object value)
        {
            return range(key, "$gte", NCMBStore.ToJson(value));
        }

        public NCMBQuery<T> WhereLessThanOrEqualTo(string key, object value)
        {
            return range(key, "$lte", NCMBStore.ToJson(value));
        }

        /// <summary>Sorts by one key; a later OrderBy call replaces it. Ties keep creation order.</summary>
        public NCMBQuery<T> OrderByAscending(string key)
        {
            orderKey = key;
            descending = false;
            return this;
        }

        public NCMBQuery<T> OrderByDescending(string key)
        {
            orderKey = key;
            descending = true;
            return this;
        }

        /// <summary>
        /// In this stub FindAsync filters, sorts and caps the records in memory and calls the
        /// callback before it returns, unlike the SDK, which sends the query to the mobile backend
        /// and answers only once that request completes.
        /// </summary>
        public void FindAsync(NCMBQueryCallback<T> callback)
        {
            NCMBException error = NCMBStore.NetworkError();
            if (error == null && (Limit < 1 || Limit > 1000))
            {
                error = new NCMBException("E400001", "limit must be 1 to 1000.");
            }
            if (error != null)
            {
                callback(null, error);
                return;
            }

            List<NCMBStore.Record> found = new List<NCMBStore.Record>();
            foreach (NCMBStore.Record r in NCMBStore.Class(ClassName))
            {
                if (matches(r))
                {
                    found.Add(r);
                }
            }
            if (orderKey != null)
            {
                // Index as the last key keeps the sort stable.
                List<NCMBStore.Record> stored = NCMBStore.Class(ClassName);
                found.Sort((a, b) =>
                {
                    int c = NCMBStore.OrderCompare(NCMBStore.FieldOf(a, orderKey), NCMBStore.FieldOf(b, orderKey));
                    if (descending)
                    {
                        c = -c;
                    }
                    return c != 0 ? c : stored.IndexOf(a).CompareTo(stored.IndexOf(b));
                });
            }

            List<T> result = new List<T>();
            for (int i = 0; i < found.Count && i < Limit; i++)
            {
                NCMBObject obj = ClassName == NCMBStore.UserClass ? new NCMBUser() : new NCMBObject(ClassName);
                obj.Load(found[i]);
                result.Add((T)obj);
            }
            callback(result, null);
        }

        NCMBQuery<T> range(string key, string op, object value)
        {
            Dictionary<string, object> conditions;
            if (!where.TryGetValue(key, out conditions) || conditions.ContainsKey("$eq"))
            {
                conditions = new Dictionary<string, object>();
                where[key] = conditions;
            }
            conditions[op] = value;
            return this;
        }

        bool matches(NCMBStore.Record r)
        {
            foreach (KeyValuePair<string, Dictionary<string, object>> e in where)
            {
                object field = NCMBStore.FieldOf(r, e.Key);
                foreach (KeyValuePair<string, object> c in e.Value)
                {
                    if (!test(field, c.Key, c.Value))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        static bool test(object field, string op, object value)
        {
            if (op == "$eq")
            {
                return NCMBStore.JsonEquals(field, value);
            }
            if (op == "$in")
            {
                // A list field matches when any of its items is among the values.
                ArrayList items = field as ArrayList;
                if (items == null)
                {
                    items = new ArrayList();
                    items.Add(field);
                }
                foreach (object item in items)
                {
                    foreach (object v in (ArrayList)value)
                    {
                        if (NCMBStore.JsonEquals(item, v))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            int c;
            if (!NCMBStore.TryCompare(field, value, out c))
            {
                return false;
            }
            switch (op)
            {
                case "$gt": return c > 0;
                case "$gte": return c >= 0;
                case "$lte": return c <= 0;
            }
            return false;
        }
    }
}
