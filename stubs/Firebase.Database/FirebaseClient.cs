// Stand-in for the Firebase.Database client package, which the registry does not serve: only the
// members MainPage calls. OnceAsync does a real HTTP GET of <baseUrl><name>.json, or of
// http://<FIREBASE_DATABASE_EMULATOR_HOST>/<name>.json when that setting is set.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Firebase.Database.Query;
using Newtonsoft.Json;

namespace Firebase.Database
{
    public class FirebaseClient
    {
        public FirebaseClient(string baseUrl)
        {
            BaseUrl = baseUrl;
        }

        public string BaseUrl { get; }
    }

    public class FirebaseObject<T>
    {
        public string Key { get; set; }
        public T Object { get; set; }
    }
}

namespace Firebase.Database.Query
{
    public static class QueryExtensions
    {
        public static ChildQuery Child(this FirebaseClient client, string name)
        {
            var emulator = Environment.GetEnvironmentVariable("FIREBASE_DATABASE_EMULATOR_HOST");
            return new ChildQuery(string.IsNullOrEmpty(emulator) ? client.BaseUrl + name + ".json" : $"http://{emulator}/{name}.json");
        }
    }

    public class ChildQuery
    {
        static readonly HttpClient http = new HttpClient();
        readonly string url;

        public ChildQuery(string url)
        {
            this.url = url;
        }

        public async Task<IReadOnlyCollection<FirebaseObject<T>>> OnceAsync<T>()
        {
            // An empty or null body deserializes to null: no entries.
            var entries = JsonConvert.DeserializeObject<Dictionary<string, T>>(await http.GetStringAsync(url));
            return (entries ?? new Dictionary<string, T>()).Select(e => new FirebaseObject<T> { Key = e.Key, Object = e.Value }).ToList();
        }
    }
}
