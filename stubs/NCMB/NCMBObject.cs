// Stand-in for the NCMB (Nifty Cloud mobile backend) Unity SDK: a small local backend whose records
// are kept in a file the host names, not the real service.
using System;
using System.Collections;
using System.Collections.Generic;

namespace NCMB
{
    /// <summary>
    /// A record of a data-store class. Fields set here are sent by SaveAsync: a new object (no
    /// ObjectId) is created, one with an ObjectId updates only the fields changed since the last
    /// save or fetch. Increment and the list operations are applied to the stored value.
    /// Callbacks are answered at once, before the call returns.
    /// </summary>
    public class NCMBObject
    {
        internal enum OpKind
        {
            Set,
            Increment,
            AddUnique,
            Remove
        }

        internal class Op
        {
            public OpKind Kind;
            // The value for Set, the amount for Increment, the items (ArrayList) for list operations.
            public object Value;
        }

        readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        readonly Dictionary<string, Op> pending = new Dictionary<string, Op>();

        public NCMBObject(string className)
        {
            if (string.IsNullOrEmpty(className))
            {
                throw new ArgumentException("className must not be empty.");
            }
            ClassName = className;
        }

        public string ClassName { get; private set; }

        public string ObjectId { get; set; }

        /// <summary>Set by the backend (UTC) on the first save; null before.</summary>
        public DateTime? CreateDate { get; private set; }

        /// <summary>Set by the backend (UTC) on every save; null before the first.</summary>
        public DateTime? UpdateDate { get; private set; }

        /// <summary>A missing key reads as null.</summary>
        public object this[string key]
        {
            get
            {
                object v;
                return fields.TryGetValue(key, out v) ? v : null;
            }
            set
            {
                CheckKey(key);
                fields[key] = value;
                pending[key] = new Op { Kind = OpKind.Set, Value = value };
            }
        }

        /// <summary>Like the indexer, but the key must not be set yet.</summary>
        public void Add(string key, object value)
        {
            if (fields.ContainsKey(key))
            {
                throw new ArgumentException("Key already exists: " + key);
            }
            this[key] = value;
        }

        public bool ContainsKey(string key)
        {
            return fields.ContainsKey(key);
        }

        public void Increment(string key)
        {
            increment(key, 1L);
        }

        public void Increment(string key, long amount)
        {
            increment(key, amount);
        }

        /// <summary>Adds the value (or each item of a list) unless the stored list already has it.</summary>
        public void AddUniqueToList(string key, object value)
        {
            listOp(key, OpKind.AddUnique, items(value));
        }

        /// <summary>Removes every occurrence of the value (or of each item of a list).</summary>
        public void RemoveRangeFromList(string key, object values)
        {
            listOp(key, OpKind.Remove, items(values));
        }

        public void SaveAsync()
        {
            SaveAsync(null);
        }

        public virtual void SaveAsync(NCMBCallback callback)
        {
            Answer(callback, save());
        }

        /// <summary>Replaces every field with the stored ones; fails without an ObjectId.</summary>
        public virtual void FetchAsync(NCMBCallback callback)
        {
            NCMBException error = NCMBStore.NetworkError() ?? CheckAccess();
            if (error == null)
            {
                NCMBStore.Record r = NCMBStore.Find(ClassName, ObjectId);
                if (r == null)
                {
                    error = NCMBStore.NotFound();
                }
                else
                {
                    Load(r);
                }
            }
            Answer(callback, error);
        }

        #region backend side

        internal static void Answer(NCMBCallback callback, NCMBException error)
        {
            if (callback != null)
            {
                callback(error);
            }
        }

        /// <summary>Refusal of a fetch or update of a stored record, or null.</summary>
        internal virtual NCMBException CheckAccess()
        {
            return null;
        }

        /// <summary>Refusal of the changes about to be stored, or null.</summary>
        internal virtual NCMBException Validate(NCMBStore.Record r, bool isNew, Dictionary<string, object> changes)
        {
            return null;
        }

        internal virtual void Saved(NCMBStore.Record r, bool isNew)
        {
        }

        internal void Load(NCMBStore.Record r)
        {
            fields.Clear();
            pending.Clear();
            foreach (KeyValuePair<string, object> e in r.Fields)
            {
                fields[e.Key] = NCMBStore.ToJson(e.Value);
            }
            ObjectId = r.ObjectId;
            CreateDate = r.CreateDate;
            UpdateDate = r.UpdateDate;
        }

