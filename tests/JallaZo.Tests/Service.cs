/*
 * Gives the tests one shared way into the running service and its PostgreSQL database. The static
 * constructor runs ./start once, before first use, and keeps one HttpClient for the service's
 * local port. Row and Execute write fixtures directly through Npgsql. Send and Get make requests
 * and fail the test on an unexpected status, and Crud chains them into a full create, read, update
 * and delete round for an OData set. Because every test shares this one service and database, the
 * assembly attribute turns off parallel test runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JallaZo.Tests
{
    /// <summary>
    /// The service as the README starts it (./start), reached over HTTP, and its database, for the rows no job creates.
    /// </summary>
    public static class Service
    {
        private static readonly HttpClient Http;
        private const string Database = "Host=127.0.0.1;Port=5433;Database=jallazo;Username=postgres";

        static Service()
        {
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "start"))) root = Path.GetDirectoryName(root);
            var start = Process.Start(new ProcessStartInfo("bash", "start") { WorkingDirectory = root, UseShellExecute = false });
            start.WaitForExit();
            // Throwing here fails the static constructor, so every later use of Service throws a
            // TypeInitializationException.
            if (start.ExitCode != 0) throw new InvalidOperationException("./start failed");
            Http = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:8090/") };
        }

        /// <summary>Inserts a row with the given column values and answers its Id.</summary>
        public static int Row(string table, object values)
        {
            var columns = values.GetType().GetProperties();
            using (var connection = new NpgsqlConnection(Database))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                // Column names come from the anonymous object's property names and are quoted for
                // PostgreSQL. Row("Store", new { Name = "Store" }) gives INSERT INTO "Store"
                // ("Name") VALUES (@Name) RETURNING "Id".
                command.CommandText = "INSERT INTO \"" + table + "\" (" + string.Join(", ", columns.Select(c => "\"" + c.Name + "\""))
                    + ") VALUES (" + string.Join(", ", columns.Select(c => "@" + c.Name)) + ") RETURNING \"Id\"";
                // A null value becomes DBNull.Value, which is how ADO.NET passes a SQL NULL.
                foreach (var column in columns) command.Parameters.AddWithValue(column.Name, column.GetValue(values) ?? DBNull.Value);
                return (int)command.ExecuteScalar();
            }
        }

        public static void Execute(string sql)
        {
            using (var connection = new NpgsqlConnection(Database))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>A product with its "Name" field value, as SearchProducts reads it.</summary>
        public static int Product(string name)
        {
            int product = Row("Product", new { Code = name, Name = name, ProductTypeId = 1, BidCount = 0, Available = true });
            Row("ProductFieldString", new { CategoryFieldId = 1, ProductId = product, Value = name });
            return product;
        }

        public static JToken Get(string url, HttpStatusCode expected = HttpStatusCode.OK)
        {
            return Send(HttpMethod.Get, url, null, expected);
        }

        public static JToken Send(HttpMethod method, string url, object body, HttpStatusCode expected)
        {
            var request = new HttpRequestMessage(method, url);
            if (body != null)
                request.Content = new StringContent(body as string ?? JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            var response = Http.SendAsync(request).Result;
            var text = response.Content.ReadAsStringAsync().Result;
            // The failure message carries the method, the URL, the status code and the service's
            // innermost error message.
            if (expected != response.StatusCode) Assert.Fail(method + " " + url + ": " + (int)response.StatusCode + " " + Error(text));
            // MediaType leaves out parameters such as charset. Any other answer, such as an empty
            // 204, yields null.
            bool json = response.Content.Headers.ContentType != null && response.Content.Headers.ContentType.MediaType == "application/json";
            return json ? JToken.Parse(text) : null;
        }

        private static string Error(string text)
        {
            try
            {
                var error = JToken.Parse(text);
                while (error["InnerException"] != null) error = error["InnerException"];
                return (string)error["ExceptionMessage"] ?? (string)error["Message"] ?? text;
            }
            catch (JsonException)
            {
                return text;
            }
        }

        public static HttpResponseMessage Raw(HttpRequestMessage request)
        {
            // Unlike Send, this neither checks the status nor reads the body, which suits answers
            // such as multipart batches.
            return Http.SendAsync(request).Result;
        }

        /// <summary>
        /// A CRUD set as its callers use it: POST, the list, the new key, each navigation (a single one answers the row of the posted
        /// foreign key), PATCH, then PUT of the posted body (each read back) and DELETE.
        /// </summary>
        public static int Crud(string set, object post, object patch, params string[] navigations)
        {
            var posted = JObject.FromObject(post);
            int id = (int)Send(HttpMethod.Post, "odata/" + set, post, HttpStatusCode.Created)["Id"];
            string url = "odata/" + set + "(" + id + ")";
            Assert.Contains(Get("odata/" + set)["value"], e => (int)e["Id"] == id);
            Assert.Equal(id, (int)Get(url)["Id"]);
            foreach (var navigation in navigations)
            {
                var related = Get(url + "/" + navigation);
                Assert.NotNull(related);
                // A navigation is compared only when the posted body holds a matching
                // <navigation>Id, for example OrderId for Order.
                if (posted[navigation + "Id"] != null) Assert.Equal((int)posted[navigation + "Id"], (int)related["Id"]);
            }
            Send(new HttpMethod("PATCH"), url, patch, HttpStatusCode.NoContent);
            // Each patched value must read back with the same string form.
            ReadBack(url, JObject.FromObject(patch));
            posted["Id"] = id;
            // The posted body plus the new Id is sent as a string, which Send passes on without
            // serializing again. Afterwards every posted value, Id included, must read back.
            Send(HttpMethod.Put, url, posted.ToString(), HttpStatusCode.NoContent);
            ReadBack(url, posted);
            Send(HttpMethod.Delete, url, null, HttpStatusCode.NoContent);
            Get(url, HttpStatusCode.NotFound);
            // The returned Id belongs to a row that has already been deleted.
            return id;
        }

        private static void ReadBack(string url, JObject values)
        {
            var row = Get(url);
            foreach (var property in values.Properties())
                Assert.Equal(property.Value.ToString(), row[property.Name].ToString());
        }
    }
}
