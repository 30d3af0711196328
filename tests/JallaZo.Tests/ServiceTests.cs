/*
 * Checks behaviour shared by all routes of the running service. It covers OData query options on a
 * list, a multipart $batch of two GETs, 404 answers for missing keys and 400 answers for input
 * that cannot be bound.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using Xunit;

namespace JallaZo.Tests
{
    /// <summary>What every job shares: query options on a list, the batch route and the error answers.</summary>
    public class ServiceTests
    {
        [Fact]
        public void ListsTakeFilterOrderByTopAndSkip()
        {
            // The token keeps this run's four categories apart from every other row.
            string token = "c" + Guid.NewGuid().ToString("N").Substring(0, 8);
            foreach (var name in new[] { "a", "b", "c", "d" })
                Service.Send(HttpMethod.Post, "odata/Categories", new { InternalName = token, Name = token + name, ParentCategoryId = 1 }, HttpStatusCode.Created);
            // The names are the token plus a to d. The filter drops d, Name desc orders the rest
            // c, b, a, $skip=1 drops c, and $top=1 keeps b.
            var page = Service.Get("odata/Categories?$filter=" + Uri.EscapeDataString("InternalName eq '" + token + "' and not endswith(Name,'d')")
                + "&$orderby=Name desc&$skip=1&$top=1")["value"];
            Assert.Equal(token + "b", (string)Assert.Single(page)["Name"]);
        }

        [Fact]
        public void Batch()
        {
            int store = Rows.Store();
            var batch = new MultipartContent("mixed", "batch_" + Guid.NewGuid().ToString("N"));
            foreach (var url in new[] { "api/Stores/" + store, "odata/Categories?$top=1" })
                batch.Add(new HttpMessageContent(new HttpRequestMessage(HttpMethod.Get, "http://127.0.0.1:8090/" + url)));
            var request = new HttpRequestMessage(HttpMethod.Post, "api/$batch") { Content = batch };
            var response = Service.Raw(request);
            // Each part of the multipart answer is parsed back into an HTTP response, in the order
            // the requests were sent, as the index checks below expect.
            var parts = response.Content.ReadAsMultipartAsync().Result.Contents.Select(c => c.ReadAsHttpResponseMessageAsync().Result).ToList();
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.All(parts, p => Assert.Equal(HttpStatusCode.OK, p.StatusCode));
            Assert.Equal(2, parts.Count);
            Assert.Contains("\"Name\":\"Store\"", parts[0].Content.ReadAsStringAsync().Result);
            Assert.StartsWith("{\"value\":[", parts[1].Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void MissingKeysAnswerNotFound()
        {
            // The tests never create key 0. Reading it, navigating from it, and PATCH, MERGE or
            // DELETE on it must all answer 404.
            Service.Get("odata/Orders(0)", HttpStatusCode.NotFound);
            Service.Get("odata/Payments(0)", HttpStatusCode.NotFound);
            Service.Get("odata/Payments(0)/Order", HttpStatusCode.NotFound);
            Service.Send(new HttpMethod("PATCH"), "odata/Payments(0)", new { Amount = 1 }, HttpStatusCode.NotFound);
            Service.Send(new HttpMethod("MERGE"), "odata/Shipments(0)", new { Amount = 1 }, HttpStatusCode.NotFound);
            Service.Send(HttpMethod.Delete, "odata/Payments(0)", null, HttpStatusCode.NotFound);
            Service.Get("api/Stores/0", HttpStatusCode.NotFound);
        }

        [Fact]
        public void InvalidInputAnswersBadRequest()
        {
            // Values that cannot be converted must answer 400 rather than 500: a text Amount, a
            // text Id, or an int column compared to a string in $filter.
            Service.Send(HttpMethod.Post, "odata/Payments", "{\"Amount\": \"much\"}", HttpStatusCode.BadRequest);
            Service.Send(HttpMethod.Post, "api/OrderItemStatus", "{\"Id\": \"one\"}", HttpStatusCode.BadRequest);
            Service.Get("odata/Orders?$filter=" + Uri.EscapeDataString("SectionId eq 'x'"), HttpStatusCode.BadRequest);
        }
    }
}
