/*
 * Stand-in data of the Sage 300 host: the sample shared data folder (stubs/data, or the copy that
 * SAGE300_SHARED_DATA names), its signed-on sessions, the user preferences and each company's tables
 * as JSON files (Company/<ORG>/<TABLE>.json), shared by the framework and COM stand-ins.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Sage300.StandIn
{
    public class SessionRecord
    {
        public string Token { get; set; }
        public string Tenant { get; set; }
        public string User { get; set; }
        public string Company { get; set; }
        public DateTime Date { get; set; }
    }

    public static class SampleData
    {
        public static readonly object Lock = new object();

        /// <summary>The shared data folder: SAGE300_SHARED_DATA.</summary>
        public static string Root
        {
            get { return Environment.GetEnvironmentVariable("SAGE300_SHARED_DATA"); }
        }

        /// <summary>The users of site/users.txt, a row each: id, name, status, account type, language, password, e-mails, phone.</summary>
        public static List<string[]> Users()
        {
            return File.ReadAllLines(Path.Combine(Root, "site", "users.txt")).Select(l => l.Split('\t')).ToList();
        }

        private static string WebFile(string name)
        {
            return Path.Combine(Root, "Web", name);
        }

        public static List<SessionRecord> Sessions()
        {
            return JsonConvert.DeserializeObject<List<SessionRecord>>(File.ReadAllText(WebFile("sessions.json")));
        }

        public static SessionRecord FindSession(string tenant, string token)
        {
            return Sessions().FirstOrDefault(s => string.Equals(s.Tenant, tenant, StringComparison.OrdinalIgnoreCase)
                && string.Equals(s.Token, token, StringComparison.OrdinalIgnoreCase));
        }

        public static string SharedDirectory(string tenant)
        {
            if (!Sessions().Any(s => string.Equals(s.Tenant, tenant, StringComparison.OrdinalIgnoreCase)))
                throw new InvalidOperationException("Unknown tenant " + tenant);
            return Root;
        }

        private static string TableFile(string company, string table)
        {
            return Path.Combine(Root, "Company", company.Trim(), table + ".json");
        }

        /// <summary>The rows of a company table; none when the company has no such table.</summary>
        public static List<JObject> Load(string company, string table)
        {
            lock (Lock)
            {
                var file = TableFile(company, table);
                if (!File.Exists(file))
                    return new List<JObject>();
                return JArray.Parse(File.ReadAllText(file)).Cast<JObject>().ToList();
            }
        }

        public static void Save(string company, string table, IEnumerable<JObject> rows)
        {
            lock (Lock)
            {
                File.WriteAllText(TableFile(company, table), new JArray(rows).ToString(Formatting.Indented));
            }
        }

        private static Dictionary<string, string> Preferences()
        {
            var file = WebFile("preferences.json");
            return File.Exists(file)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file))
                : new Dictionary<string, string>();
        }

        private static string PreferenceKey(string user, string company, string key)
        {
            return string.Join("|", user.Trim(), company.Trim(), key);
        }

        public static string GetPreference(string user, string company, string key)
        {
            lock (Lock)
            {
                string value;
                return Preferences().TryGetValue(PreferenceKey(user, company, key), out value) ? value : null;
            }
        }

        /// <summary>Stores a preference, or removes it when value is null.</summary>
        public static void SetPreference(string user, string company, string key, string value)
        {
            lock (Lock)
            {
                var all = Preferences();
                var id = PreferenceKey(user, company, key);
                all.Remove(id);
                if (value != null)
                    all[id] = value;
                File.WriteAllText(WebFile("preferences.json"), JsonConvert.SerializeObject(all, Formatting.Indented));
            }
        }

        /// <summary>Whether a user holds a security resource (Web/security.json); ADMIN holds them all.</summary>
        public static bool HasRight(string user, string resourceId)
        {
            if (user.Trim() == "ADMIN")
                return true;
            var rights = JsonConvert.DeserializeObject<Dictionary<string, List<string>>>(File.ReadAllText(WebFile("security.json")));
            List<string> held;
            return rights.TryGetValue(user.Trim(), out held) && held.Contains(resourceId.Trim());
        }
    }
}
