using MediaResCommon.Model;
using System.Collections.Generic;

namespace MediaResCatcher2018
{
    /// <summary>
    /// Keeps the saved records in memory, each under its key, for the run of the program. The
    /// storage worker and direct calls can reach it at once, so every action locks the store.
    /// Each action returns "" on success, else an error text.
    /// </summary>
    public class Catcher
    {
        private Dictionary<string, Resource> records = new Dictionary<string, Resource>();

        private int lastKey = 0;

        public string GetStatusField()
        {
            return "状态";
        }

        public string GetRecordPkName()
        {
            return "ID";
        }

        public string Save(Resource res)
        {
            lock (records)
            {
                string key = (++lastKey).ToString();
                records[key] = res;
                res.SetValue(GetRecordPkName(), key, "", "");
                return "";
            }
        }

        public string Update(Resource res)
        {
            lock (records)
            {
                string key = KeyOf(res);
                if (!records.ContainsKey(key))
                {
                    return NotKept(key);
                }
                records[key] = res;
                return "";
            }
        }

        public string Delete(Resource res)
        {
            lock (records)
            {
                string key = KeyOf(res);
                return records.Remove(key) ? "" : NotKept(key);
            }
        }

        private string KeyOf(Resource res)
        {
            // A resource with no key yet matches no record.
            return res.GetValue(GetRecordPkName(), true)?.ToString() ?? "";
        }

        private static string NotKept(string key)
        {
            return string.Format("没有键为 {0} 的记录", key);
        }
    }
}
