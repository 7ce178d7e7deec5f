using System.Collections.Generic;

namespace MediaResCommon.Model
{
    /// <summary>
    /// A record of named field values, the item that the storage worker queues. No caller shows
    /// what the flag and the last two texts are for, so they change nothing.
    /// </summary>
    public class Resource
    {
        private Dictionary<string, object> values = new Dictionary<string, object>();

        public object GetValue(string field, bool flag)
        {
            object value;
            // A field that was never set has no value.
            return values.TryGetValue(field, out value) ? value : null;
        }

        public void SetValue(string field, string value, string extra, string more)
        {
            values[field] = value;
        }
    }
}
