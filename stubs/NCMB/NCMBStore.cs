// Stand-in for the NCMB (Nifty Cloud mobile backend) Unity SDK: a small local backend whose records
// are kept in a file the host names, not the real service.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace NCMB
{
    /// <summary>
    /// The one shared backend: class name to stored records. Values are kept as a JSON
    /// service gives them back: whole numbers as long, others as double, lists as ArrayList,
    /// maps as Dictionary&lt;string, object&gt;, dates as UTC DateTime.
    /// Not part of the SDK; the host calls Open with the backend's file, which outlives the app:
    /// the records (users with their passwords, objects) are read from it there and written to
    /// it on every save. Dates are written as the service writes them, {"__type":"Date","iso":...}.
    /// </summary>
    public static class NCMBStore
    {
        internal class Record
        {
            public string ObjectId;
            public DateTime CreateDate;
            public DateTime UpdateDate;
            public Dictionary<string, object> Fields = new Dictionary<string, object>();
            public string Password;
        }

        internal const string UserClass = "user";

        static readonly Dictionary<string, List<Record>> classes = new Dictionary<string, List<Record>>();
        static Random random = new Random(1);
        static DateTime lastTime = DateTime.MinValue;
        static string file;

        /// <summary>While true every request fails as an unreachable network would.</summary>
        public static bool Offline { get; set; }

        /// <summary>
        /// As at an app launch: no user is logged in, Offline is false, and the records are the
        /// ones the file holds (none when it does not exist yet). Every save writes them back.
        /// </summary>
        public static void Open(string path)
        {
            classes.Clear();
            random = new Random(1);
            lastTime = DateTime.MinValue;
            Offline = false;
            NCMBUser.current = null;
            file = path;
            if (!File.Exists(path))
            {
                return;
            }
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                foreach (KeyValuePair<string, object> c in (Dictionary<string, object>)FromFile(doc.RootElement))
                {
                    foreach (Dictionary<string, object> e in (ArrayList)c.Value)
                    {
                        Record r = new Record();
                        r.ObjectId = (string)e["objectId"];
                        r.CreateDate = (DateTime)e["createDate"];
                        r.UpdateDate = (DateTime)e["updateDate"];
                        r.Password = (string)e["password"];
                        r.Fields = (Dictionary<string, object>)e["fields"];
                        Class(c.Key).Add(r);
                    }
                }
            }
        }

        /// <summary>Writes every record to the file Open named.</summary>
        internal static void Write()
        {
            Dictionary<string, object> all = new Dictionary<string, object>();
            foreach (KeyValuePair<string, List<Record>> c in classes)
            {
                ArrayList list = new ArrayList();
                foreach (Record r in c.Value)
                {
                    Dictionary<string, object> e = new Dictionary<string, object>();
                    e["objectId"] = r.ObjectId;
                    e["createDate"] = r.CreateDate;
                    e["updateDate"] = r.UpdateDate;
                    e["password"] = r.Password;
                    e["fields"] = r.Fields;
                    list.Add(e);
                }
                all[c.Key] = list;
            }
            File.WriteAllText(file, JsonSerializer.Serialize(ToFile(all)));
        }

        /// <summary>Number of records stored in a class.</summary>
        public static int Count(string className)
        {
            return Class(className).Count;
        }

        internal static List<Record> Class(string className)
        {
            List<Record> list;
            if (!classes.TryGetValue(className, out list))
            {
                list = new List<Record>();
                classes[className] = list;
            }
            return list;
        }

        internal static Record Find(string className, string objectId)
        {
            if (string.IsNullOrEmpty(objectId))
            {
                return null;
            }
            foreach (Record r in Class(className))
            {
                if (r.ObjectId == objectId)
                {
                    return r;
                }
            }
            return null;
        }

        internal static string NewId()
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            while (true)
            {
                char[] id = new char[16];
                for (int i = 0; i < id.Length; i++)
                {
                    id[i] = chars[random.Next(chars.Length)];
                }
                string s = new string(id);
                bool used = false;
                foreach (List<Record> list in classes.Values)
                {
                    foreach (Record r in list)
                    {
                        used |= r.ObjectId == s;
                    }
                }
                if (!used)
                {
                    return s;
                }
            }
        }

        /// <summary>UTC time to the millisecond, strictly later than the previous answer.</summary>
        internal static DateTime Now()
        {
            DateTime now = Millis(DateTime.UtcNow);
            if (now <= lastTime)
            {
                now = lastTime.AddMilliseconds(1);
            }
            lastTime = now;
            return now;
        }

        internal static NCMBException NetworkError()
        {
            return Offline ? new NCMBException(string.Empty, "Network unreachable.") : null;
        }

        internal static NCMBException NotFound()
        {
            return new NCMBException("E404001", "No data available.");
        }

        /// <summary>A record's value for a key, the backend's own keys included.</summary>
        internal static object FieldOf(Record r, string key)
        {
            if (key == "objectId")
            {
                return r.ObjectId;
            }
            if (key == "createDate")
            {
                return r.CreateDate;
            }
            if (key == "updateDate")
            {
                return r.UpdateDate;
            }
            object v;
            return r.Fields.TryGetValue(key, out v) ? v : null;
        }

        #region JSON values

        /// <summary>
        /// The value as it comes back after a trip through JSON. Always a fresh copy, so later
        /// changes to the caller's lists do not reach the store, nor the reverse.
        /// </summary>
        internal static object ToJson(object v)
        {
            if (v == null || v is string || v is bool)
            {
                return v;
            }
            if (v is char)
            {
                return v.ToString();
            }
            if (v is sbyte || v is byte || v is short || v is ushort || v is int || v is uint || v is long)
            {
                return Convert.ToInt64(v);
            }
            if (v is ulong)
            {
                ulong u = (ulong)v;
                return u <= long.MaxValue ? (object)(long)u : Number((double)u);
            }
            if (v is float)
            {
                // A float is written with its shortest form, so 0.3f comes back as 0.3.
                return Number(double.Parse(((float)v).ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
            }
            if (v is double || v is decimal)
            {
                return Number(Convert.ToDouble(v));
            }
            if (v is DateTime)
            {
                DateTime d = (DateTime)v;
                return Millis(d.Kind == DateTimeKind.Utc ? d : d.ToUniversalTime());
            }
            if (v is IDictionary)
            {
                Dictionary<string, object> map = new Dictionary<string, object>();
                foreach (DictionaryEntry e in (IDictionary)v)
                {
                    map[Convert.ToString(e.Key, CultureInfo.InvariantCulture)] = ToJson(e.Value);
                }
                return map;
            }
            if (v is IEnumerable)
            {
                ArrayList list = new ArrayList();
                foreach (object item in (IEnumerable)v)
                {
                    list.Add(ToJson(item));
                }
                return list;
            }
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        /// <summary>A stored value with its dates tagged, as the file holds it.</summary>
        static object ToFile(object v)
        {
            if (v is DateTime)
            {
                return new Dictionary<string, object> { { "__type", "Date" }, { "iso", ((DateTime)v).ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) } };
            }
            if (v is IDictionary)
            {
                Dictionary<string, object> map = new Dictionary<string, object>();
                foreach (DictionaryEntry e in (IDictionary)v)
                {
                    map[(string)e.Key] = ToFile(e.Value);
                }
                return map;
            }
            if (v is ArrayList)
            {
                ArrayList list = new ArrayList();
                foreach (object item in (ArrayList)v)
                {
                    list.Add(ToFile(item));
                }
                return list;
            }
            return v;
        }

        /// <summary>A value read from the file, of the types the store keeps.</summary>
        static object FromFile(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonElement type;
                    if (e.TryGetProperty("__type", out type) && type.ValueKind == JsonValueKind.String && type.GetString() == "Date")
                    {
                        return DateTime.Parse(e.GetProperty("iso").GetString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                    }
                    Dictionary<string, object> map = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        map[p.Name] = FromFile(p.Value);
                    }
                    return map;
                case JsonValueKind.Array:
                    ArrayList list = new ArrayList();
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        list.Add(FromFile(item));
                    }
                    return list;
                case JsonValueKind.Number:
                    long l;
                    return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return e.GetBoolean();
                default:
                    return null;
            }
        }

        static object Number(double d)
        {
            string s = d.ToString("R", CultureInfo.InvariantCulture);
            long l;
            if (s.IndexOfAny(new[] { '.', 'E', 'e' }) < 0 && long.TryParse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l))
            {
                return l;
            }
            return double.Parse(s, CultureInfo.InvariantCulture);
        }

        static DateTime Millis(DateTime d)
        {
            return new DateTime(d.Ticks - d.Ticks % TimeSpan.TicksPerMillisecond, DateTimeKind.Utc);
        }

        internal static bool IsNumber(object v)
        {
            return v is long || v is double;
        }

        /// <summary>Sum of two JSON numbers, long while both are whole.</summary>
        internal static object Add(object a, object b)
        {
            if (a is long && b is long)
            {
                return (long)a + (long)b;
            }
            return Number(Convert.ToDouble(a) + Convert.ToDouble(b));
        }

        internal static bool JsonEquals(object a, object b)
        {
            if (a == null || b == null)
            {
                return a == null && b == null;
            }
            if (IsNumber(a) && IsNumber(b))
            {
                if (a is long && b is long)
                {
                    return (long)a == (long)b;
                }
                return Convert.ToDouble(a) == Convert.ToDouble(b);
            }
            ArrayList la = a as ArrayList;
            ArrayList lb = b as ArrayList;
            if (la != null && lb != null)
            {
                if (la.Count != lb.Count)
                {
                    return false;
                }
                for (int i = 0; i < la.Count; i++)
                {
                    if (!JsonEquals(la[i], lb[i]))
                    {
                        return false;
                    }
                }
                return true;
            }
            Dictionary<string, object> ma = a as Dictionary<string, object>;
            Dictionary<string, object> mb = b as Dictionary<string, object>;
            if (ma != null && mb != null)
            {
                if (ma.Count != mb.Count)
                {
                    return false;
                }
                foreach (KeyValuePair<string, object> e in ma)
                {
                    object other;
                    if (!mb.TryGetValue(e.Key, out other) || !JsonEquals(e.Value, other))
                    {
                        return false;
                    }
                }
                return true;
            }
            if (a is string && b is string)
            {
                return string.Equals((string)a, (string)b, StringComparison.Ordinal);
            }
            return a.GetType() == b.GetType() && a.Equals(b);
        }

        /// <summary>
        /// Compares two values of one kind: numbers by value, strings ordinally, dates as dates.
        /// False for values of different kinds or null, which no range filter matches.
        /// </summary>
        internal static bool TryCompare(object a, object b, out int result)
        {
            result = 0;
            if (IsNumber(a) && IsNumber(b))
            {
                result = a is long && b is long
                    ? ((long)a).CompareTo((long)b)
                    : Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
                return true;
            }
            if (a is string && b is string)
            {
                result = Math.Sign(string.CompareOrdinal((string)a, (string)b));
                return true;
            }
            if (a is DateTime && b is DateTime)
            {
                result = ((DateTime)a).CompareTo((DateTime)b);
                return true;
            }
            return false;
        }

        /// <summary>Order for sorting: missing first, then numbers, strings, lists, maps, booleans, dates.</summary>
        internal static int OrderCompare(object a, object b)
        {
            int ra = Rank(a);
            int rb = Rank(b);
            if (ra != rb)
            {
                return ra.CompareTo(rb);
            }
            int c;
            if (TryCompare(a, b, out c))
            {
                return c;
            }
            if (a is bool && b is bool)
            {
                return ((bool)a).CompareTo((bool)b);
            }
            return 0;
        }

        static int Rank(object v)
        {
            if (v == null) return 0;
            if (IsNumber(v)) return 1;
            if (v is string) return 2;
            if (v is ArrayList) return 3;
            if (v is Dictionary<string, object>) return 4;
            if (v is bool) return 5;
            return 6;
        }

        #endregion
    }
}
