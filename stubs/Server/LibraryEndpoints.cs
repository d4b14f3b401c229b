// Part of the stand-in for the app's web server (see Program.cs): each user's library. My books, free
// products, read access, the wishlist, book downloads (a zip made at request time from a folder in Data/books,
// served from this same server) and the pack contents of a subscriber on the main API; bookmarks and highlights
// (with notes) on the reader API (API/...).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace CALLENEX.Server
{
    internal static class LibraryEndpoints
    {
        /// <summary>A product the user may read: owned and not expired (nor suspended), free, or in a pack the user subscribes to.</summary>
        public static bool HasAccess(ServerContext server, User user, JsonObject product)
        {
            if (product == null) return false;
            if (Catalogue.IsFree(product)) return true;
            var owned = server.Store.Owned(user).Where(o => o.Readable).Select(o => o.ProductId).ToList();
            return owned.Contains(Catalogue.Str(product, "ID")) || Catalogue.Strings(product, "Packs").Any(owned.Contains);
        }

        /// <summary>The book's folder in Data/books as a zip; a "book.pdf" in it is named {productId}.pdf.</summary>
        public static byte[] Zip(ServerContext server, JsonObject product)
        {
            var folder = Path.Combine(server.BooksFolder, Catalogue.Extension(product));
            var id = Catalogue.Str(product, "ID");
            using (var memory = new MemoryStream())
            {
                using (var zip = new ZipArchive(memory, ZipArchiveMode.Create, true))
                {
                    foreach (var file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => Path.GetFileName(f) != "mimetype").ThenBy(f => f, StringComparer.Ordinal))
                    {
                        var name = Path.GetRelativePath(folder, file).Replace('\\', '/');
                        if (name == "book.pdf") name = id + ".pdf";
                        var entry = zip.CreateEntry(name, name == "mimetype" ? CompressionLevel.NoCompression : CompressionLevel.Optimal);
                        using (var target = entry.Open())
                        using (var source = File.OpenRead(file))
                            source.CopyTo(target);
                    }
                }
                return memory.ToArray();
            }
        }

        private static string Time(DateTime? time)
        {
            return time.HasValue ? Store.Now(time.Value) : null;
        }

        /// <summary>One entry of my books in the shape of the DataLib's MyProduct.</summary>
        private static JsonObject MyProduct(ServerContext server, User user, OwnedItem item, string origin)
        {
            var catalogue = server.Catalogue;
            var product = catalogue.Product(item.ProductId);
            var pack = catalogue.Pack(item.ProductId);
            return new JsonObject
            {
                ["productID"] = int.Parse(item.ProductId, CultureInfo.InvariantCulture),
                ["Product_Pack_ID"] = item.ProductId,
                ["Product_Pack_Title"] = product != null ? Catalogue.Str(product, "Title") : Catalogue.Str(pack, "package_title"),
                ["Product_Pack_Category"] = product != null ? Catalogue.Str(product, "Category") : Catalogue.Str(pack, "Category"),
                ["Author"] = Catalogue.Str(product, "Author"),
                ["Purchasetype"] = item.Purchasetype,
                ["Thumbnail"] = Catalogue.Image(origin, "covers/" + (product != null ? "" : "pack-") + item.ProductId + ".png"),
                ["sub_frequency"] = item.SubFrequency,
                ["StartDate"] = Store.Now(item.StartDate),
                ["EndDate"] = Store.Now(item.EndDate),
                ["LastRead"] = Time(server.Store.LastRead(user, item.ProductId)),
                ["Product_Availability"] = "1",
                ["Content_Access"] = item.Readable ? "1" : "0",
                ["Downloadurl"] = "",
                ["Extension"] = product != null ? Catalogue.Extension(product) : "",
                ["BKYear"] = Catalogue.Str(product, "BKYear"),
                ["BKMonth"] = Catalogue.Str(product, "BKMonth"),
                ["BKVolume"] = Catalogue.Str(product, "BKVolume"),
                ["BKIssue"] = Catalogue.Str(product, "BKIssue"),
                ["TransactionDate"] = Store.Now(item.StartDate),
                ["PaymentStatus"] = "1",
                ["Subscribe_Status"] = item.SubscribeStatus,
                ["Message"] = "",
                ["ponid"] = item.Ponid,
                ["price"] = item.Price,
                ["Genre"] = product != null ? Catalogue.Str(catalogue.Genre(product), "en") : "",
                ["last_download_read"] = Time(server.Store.LastDownload(user, item.ProductId)),
                ["filesize"] = ""
            };
        }

        /// <summary>A wishlist entry (ProductBook); a pack stands as a product of its own category.</summary>
        private static JsonObject Wish(ServerContext server, string id, DateTime added, string origin)
        {
            var product = server.Catalogue.Product(id);
            JsonObject row;
            if (product != null)
            {
                row = server.Catalogue.Render(product, origin);
            }
            else
            {
                var pack = server.Catalogue.Pack(id);
                row = new JsonObject
                {
                    ["ID"] = id, ["Title"] = Catalogue.Str(pack, "package_title"), ["Category"] = Catalogue.Str(pack, "Category"),
                    ["Thumbnail"] = Catalogue.Image(origin, "covers/pack-" + id + ".png"), ["Excerpt"] = Catalogue.Str(pack, "package_description"),
                    ["RegularPrice"] = Catalogue.Str(pack, "package_amount"), ["SalePrice"] = Catalogue.Str(pack, "package_amount"),
                    ["ActuaLSalePrice"] = Catalogue.Dec(pack, "package_amount").ToString("0.00", CultureInfo.InvariantCulture), ["InPackage"] = null
                };
            }
            row["WishlistAddedDate"] = Store.Now(added);
            return row;
        }

        private static async Task<List<JsonObject>> ReadList(HttpRequest request)
        {
            try
            {
                var node = await JsonNode.ParseAsync(request.Body);
                return (node as JsonArray)?.OfType<JsonObject>().ToList();
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static void Map(RouteGroupBuilder api, RouteGroupBuilder reader, IEndpointRouteBuilder root, ServerContext server)
        {
            var store = server.Store;
            var catalogue = server.Catalogue;
            Func<HttpRequest, string, User> signedIn = (request, userId) =>
            {
                var user = store.UserByToken(ServerContext.Token(request));
                return user != null && user.Id == userId ? user : null;
            };

            api.MapGet("mybooks/{userId}", (string userId, HttpRequest request) =>
            {
                var user = signedIn(request, userId);
                if (user == null) return Results.Unauthorized();
                var origin = ServerContext.Origin(request);
                return Results.Json(new JsonArray(store.Owned(user).OrderByDescending(o => o.StartDate).Select(o => (JsonNode)MyProduct(server, user, o, origin)).ToArray()));
            });

            // The caller (a pack's contents) reads code 1 as removed.
            api.MapGet("remove_product_from_my_books/{userId}/{productId}", (string userId, string productId, HttpRequest request) =>
            {
                var user = signedIn(request, userId);
                if (user == null) return AccountEndpoints.TokenNotFound();
                // An item of a pack the user holds is in the user's books through the pack, as the pack's contents list it.
                var inHeldPack = Catalogue.Strings(catalogue.Product(productId), "Packs").Any(packId => store.FindOwned(user, packId)?.Readable == true);
                return store.RemoveOwned(user, productId) || inHeldPack
                    ? AccountEndpoints.Response(1, 1, "The product was removed from My Books.")
                    : AccountEndpoints.Response(0, 404, "The product is not in My Books.");
            });

            // The caller reads error 1 as a failure here, anything else shows msg.
            api.MapGet("addfreeproduct/{userId}/{productId}/{purchaseType}/{price}", (string userId, string productId) =>
            {
                var user = store.UserById(userId);
                var product = catalogue.Product(productId);
                if (user == null) return AccountEndpoints.Response(1, 404, "Unknown user.");
                if (product == null || !Catalogue.IsFree(product)) return AccountEndpoints.Response(1, 400, "This product is not free.");
                if (store.FindOwned(user, productId) == null)
                    store.AddOwned(user, new OwnedItem { ProductId = productId, Purchasetype = "4", StartDate = DateTime.Now, EndDate = DateTime.Now.AddYears(100) });
                return AccountEndpoints.Response(0, 200, "The product is in My Books.");
            });

            api.MapGet("CheckIfUserHasReadAccess/{userId}/{productId}", (string userId, string productId) =>
            {
                var user = store.UserById(userId);
                var access = user != null && HasAccess(server, user, catalogue.Product(productId));
                return Results.Json(new JsonObject
                {
                    ["Result"] = new JsonArray(new JsonObject { ["Content_Access"] = access ? 1 : 0, ["Msg"] = access ? "Read access granted." : "No read access." })
                });
            });

            // callType "0" adds (error 1: already there or unknown), "1" removes (error 1: removed),
            // "2" lists (List<ProductBook>, product id "0").
            api.MapGet("wishlist/{callType}/{userId}/{productId}", (string callType, string userId, string productId, HttpRequest request) =>
            {
                var user = signedIn(request, userId);
                if (user == null) return Results.Unauthorized();
                var known = catalogue.Product(productId) != null || catalogue.Pack(productId) != null;
                switch (callType)
                {
                    case "0":
                        return known && store.AddWish(user, productId)
                            ? AccountEndpoints.Response(0, 200, "Added to the wishlist.")
                            : AccountEndpoints.Response(1, 409, known ? "Already in the wishlist." : "Unknown product.");
                    case "1":
                        return store.RemoveWish(user, productId)
                            ? AccountEndpoints.Response(1, 200, "Removed from the wishlist.")
                            : AccountEndpoints.Response(0, 404, "Not in the wishlist.");
                    case "2":
                        var origin = ServerContext.Origin(request);
                        return Results.Json(new JsonArray(store.Wishes(user).Select(w => (JsonNode)Wish(server, w.Key, w.Value, origin)).ToArray()));
                    default:
                        return Results.BadRequest();
                }
            });

            // The address answered is on this server, as the request reached it.
            api.MapGet("downloadebook/{userId}/{productId}", (string userId, string productId, HttpRequest request) =>
            {
                var user = signedIn(request, userId);
                if (user == null) return AccountEndpoints.TokenNotFound();
                var product = catalogue.Product(productId);
                if (product == null || Catalogue.Extension(product) == null)
                    return AccountEndpoints.Response(0, 404, "No file for this product.");
                if (!HasAccess(server, user, product))
                    return AccountEndpoints.Response(0, 403, "You do not own this product.");
                var ticket = store.Grant(user, productId);
                return AccountEndpoints.Response(1, 200, "Download ready.", new JsonObject
                {
                    ["file_url"] = ServerContext.Origin(request) + "files/" + ticket + "/" + productId + ".zip",
                    ["extension"] = Catalogue.Extension(product),
                    ["filesize"] = Zip(server, product).Length.ToString(CultureInfo.InvariantCulture)
                });
            });

            root.MapGet("/files/{ticket}/{name}", (string ticket, string name) =>
            {
                var product = catalogue.Product(store.GrantedProduct(ticket) ?? "");
                if (product == null || name != Catalogue.Str(product, "ID") + ".zip") return Results.NotFound();
                return Results.File(Zip(server, product), "application/zip", name);
            });

            // The products of a pack the user subscribes to, with the user's read and download times.
            api.MapGet("get_downloaded_read_products/{userId}/{packId}", (string userId, string packId, HttpRequest request) =>
            {
                var user = signedIn(request, userId);
                if (user == null) return Results.Unauthorized();
                var subscribed = store.Owned(user).Any(o => o.ProductId == packId && o.Readable);
                var origin = ServerContext.Origin(request);
                var products = subscribed ? catalogue.PackProducts(packId).ToList() : new List<JsonObject>();
                return Results.Json(new JsonObject
                {
                    ["total_records"] = products.Count.ToString(CultureInfo.InvariantCulture),
                    ["Products"] = new JsonArray(products.Select(p =>
                    {
                        var row = catalogue.Render(p, origin);
                        row["LastRead"] = Time(store.LastRead(user, Catalogue.Str(p, "ID")));
                        row["last_read"] = Time(store.LastRead(user, Catalogue.Str(p, "ID")));
                        row["last_download_read"] = Time(store.LastDownload(user, Catalogue.Str(p, "ID")));
                        return (JsonNode)row;
                    }).ToArray())
                });
            });

            reader.MapPost("bookmarks.php", (string custID, string bookID, HttpRequest request) =>
            {
                var user = signedIn(request, custID);
                return user == null ? Results.Unauthorized() : Results.Json(store.Bookmarks(user, bookID));
            });

            reader.MapPost("savebookmarks.php", async (HttpRequest request) =>
            {
                var user = store.UserByToken(ServerContext.Token(request));
                if (user == null) return Results.Unauthorized();
                var marks = await ReadList(request);
                if (marks == null) return Results.BadRequest();
                store.SaveBookmarks(user, marks);
                return Results.Json(new JsonObject { ["status"] = "success", ["saved"] = marks.Count });
            });

            reader.MapPost("removebookmarks.php", async (HttpRequest request) =>
            {
                var user = store.UserByToken(ServerContext.Token(request));
                if (user == null) return Results.Unauthorized();
                var marks = await ReadList(request);
                if (marks == null) return Results.BadRequest();
                return Results.Json(new JsonObject { ["status"] = "success", ["removed"] = store.RemoveBookmarks(user, marks) });
            });

            reader.MapPost("highlight.php", (string custID, string bookID, HttpRequest request) =>
            {
                var user = signedIn(request, custID);
                return user == null ? Results.Unauthorized() : Results.Json(store.Highlights(user, bookID));
            });

            // The caller counts the save as done only when the body says "success".
            reader.MapPost("savehighlight.php", async (HttpRequest request) =>
            {
                var user = store.UserByToken(ServerContext.Token(request));
                if (user == null) return Results.Unauthorized();
                var pages = await ReadList(request);
                if (pages == null) return Results.Json(new JsonObject { ["status"] = "failed", ["msg"] = "A list of highlight pages is needed." });
                store.SaveHighlights(user, pages);
                return Results.Json(new JsonObject { ["status"] = "success", ["pages"] = pages.Count });
            });
        }
    }
}
