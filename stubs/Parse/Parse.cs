// Stand-in for Parse, the game's backend server: rows come from a JSON file (class name -> list of
// rows) whose path the host sets in ParseClient.DataFile. A query reads the file when it is run; a
// missing file makes FindAsync fail, as an unreachable server would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Parse
{
    public static class ParseClient
    {
        public static string DataFile;
    }

    public class ParseObject
    {
        readonly Dictionary<string, JsonElement> _values;

        internal ParseObject(Dictionary<string, JsonElement> values) { _values = values; }

        public static ParseQuery<ParseObject> GetQuery(string className) { return new ParseQuery<ParseObject>(className, null); }

        /// <summary>string, int, bool, and byte[] from a base64 string.</summary>
        public T Get<T>(string key)
        {
            JsonElement value = _values[key];
            object result;
            if (typeof(T) == typeof(string)) result = value.GetString();
            else if (typeof(T) == typeof(int)) result = value.GetInt32();
            else if (typeof(T) == typeof(bool)) result = value.GetBoolean();
            else if (typeof(T) == typeof(byte[])) result = Convert.FromBase64String(value.GetString());
            else throw new NotSupportedException(typeof(T).Name);
            return (T)result;
        }
    }

    public class ParseQuery<T> where T : ParseObject
    {
        readonly string _className;
        readonly string _orderDescending;

        internal ParseQuery(string className, string orderDescending)
        {
            _className = className;
            _orderDescending = orderDescending;
        }

        public ParseQuery<T> OrderByDescending(string key) { return new ParseQuery<T>(_className, key); }

        public Task<IEnumerable<T>> FindAsync()
        {
            try
            {
                Dictionary<string, List<Dictionary<string, JsonElement>>> data =
                    JsonSerializer.Deserialize<Dictionary<string, List<Dictionary<string, JsonElement>>>>(File.ReadAllText(ParseClient.DataFile));
                List<Dictionary<string, JsonElement>> rows;
                if (!data.TryGetValue(_className, out rows)) rows = new List<Dictionary<string, JsonElement>>();
                IEnumerable<T> result = rows.Select(r => (T)new ParseObject(r));
                if (_orderDescending != null) result = result.OrderByDescending(o => o.Get<int>(_orderDescending));
                return Task.FromResult<IEnumerable<T>>(result.ToList());
            }
            catch (Exception e)
            {
                Console.WriteLine("[Parse] query " + _className + " failed: " + e.Message);
                return Task.FromException<IEnumerable<T>>(e);
            }
        }
    }
}
