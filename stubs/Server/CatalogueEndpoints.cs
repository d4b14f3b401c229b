// Part of the stand-in for the app's web server (see Program.cs): the catalogue side of the main API
// (EBooksAPI/apiV1/index.php/...): promotions and their groups, banners, listing, details, related products,
// ranks, suggestions, master data, packs, the promotional pop-up, static pages and the app version. Every
// answer is computed from Data/catalogue.json in the JSON shape of the DataLib model its caller reads. At the
// root it also serves the app's APK (a blank placeholder) and the preview's web reader page (from Data/books).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace CALLENEX.Server
{
    internal static class CatalogueEndpoints
    {
        // A 1x1 image served for every cover, banner and pop-up picture.
        private static readonly byte[] Cover = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");

        // An empty zip archive: what is served for the app's APK.
        private static readonly byte[] Apk = new byte[] { 0x50, 0x4B, 5, 6, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0, 0 };

        private static string Today => DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        private static bool Running(JsonObject o, string from, string to)
        {
            return string.CompareOrdinal(Catalogue.Str(o, from), Today) <= 0 && string.CompareOrdinal(Catalogue.Str(o, to), Today) >= 0;
        }

        public static void Map(RouteGroupBuilder api, IEndpointRouteBuilder root, ServerContext server)
        {
            var catalogue = server.Catalogue;

            root.MapGet("/covers/{name}", (string name) => Results.Bytes(Cover, "image/png"));

            // Promotion 0 is the list of running promotions (List<Promotions>); any other id gives the
            // products of that promotion (List<ProductBook>).
            api.MapGet("promotionsdata/{id}", (string id, HttpRequest request) =>
            {
                var origin = ServerContext.Origin(request);
                var running = catalogue.Promotions.Where(p => Running(p, "Fromdate", "ToDate")).ToList();
                if (id == "0")
                    return Results.Json(new JsonArray(running.Select(p => (JsonNode)Promotion(catalogue, p, origin)).ToArray()));
                var promotion = running.FirstOrDefault(p => Catalogue.Str(p, "Id") == id);
                return Results.Json(promotion == null ? new JsonArray() : catalogue.RenderAll(PromotionProducts(catalogue, promotion), origin));
            });

            api.MapGet("GetAllGroupsForPromotion/{id}", (string id, HttpRequest request) =>
            {
                var promotion = catalogue.Promotions.FirstOrDefault(p => Catalogue.Str(p, "Id") == id && Running(p, "Fromdate", "ToDate"));
                return Results.Json(promotion == null ? new JsonArray() : new JsonArray(Promotion(catalogue, promotion, ServerContext.Origin(request))));
            });

            api.MapGet("GetAllProductsForGroup/{id}", (string id, HttpRequest request) =>
            {
                var group = catalogue.Groups.FirstOrDefault(g => Catalogue.Str(g, "ID") == id);
                if (group == null) return Results.Json(new JsonArray());
                var origin = ServerContext.Origin(request);
                var products = GroupProducts(catalogue, group);
                return Results.Json(new JsonArray(new JsonObject
                {
                    ["Id"] = id,
                    ["Group_title"] = Catalogue.Str(group, "Title"),
                    ["Thumbnail"] = Catalogue.Image(origin, "covers/group-" + id + ".png"),
                    ["ProductCount"] = products.Count,
                    ["Products"] = catalogue.RenderAll(products, origin)
                }));
            });

            api.MapGet("get_latest_products", (HttpRequest request) =>
                Results.Json(Feature(catalogue, "0", "New", catalogue.Newest(10), ServerContext.Origin(request))));

            api.MapGet("get_top_selling_products", (HttpRequest request) =>
                Results.Json(Feature(catalogue, "1", "Bestsellers", catalogue.BestSelling(catalogue.Products, 10), ServerContext.Origin(request))));

            // staticpage/banner gives the banners of every device (the caller keeps its own); other
            // names give that page as a List<StaticContent>.
            api.MapGet("staticpage/{name}", (string name, HttpRequest request) =>
            {
                var origin = ServerContext.Origin(request);
                if (name.Equals("banner", StringComparison.OrdinalIgnoreCase))
                {
                    return Results.Json(new JsonArray(catalogue.Banners.Select(b =>
                    {
                        var banner = b.DeepClone().AsObject();
                        banner["Image"] = Catalogue.Image(origin, Catalogue.Str(b, "Image"));
                        return (JsonNode)banner;
                    }).ToArray()));
                }
                var page = catalogue.StaticPages.FirstOrDefault(p => string.Equals(Catalogue.Str(p, "Name"), name, StringComparison.OrdinalIgnoreCase));
                if (page == null) return Results.NotFound();
                return Results.Json(new JsonArray(new JsonObject
                {
                    ["Id"] = page["Id"].DeepClone(),
                    ["Title"] = Catalogue.Str(page, "Title"),
                    ["Content"] = Catalogue.Str(page, "Content"),
                    ["Link"] = origin + "EBooksAPI/apiV1/index.php/staticpage/" + Catalogue.Str(page, "Name"),
                    ["ContentType"] = Catalogue.Str(page, "ContentType")
                }));
            });

            api.MapGet("get_promotional_popup", (HttpRequest request) =>
            {
                var origin = ServerContext.Origin(request);
                return Results.Json(new JsonObject
                {
                    ["Products"] = new JsonArray(catalogue.Popups.Select(p =>
                    {
                        var popup = p.DeepClone().AsObject();
                        popup["ImageLink"] = Catalogue.Image(origin, Catalogue.Str(p, "ImageLink"));
                        popup["Status"] = Running(p, "StartDate", "EndDate") ? 1 : 0;
                        popup["isAlreadyShown"] = false;
                        return (JsonNode)popup;
                    }).ToArray())
                });
            });

            api.MapGet("get_device_version/{platform}", (string platform) =>
            {
                var known = string.Equals(platform, Catalogue.Str(catalogue.AppVersion, "device_name"), StringComparison.OrdinalIgnoreCase);
                var row = known
                    ? catalogue.AppVersion.DeepClone().AsObject()
                    : new JsonObject { ["device_name"] = platform, ["device_version"] = "", ["is_mandatory"] = "0", ["msg"] = "No version is published for this platform." };
                row["error"] = known ? 1 : 0;
                return Results.Json(new JsonObject { ["Result"] = new JsonArray(row) });
            });

            // The published app's APK (the path of MainActivity's update address): a blank placeholder, an empty archive.
            root.MapGet("/books-app.apk", () => Results.Bytes(Apk, "application/vnd.android.package-archive"));

            // The preview's web reader (PreviewActivity's address): the product's book in its plainest form, the
            // first chapter of its book folder as a page, or the PDF itself.
            root.MapGet("/ereader/", (string bookId) =>
            {
                var product = catalogue.Product(bookId ?? "");
                var folder = product == null || Catalogue.Extension(product) == null ? null : Path.Combine(server.BooksFolder, Catalogue.Extension(product));
                var file = folder == null ? null : FirstChapter(folder);
                if (file == null) return Results.NotFound();
                return Results.File(file, file.EndsWith(".pdf", StringComparison.Ordinal) ? "application/pdf" : "text/html; charset=utf-8");
            });

            api.MapGet("masterdata_v2/{language}", (string language) =>
                language == "en" || language == "my" ? Results.Json(catalogue.MasterData(language)) : Results.NotFound());

            // The listing: filters of the PostProducts body, then sort (books alone by price, "a" low to
            // high; others by date, "a" oldest first), then offset and limit. Answers
            // List<ProductBookHolder> with one holder.
            api.MapPost("products_v2/{offset}/{limit}/{sort}", async (string offset, string limit, string sort, HttpRequest request) =>
            {
                ProductQuery query;
                try
                {
                    query = await JsonSerializer.DeserializeAsync<ProductQuery>(request.Body, new JsonSerializerOptions { PropertyNameCaseInsensitive = true }) ?? new ProductQuery();
                }
                catch (JsonException)
                {
                    return Results.BadRequest();
                }
                if (!int.TryParse(offset, out var skip) || !int.TryParse(limit, out var take) || skip < 0 || take < 0)
                    return Results.BadRequest();
                var found = catalogue.Query(query, sort);
                return Results.Json(new JsonArray(new JsonObject
                {
                    ["total_records"] = found.Count.ToString(CultureInfo.InvariantCulture),
                    ["Products"] = catalogue.RenderAll(found.Skip(skip).Take(take), ServerContext.Origin(request))
                }));
            });

            api.MapGet("get_product_details/{id}", (string id, HttpRequest request) =>
            {
                var product = catalogue.Product(id);
                return Results.Json(product == null ? new JsonArray() : new JsonArray(catalogue.Render(product, ServerContext.Origin(request))));
            });

            api.MapGet("relatedproducts/{id}", (string id, HttpRequest request) =>
            {
                var product = catalogue.Product(id);
                return Results.Json(product == null ? new JsonArray() : new JsonArray(catalogue.Related(product, ServerContext.Origin(request))));
            });

            // The genre may be given by its id or its English name.
            api.MapGet("get_product_rank/{category}/{genre}/{id}", (string category, string genre, string id) =>
            {
                var product = catalogue.Product(id);
                var productGenre = product == null ? null : catalogue.Genre(product);
                var matches = product != null && Catalogue.Str(product, "Category") == category
                    && (Catalogue.Str(productGenre, "Id") == genre || string.Equals(Catalogue.Str(productGenre, "en"), genre, StringComparison.OrdinalIgnoreCase));
                var row = matches
                    ? new JsonObject
                    {
                        ["Error"] = 0, ["genre_en"] = Catalogue.Str(productGenre, "en"), ["genre_my"] = Catalogue.Str(productGenre, "my"),
                        ["Product_id"] = int.Parse(id, CultureInfo.InvariantCulture), ["Rank"] = catalogue.Rank(product), ["Msg"] = "Rank found."
                    }
                    : new JsonObject { ["Error"] = 1, ["Product_id"] = int.TryParse(id, out var n) ? n : 0, ["Rank"] = 0, ["Msg"] = "The product is not in this category and genre." };
                return Results.Json(new JsonObject { ["Result"] = new JsonArray(row) });
            });

            // The whole list is sent, whatever the slot holds: the app keeps it and filters as the
            // reader types.
            api.MapGet("search_suggestion/{term?}", () => Results.Json(new JsonObject
            {
                ["Result"] = new JsonArray(new JsonObject
                {
                    ["Id"] = 1,
                    ["suggestions"] = new JsonArray(catalogue.Suggestions().Select(s => (JsonNode)s).ToArray())
                }),
                ["Id"] = 1
            }));

            // The magazine packs (List<MagazinePackageHolder>); the trial is offered to a number that has
            // not subscribed to the pack before.
            api.MapGet("packages/magazine/{phone?}", (string phone, HttpRequest request) =>
            {
                var origin = ServerContext.Origin(request);
                var user = server.Store.UserByMobile(phone);
                return Results.Json(new JsonArray(catalogue.Packs.Where(p => Catalogue.Str(p, "Kind") == "magazine").Select(p => (JsonNode)new JsonObject
                {
                    ["Id"] = Catalogue.Str(p, "Id"),
                    ["package_title"] = Catalogue.Str(p, "package_title"),
                    ["package_description"] = Catalogue.Str(p, "package_description"),
                    ["package_amount"] = Catalogue.Str(p, "package_amount"),
                    ["price_daily"] = Catalogue.Str(p, "price_daily"),
                    ["package_period"] = Catalogue.Str(p, "package_period"),
                    ["package_trial"] = Catalogue.Int(p, "package_trail_days") > 0 && !server.Store.TrialUsed(user, Catalogue.Str(p, "Id")) ? "1" : "0",
                    ["package_trail_days"] = Catalogue.Str(p, "package_trail_days"),
                    ["packCount"] = catalogue.PackProducts(Catalogue.Str(p, "Id")).Count(),
                    ["Fromdate"] = Catalogue.Str(p, "Fromdate"),
                    ["ToDate"] = Catalogue.Str(p, "ToDate"),
                    ["Category"] = Catalogue.Str(p, "Category"),
                    ["package_status"] = Running(p, "Fromdate", "ToDate") ? "1" : "0",
                    ["delete_status"] = "0",
                    ["Products"] = catalogue.RenderAll(catalogue.PackProducts(Catalogue.Str(p, "Id")), origin)
                }).ToArray()));
            });

            api.MapGet("packages_phase4_bookpack", (HttpRequest request) => Results.Json(BookPack(catalogue, ServerContext.Origin(request))));
            api.MapGet("packages_phase4_journalpack/{phone?}", (HttpRequest request) => Results.Json(JournalPack(catalogue, ServerContext.Origin(request))));

            // {0} is the group of a book pack row; the caller fills no other slot, so anything after it
            // is ignored.
            api.MapGet("GetAllBookPackProductsForGroup/{**slots}", (string slots, HttpRequest request) =>
            {
                var id = (slots ?? "").Split('/')[0];
                var group = catalogue.Groups.FirstOrDefault(g => Catalogue.Str(g, "ID") == id);
                var pack = catalogue.Packs.FirstOrDefault(p => Catalogue.Str(p, "Kind") == "book");
                if (group == null || pack == null) return Results.Json(new JsonArray());
                var item = GroupItem(catalogue, group, pack, ServerContext.Origin(request));
                item["Products"] = catalogue.RenderAll(GroupProducts(catalogue, group), ServerContext.Origin(request));
                return Results.Json(new JsonArray(item));
            });
        }

        private static List<JsonObject> GroupProducts(Catalogue catalogue, JsonObject group)
        {
            return Catalogue.Strings(group, "ProductIds").Select(catalogue.Product).Where(p => p != null).ToList();
        }

        private static List<JsonObject> PromotionProducts(Catalogue catalogue, JsonObject promotion)
        {
            var ids = Catalogue.Strings(promotion, "ProductIds");
            foreach (var groupId in Catalogue.Strings(promotion, "GroupIds"))
                ids.AddRange(catalogue.Groups.Where(g => Catalogue.Str(g, "ID") == groupId).SelectMany(g => Catalogue.Strings(g, "ProductIds")));
            return ids.Distinct().Select(catalogue.Product).Where(p => p != null).ToList();
        }

        /// <summary>A promotion in the shape of the DataLib's Promotions: its products, or its groups.</summary>
        private static JsonObject Promotion(Catalogue catalogue, JsonObject promotion, string origin)
        {
            var isGroup = Catalogue.Int(promotion, "IsGroup");
            var groups = Catalogue.Strings(promotion, "GroupIds")
                .Select(id => catalogue.Groups.FirstOrDefault(g => Catalogue.Str(g, "ID") == id)).Where(g => g != null)
                .Select(g => (JsonNode)new JsonObject
                {
                    ["ID"] = Catalogue.Int(g, "ID"),
                    ["Title"] = Catalogue.Str(g, "Title"),
                    ["Thumbnail"] = Catalogue.Image(origin, "covers/group-" + Catalogue.Str(g, "ID") + ".png"),
                    ["IsGroup"] = true
                }).ToArray();
            var products = catalogue.RenderAll(PromotionProducts(catalogue, promotion), origin);
            // Each product's offer in the promotion ends with the promotion (the app drops products past their Todate).
            foreach (var product in products) product["Todate"] = Catalogue.Str(promotion, "ToDate");
            return new JsonObject
            {
                ["Id"] = Catalogue.Str(promotion, "Id"),
                ["Title"] = Catalogue.Str(promotion, "Title"),
                // The home rows show a promotion under its package_title.
                ["package_title"] = Catalogue.Str(promotion, "Title"),
                ["packCount"] = products.Count,
                ["Fromdate"] = Catalogue.Str(promotion, "Fromdate"),
                ["ToDate"] = Catalogue.Str(promotion, "ToDate"),
                ["IsGroup"] = isGroup,
                ["Products"] = isGroup == 1 ? new JsonArray() : products,
                ["Groups"] = new JsonArray(groups)
            };
        }

        /// <summary>
        /// A book folder's first chapter: an EPUB's first spine item (through META-INF/container.xml and its
        /// package), a fixed-layout book's first page in Configuration.xml, or a PDF book's book.pdf; null when none.
        /// </summary>
        private static string FirstChapter(string folder)
        {
            var container = Path.Combine(folder, "META-INF", "container.xml");
            var configuration = Path.Combine(folder, "Configuration.xml");
            string file = null;
            if (File.Exists(container))
            {
                var package = Path.Combine(folder, XDocument.Load(container).Descendants().First(e => e.Name.LocalName == "rootfile").Attribute("full-path").Value);
                var opf = XDocument.Load(package);
                var first = opf.Descendants().First(e => e.Name.LocalName == "itemref").Attribute("idref").Value;
                var item = opf.Descendants().First(e => e.Name.LocalName == "item" && (string)e.Attribute("id") == first);
                file = Path.Combine(Path.GetDirectoryName(package), item.Attribute("href").Value);
            }
            else if (File.Exists(configuration))
                file = Path.Combine(folder, XDocument.Load(configuration).Descendants("FileName").First().Value);
            else
                file = Path.Combine(folder, "book.pdf");
            return File.Exists(file) ? file : null;
        }

        private static JsonObject Feature(Catalogue catalogue, string id, string title, List<JsonObject> products, string origin)
        {
            return new JsonObject
            {
                ["Id"] = id, ["Title"] = title, ["packCount"] = products.Count, ["IsGroup"] = 0,
                ["Products"] = catalogue.RenderAll(products, origin), ["Groups"] = new JsonArray()
            };
        }

        private static JsonObject PackDetails(Catalogue catalogue, JsonObject pack, string origin)
        {
            var id = Catalogue.Str(pack, "Id");
            return new JsonObject
            {
                ["Pack_details"] = new JsonObject
                {
                    ["Id"] = id,
                    ["package_title"] = Catalogue.Str(pack, "package_title"),
                    ["package_amount"] = Catalogue.Str(pack, "package_amount"),
                    ["price_daily"] = Catalogue.Str(pack, "price_daily"),
                    ["package_period"] = Catalogue.Str(pack, "package_period"),
                    ["package_trial"] = Catalogue.Int(pack, "package_trail_days") > 0 ? 1 : 0,
                    ["package_trail_days"] = Catalogue.Str(pack, "package_trail_days"),
                    ["packCount"] = catalogue.PackProducts(id).Count(),
                    ["Fromdate"] = Catalogue.Str(pack, "Fromdate"),
                    ["ToDate"] = Catalogue.Str(pack, "ToDate"),
                    ["Category"] = Catalogue.Str(pack, "Category"),
                    ["pack_cover"] = Catalogue.Image(origin, "covers/pack-" + id + ".png")
                }
            };
        }

        private static JsonObject GroupItem(Catalogue catalogue, JsonObject group, JsonObject pack, string origin)
        {
            var id = Catalogue.Int(group, "ID");
            return new JsonObject
            {
                ["ID"] = id,
                ["Title"] = Catalogue.Str(group, "Title"),
                ["Thumbnail"] = Catalogue.Image(origin, "covers/group-" + id + ".png"),
                ["gp_sg_productId"] = string.Join(",", Catalogue.Strings(group, "ProductIds")),
                ["gp_sg_yn"] = 1,
                ["is_a_gp_or_sg"] = 1,
                ["gp_sg_pack"] = Catalogue.Int(pack, "Id"),
                ["Group_title"] = Catalogue.Str(group, "Title"),
                ["Products"] = null,
                ["ProductCount"] = GroupProducts(catalogue, group).Count
            };
        }

        private static JsonObject Row(string section, JsonArray items)
        {
            return new JsonObject { ["pack_section"] = section, ["group_id"] = 0, ["master_gp_id"] = null, ["items"] = items, ["group_items"] = null, ["genre_title_row"] = null };
        }

        /// <summary>The book pack (Bookpack): newest and best-selling books and magazines of the pack, then its group rows.</summary>
        private static JsonObject BookPack(Catalogue catalogue, string origin)
        {
            var pack = catalogue.Packs.First(p => Catalogue.Str(p, "Kind") == "book");
            var products = catalogue.PackProducts(Catalogue.Str(pack, "Id")).ToList();
            var books = products.Where(p => Catalogue.Str(p, "Category") == "152").ToList();
            var magazines = products.Where(p => Catalogue.Str(p, "Category") == "117").ToList();
            var newest = new Func<List<JsonObject>, IEnumerable<JsonObject>>(list => list.OrderByDescending(p => Catalogue.Str(p, "Fromdate"), StringComparer.Ordinal).Take(10));
            var rows = new List<JsonNode>
            {
                Row("new_books", catalogue.RenderAll(newest(books), origin)),
                Row("new_magazine", catalogue.RenderAll(newest(magazines), origin)),
                Row("ranking_book", catalogue.RenderAll(catalogue.BestSelling(books, 10), origin)),
                Row("ranking_magazine", catalogue.RenderAll(catalogue.BestSelling(magazines, 10), origin))
            };
            foreach (var master in (pack["MasterGroups"] as JsonArray ?? new JsonArray()).Select(m => m.AsObject()))
            {
                var row = Row(Catalogue.Str(master, "Title"), null);
                row["master_gp_id"] = Catalogue.Int(master, "master_gp_id");
                row["group_id"] = Catalogue.Int(master, "master_gp_id");
                row["group_items"] = new JsonArray(Catalogue.Strings(master, "GroupIds")
                    .Select(id => catalogue.Groups.FirstOrDefault(g => Catalogue.Str(g, "ID") == id)).Where(g => g != null)
                    .Select(g => (JsonNode)GroupItem(catalogue, g, pack, origin)).ToArray());
                rows.Add(row);
            }
            return new JsonObject
            {
                ["package_data_json"] = new JsonObject
                {
                    ["pack_desc"] = new JsonArray(PackDetails(catalogue, pack, origin)),
                    ["pack_rows"] = new JsonArray(rows.ToArray())
                }
            };
        }

        /// <summary>The journal pack (Bookpack): a ranking row, then one row per genre of its journals.</summary>
        private static JsonObject JournalPack(Catalogue catalogue, string origin)
        {
            var pack = catalogue.Packs.First(p => Catalogue.Str(p, "Kind") == "journal");
            var journals = catalogue.PackProducts(Catalogue.Str(pack, "Id")).ToList();
            var ranking = Row("ranking_journal", null);
            ranking["genre_title_row"] = new JsonArray(new JsonObject
            {
                ["pack_section"] = "ranking_journal", ["geners_subrows"] = null, ["items"] = catalogue.RenderAll(catalogue.BestSelling(journals, 10), origin)
            });
            var rows = new List<JsonNode> { ranking };
            foreach (var genre in journals.Select(catalogue.Genre).Distinct().Where(g => g != null))
            {
                var inGenre = journals.Where(j => catalogue.Genre(j) == genre).OrderByDescending(j => Catalogue.Str(j, "Fromdate"), StringComparer.Ordinal);
                var row = Row(Catalogue.Str(genre, "en"), null);
                row["genre_title_row"] = new JsonArray(new JsonObject
                {
                    ["pack_section"] = Catalogue.Str(genre, "en"),
                    ["geners_subrows"] = new JsonArray(new JsonObject
                    {
                        ["genre_id"] = Catalogue.Int(genre, "Id"), ["title_heading"] = Catalogue.Str(genre, "en"), ["items"] = catalogue.RenderAll(inGenre, origin)
                    }),
                    ["items"] = null
                });
                rows.Add(row);
            }
            return new JsonObject
            {
                ["package_data_json"] = new JsonObject
                {
                    ["pack_desc"] = new JsonArray(PackDetails(catalogue, pack, origin)),
                    ["pack_rows"] = new JsonArray(rows.ToArray())
                }
            };
        }
    }
}