        NCMBException save()
        {
            NCMBException error = NCMBStore.NetworkError();
            if (error != null)
            {
                return error;
            }
            bool isNew = string.IsNullOrEmpty(ObjectId);
            NCMBStore.Record r;
            if (isNew)
            {
                r = new NCMBStore.Record();
            }
            else
            {
                error = CheckAccess();
                if (error != null)
                {
                    return error;
                }
                r = NCMBStore.Find(ClassName, ObjectId);
                if (r == null)
                {
                    return NCMBStore.NotFound();
                }
            }

            // Every change is checked before any is stored, so a failed save changes nothing.
            Dictionary<string, object> changes = new Dictionary<string, object>();
            foreach (KeyValuePair<string, Op> e in pending)
            {
                object current = NCMBStore.FieldOf(r, e.Key);
                Op op = e.Value;
                if (op.Kind == OpKind.Set)
                {
                    changes[e.Key] = NCMBStore.ToJson(op.Value);
                }
                else if (op.Kind == OpKind.Increment)
                {
                    if (current != null && !NCMBStore.IsNumber(current))
                    {
                        return new NCMBException("E400001", e.Key + " is not a number.");
                    }
                    changes[e.Key] = current == null ? op.Value : NCMBStore.Add(current, op.Value);
                }
                else
                {
                    if (current != null && !(current is ArrayList))
                    {
                        return new NCMBException("E400001", e.Key + " is not a list.");
                    }
                    ArrayList list = current == null ? new ArrayList() : (ArrayList)NCMBStore.ToJson(current);
                    applyList(list, op.Kind, (ArrayList)op.Value);
                    changes[e.Key] = list;
                }
            }
            error = Validate(r, isNew, changes);
            if (error != null)
            {
                return error;
            }

            DateTime now = NCMBStore.Now();
            if (isNew)
            {
                r.ObjectId = NCMBStore.NewId();
                r.CreateDate = now;
                NCMBStore.Class(ClassName).Add(r);
            }
            r.UpdateDate = now;
            foreach (KeyValuePair<string, object> e in changes)
            {
                r.Fields[e.Key] = e.Value;
            }
            ObjectId = r.ObjectId;
            CreateDate = r.CreateDate;
            UpdateDate = r.UpdateDate;
            // Increments and list operations now read as the stored result.
            foreach (KeyValuePair<string, Op> e in pending)
            {
                if (e.Value.Kind != OpKind.Set)
                {
                    fields[e.Key] = NCMBStore.ToJson(r.Fields[e.Key]);
                }
            }
            pending.Clear();
            Saved(r, isNew);
            NCMBStore.Write();
            return null;
        }

        #endregion

        static void CheckKey(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentException("key must not be empty.");
            }
            if (key == "objectId" || key == "createDate" || key == "updateDate" || key == "acl")
            {
                throw new ArgumentException(key + " is set by the backend.");
            }
        }

        void increment(string key, object amount)
        {
            CheckKey(key);
            object local = NCMBStore.ToJson(this[key]);
            fields[key] = NCMBStore.IsNumber(local) ? NCMBStore.Add(local, amount) : amount;
            Op op;
            pending.TryGetValue(key, out op);
            if (op != null && op.Kind == OpKind.Set)
            {
                op.Value = fields[key];
            }
            else if (op != null && op.Kind == OpKind.Increment)
            {
                op.Value = NCMBStore.Add(op.Value, amount);
            }
            else
            {
                pending[key] = new Op { Kind = OpKind.Increment, Value = amount };
            }
        }

        static ArrayList items(object value)
        {
            object v = NCMBStore.ToJson(value);
            ArrayList list = v as ArrayList;
            if (list == null)
            {
                list = new ArrayList();
                list.Add(v);
            }
            return list;
        }

        void listOp(string key, OpKind kind, ArrayList items)
        {
            CheckKey(key);
            ArrayList local = NCMBStore.ToJson(this[key]) as ArrayList ?? new ArrayList();
            applyList(local, kind, items);
            fields[key] = local;
            Op op;
            pending.TryGetValue(key, out op);
            if (op == null)
            {
                pending[key] = new Op { Kind = kind, Value = items };
            }
            else if (op.Kind == kind)
            {
                ((ArrayList)op.Value).AddRange(items);
            }
            else
            {
                // Mixed operations on one key send the whole list as it now reads.
                pending[key] = new Op { Kind = OpKind.Set, Value = local };
            }
        }

        static void applyList(ArrayList list, OpKind kind, ArrayList items)
        {
            foreach (object item in items)
            {
                if (kind == OpKind.AddUnique)
                {
                    bool found = false;
                    foreach (object x in list)
                    {
                        found |= NCMBStore.JsonEquals(x, item);
                    }
                    if (!found)
                    {
                        list.Add(item);
                    }
                }
                else
                {
                    for (int i = list.Count - 1; i >= 0; i--)
                    {
                        if (NCMBStore.JsonEquals(list[i], item))
                        {
                            list.RemoveAt(i);
                        }
                    }
                }
            }
        }
    }
}
