// Part of the stand-in for the app's web server (see Program.cs): the catalogue read from Data/catalogue.json,
// and what is computed from it (listing with filters, sort and paging, ranks, related products, suggestions,
// packs). Products are kept as the JSON objects of the file; the fields Book, Sales, Series and Packs are the
// server's own and are not sent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace CALLENEX.Server
{
    /// <summary>The body of products_v2 (the DataLib's PostProducts).</summary>
    internal sealed class ProductQuery
    {
        public List<string> Genres { get; set; }
        public string Price { get; set; }
        public List<string> Categories { get; set; }
        public List<string> Plans { get; set; }
        public List<string> Language { get; set; }
        public string Search { get; set; }
        public string package { get; set; }
    }

    internal sealed class Catalogue
    {
        private static readonly string[] ServerOnly = { "Book", "Sales", "Series", "Packs" };
        private static readonly Dictionary<string, string> CategoryNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "books", "152" }, { "magazines", "117" }, { "journals", "119" }, { "newspapers", "118" },
            { "152", "152" }, { "117", "117" }, { "119", "119" }, { "118", "118" }
        };
        private static readonly Dictionary<string, string> PackKinds = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "b", "book" }, { "j", "journal" }, { "m", "magazine" }
        };

        private readonly JsonObject root;

        private Catalogue(JsonObject root)
        {
            this.root = root;
            Products = root["Products"].AsArray().Select(p => p.AsObject()).ToList();
            Genres = root["Genres"].AsArray().Select(g => g.AsObject()).ToList();
            Packs = root["Packs"].AsArray().Select(p => p.AsObject()).ToList();
        }

        public List<JsonObject> Products { get; }
        public List<JsonObject> Genres { get; }
        public List<JsonObject> Packs { get; }
        public JsonObject AppVersion => root["AppVersion"].AsObject();
        public IEnumerable<JsonObject> Banners => Objects("Banners");
        public IEnumerable<JsonObject> Popups => Objects("Popups");
        public IEnumerable<JsonObject> StaticPages => Objects("StaticPages");
        public IEnumerable<JsonObject> Promotions => Objects("Promotions");
        public IEnumerable<JsonObject> Groups => Objects("Groups");

        public static Catalogue Load(string path)
        {
            return new Catalogue(JsonNode.Parse(File.ReadAllText(path)).AsObject());
        }

        private IEnumerable<JsonObject> Objects(string name)
        {
            return root[name].AsArray().Select(x => x.AsObject());
        }

        public static string Str(JsonObject o, string name)
        {
            var node = o?[name];
            if (node == null) return null;
            return node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
        }

        public static decimal Dec(JsonObject o, string name)
        {
            decimal.TryParse(Str(o, name), NumberStyles.Number, CultureInfo.InvariantCulture, out var value);
            return value;
        }

        public static int Int(JsonObject o, string name)
        {
            return (int)Dec(o, name);
        }

        public static List<string> Strings(JsonObject o, string name)
        {
            var array = o?[name] as JsonArray;
            return array == null ? new List<string>() : array.Select(x => x.GetValueKind() == JsonValueKind.String ? x.GetValue<string>() : x.ToJsonString()).ToList();
        }

        /// <summary>A relative image path of the file ("covers/1001.png") as an address on this server.</summary>
        public static string Image(string origin, string path)
        {
            if (string.IsNullOrEmpty(path) || path.Contains("://")) return path;
            return origin + path;
        }

        public JsonObject Product(string id)
        {
            return Products.FirstOrDefault(p => Str(p, "ID") == id);
        }

        public JsonObject Pack(string id)
        {
            return Packs.FirstOrDefault(p => Str(p, "Id") == id);
        }

        public JsonObject Genre(JsonObject product)
        {
            return Genres.FirstOrDefault(g => Str(g, "Id") == Str(product, "GenreID"));
        }

        public static bool IsFree(JsonObject product)
        {
            return Dec(product, "SalePrice") == 0;
        }

        public IEnumerable<JsonObject> PackProducts(string packId)
        {
            return Products.Where(p => Strings(p, "Packs").Contains(packId));
        }

        public static string Extension(JsonObject product)
        {
            return Str(product, "Book");
        }

        /// <summary>1-based place among the products of the same category and genre, by copies sold.</summary>
        public int Rank(JsonObject product)
        {
            var peers = Products.Where(p => Str(p, "Category") == Str(product, "Category") && Str(p, "GenreID") == Str(product, "GenreID"))
                .OrderByDescending(p => Int(p, "Sales")).ThenBy(p => Str(p, "ID"), StringComparer.Ordinal).ToList();
            return peers.IndexOf(product) + 1;
        }

        /// <summary>The product as a ProductBook of the DataLib, its image made an address on this server.</summary>
        public JsonObject Render(JsonObject product, string origin)
        {
            var result = product.DeepClone().AsObject();
            foreach (var name in ServerOnly) result.Remove(name);
            result["Thumbnail"] = Image(origin, "covers/" + Str(product, "ID") + ".png");
            result["Genre"] = Str(Genre(product), "en");
            result["ActuaLSalePrice"] = Dec(product, "SalePrice").ToString("0.00", CultureInfo.InvariantCulture);
            result["Ranking"] = Rank(product).ToString(CultureInfo.InvariantCulture);
            result["InPackage"] = Strings(product, "Packs").Count > 0 ? "1" : null;
            result["extension"] = Extension(product);
            result["isRepeated"] = false;
            result["IsGroup"] = false;
            return result;
        }

        public JsonArray RenderAll(IEnumerable<JsonObject> products, string origin)
        {
            return new JsonArray(products.Select(p => (JsonNode)Render(p, origin)).ToArray());
        }

        /// <summary>A value of the Burmese master lists turned into the English one at the same place.</summary>
        private string English(string listName, string value)
        {
            var my = Strings(root[listName].AsObject(), "my");
            var en = Strings(root[listName].AsObject(), "en");
            var index = my.IndexOf(value);
            return index >= 0 && index < en.Count ? en[index] : value;
        }

        private bool GenreMatches(JsonObject product, List<string> genres)
        {
            var genre = Genre(product);
            return genres.Any(g => string.Equals(g, Str(genre, "en"), StringComparison.OrdinalIgnoreCase) || g == Str(genre, "my"));
        }

        private bool PlanMatches(JsonObject product, string plan)
        {
            switch (English("Plans", plan).ToLowerInvariant())
            {
                case "free": return IsFree(product);
                case "buy": return !IsFree(product);
                case "rent": return Dec(product, "ListPriceRent") > 0;
                default: return false;
            }
        }

        private bool InPackOfKind(JsonObject product, string kind)
        {
            return Strings(product, "Packs").Any(id => Str(Pack(id), "Kind") == kind);
        }

        /// <summary>
        /// The products that pass every filter given (a filter left null or empty passes all), sorted as the
        /// app's sort labels say: a listing of books alone by price ("a" low to high, anything else high to
        /// low), any other by publication date ("a" oldest first, anything else newest first); ties by date.
        /// </summary>
        public List<JsonObject> Query(ProductQuery query, string sort)
        {
            IEnumerable<JsonObject> list = Products;
            if (query.Categories != null && query.Categories.Count > 0)
            {
                var ids = query.Categories.Where(c => c != null && CategoryNames.ContainsKey(c)).Select(c => CategoryNames[c]).ToList();
                list = list.Where(p => ids.Contains(Str(p, "Category")));
            }
            if (query.Genres != null && query.Genres.Count > 0)
                list = list.Where(p => GenreMatches(p, query.Genres));
            if (!string.IsNullOrWhiteSpace(query.Price))
            {
                var price = English("Price", query.Price);
                if (price.Equals("Free", StringComparison.OrdinalIgnoreCase)) list = list.Where(IsFree);
                else if (price.Equals("Paid", StringComparison.OrdinalIgnoreCase)) list = list.Where(p => !IsFree(p));
            }
            if (query.Plans != null && query.Plans.Count > 0)
                list = list.Where(p => query.Plans.Any(plan => plan != null && PlanMatches(p, plan)));
            if (query.Language != null && query.Language.Count > 0)
            {
                var languages = query.Language.Select(l => English("Other", l)).ToList();
                list = list.Where(p => languages.Any(l => string.Equals(l, Str(p, "Language"), StringComparison.OrdinalIgnoreCase)));
            }
            if (!string.IsNullOrWhiteSpace(query.Search))
            {
                var term = query.Search.Trim();
                list = list.Where(p => new[] { "Title", "Author", "Publisher", "ISBN" }.Any(f => (Str(p, f) ?? "").IndexOf(term, StringComparison.OrdinalIgnoreCase) >= 0)
                    || (Str(Genre(p), "en") ?? "").IndexOf(term, StringComparison.OrdinalIgnoreCase) >= 0);
            }
            if (!string.IsNullOrWhiteSpace(query.package) && PackKinds.ContainsKey(query.package))
                list = list.Where(p => InPackOfKind(p, PackKinds[query.package]));

            var byPrice = query.Categories != null && query.Categories.Count > 0
                && query.Categories.All(c => c != null && CategoryNames.TryGetValue(c, out var id) && id == "152");
            Func<JsonObject, decimal> priceKey = p => byPrice ? Dec(p, "SalePrice") : 0;
            var ordered = sort == "a"
                ? list.OrderBy(priceKey).ThenBy(p => Str(p, "Fromdate"), StringComparer.Ordinal).ThenBy(p => Str(p, "ID"), StringComparer.Ordinal)
                : list.OrderByDescending(priceKey).ThenByDescending(p => Str(p, "Fromdate"), StringComparer.Ordinal).ThenByDescending(p => Str(p, "ID"), StringComparer.Ordinal);
            return ordered.ToList();
        }

        public List<JsonObject> Newest(int count)
        {
            return Products.OrderByDescending(p => Str(p, "Fromdate"), StringComparer.Ordinal).Take(count).ToList();
        }

        public List<JsonObject> BestSelling(IEnumerable<JsonObject> products, int count)
        {
            return products.OrderByDescending(p => Int(p, "Sales")).ThenBy(p => Str(p, "ID"), StringComparer.Ordinal).Take(count).ToList();
        }

        /// <summary>
        /// The detail page's sliders: Related (same category and genre, best selling first), Series (the
        /// other parts of a book series) and BackNumbers (earlier issues of a magazine or journal, newest
        /// first).
        /// </summary>
        public JsonObject Related(JsonObject product, string origin)
        {
            var series = Str(product, "Series");
            var sameSeries = Products.Where(p => p != product && series != null && Str(p, "Series") == series).ToList();
            var related = BestSelling(Products.Where(p => p != product && !sameSeries.Contains(p)
                && Str(p, "Category") == Str(product, "Category") && Str(p, "GenreID") == Str(product, "GenreID")), 10);
            var periodical = Str(product, "Category") != "152";
            var backNumbers = periodical
                ? sameSeries.Where(p => string.CompareOrdinal(Str(p, "Fromdate"), Str(product, "Fromdate")) < 0)
                    .OrderByDescending(p => Str(p, "Fromdate"), StringComparer.Ordinal)
                    .Select(p => (JsonNode)new JsonObject { ["BackIssueDate"] = Str(p, "Fromdate"), ["Magazine"] = Render(p, origin) }).ToArray()
                : new JsonNode[0];
            return new JsonObject
            {
                ["Related"] = RenderAll(related, origin),
                ["Series"] = RenderAll(periodical ? new List<JsonObject>() : sameSeries.OrderBy(p => Str(p, "Fromdate"), StringComparer.Ordinal), origin),
                ["BackNumbers"] = new JsonArray(backNumbers)
            };
        }

        /// <summary>Titles, authors, publishers and genre names, each once, in the order of the catalogue.</summary>
        public List<string> Suggestions()
        {
            var words = new List<string>();
            foreach (var p in Products)
                words.AddRange(new[] { Str(p, "Title"), Str(p, "Author"), Str(p, "Publisher"), Str(Genre(p), "en") });
            return words.Where(w => !string.IsNullOrWhiteSpace(w)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>The filter lists of one language ("en" or "my"), in the shape of the DataLib's MasterData.</summary>
        public JsonObject MasterData(string language)
        {
            var genres = new JsonObject();
            foreach (var category in new[] { "117", "119", "152" })
                genres[category] = new JsonArray(Genres.Where(g => Str(g, "Category") == category).Select(g => (JsonNode)Str(g, language)).ToArray());
            return new JsonObject
            {
                ["Genres"] = genres,
                ["Price"] = root["Price"][language].DeepClone(),
                ["Categories"] = root["Categories"][language].DeepClone(),
                ["Plans"] = root["Plans"][language].DeepClone(),
                ["Other"] = root["Other"][language].DeepClone()
            };
        }
    }
}
