// Part of the stand-in for the app's web server (see Program.cs): the carrier billing of the e-commerce API
// (ecomapi/...). It is a billing stand-in: it answers unpaid. Only when code in the same process has set
// ServerOptions.PaymentsSucceed does an order get a transaction and a payment OTP (printed on this console),
// and does validateOTPAPP put the paid product or pack into the user's books. Answers are the DataLib's
// PaymentResponseModel (error_code 0 = done).
using System;
using System.Globalization;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace CALLENEX.Server
{
    internal static class BillingEndpoints
    {
        private static IResult Payment(int errorCode, string errorDesc, string transId = null)
        {
            return Results.Json(new JsonObject { ["error_code"] = errorCode, ["errorDesc"] = errorDesc, ["transId"] = transId });
        }

        private static IResult Unpaid()
        {
            return Payment(1, "Not paid: carrier billing is not available, nothing was charged.");
        }

        /// <summary>The catalogue price of an order: bought (1), rented (2) or a pack subscribed to (3), monthly or daily ("d").</summary>
        private static string PriceOf(Catalogue catalogue, string productId, string purchaseType, string frequency)
        {
            var product = catalogue.Product(productId);
            var pack = catalogue.Pack(productId);
            switch (purchaseType)
            {
                case "1": return product == null ? null : Catalogue.Str(product, "SalePrice");
                case "2": return product == null || Catalogue.Dec(product, "ListPriceRent") == 0 ? null : Catalogue.Str(product, "ListPriceRent");
                case "3": return pack == null ? null : Catalogue.Str(pack, frequency == "d" ? "price_daily" : "package_amount");
                default: return null;
            }
        }

        private static bool SamePrice(string a, string b)
        {
            return decimal.TryParse(a, NumberStyles.Number, CultureInfo.InvariantCulture, out var x)
                && decimal.TryParse(b, NumberStyles.Number, CultureInfo.InvariantCulture, out var y) && x == y;
        }

        /// <summary>Puts what a paid transaction bought into the user's books.</summary>
        private static void Deliver(ServerContext server, Transaction t)
        {
            var user = server.Store.UserByMobile(t.Mobile);
            var now = DateTime.Now;
            var item = new OwnedItem { ProductId = t.ProductId, Purchasetype = t.PurchaseType, StartDate = now, Ponid = t.Id, Price = t.Price };
            if (t.PurchaseType == "1")
            {
                item.EndDate = now.AddYears(100);
            }
            else if (t.PurchaseType == "2")
            {
                item.EndDate = now.AddDays(Catalogue.Int(server.Catalogue.Product(t.ProductId), "RentDuration"));
            }
            else
            {
                var pack = server.Catalogue.Pack(t.ProductId);
                item.SubFrequency = t.Frequency == "d" ? 2 : 1;
                item.EndDate = t.Frequency == "d" ? now.AddDays(1) : now.AddMonths(Math.Max(1, Catalogue.Int(pack, "package_period")));
                item.SubscribeStatus = "1";
                server.Store.UseTrial(user, t.ProductId);
            }
            server.Store.AddOwned(user, item);
        }

        public static void Map(RouteGroupBuilder ecom, ServerContext server)
        {
            var store = server.Store;

            // Form fields: lang_product, product_id, price, mobile_number, purchase_type, subscription_type,
            // product_thumbnail and, for packs, frequency (m or d).
            ecom.MapPost("placeorderAPP.php", async (HttpRequest request) =>
            {
                if (!server.Options.PaymentsSucceed) return Unpaid();
                if (!request.HasFormContentType) return Payment(2, "The order form is missing.");
                var form = await request.ReadFormAsync();
                var mobile = form["mobile_number"].ToString();
                if (store.UserByMobile(mobile) == null) return Payment(3, "This mobile number has not signed in.");
                var productId = form["product_id"].ToString();
                var purchaseType = form["purchase_type"].ToString();
                var frequency = form["frequency"].ToString();
                // A pack order with no frequency (a renewal) takes the plan whose price it carries.
                if (purchaseType == "3" && frequency == "" && SamePrice(PriceOf(server.Catalogue, productId, purchaseType, "d"), form["price"].ToString())) frequency = "d";
                var price = PriceOf(server.Catalogue, productId, purchaseType, frequency);
                if (price == null) return Payment(4, "This product cannot be bought this way.");
                if (!SamePrice(price, form["price"].ToString())) return Payment(5, "The price does not match the catalogue (" + price + ").");
                var t = store.NewTransaction(mobile, productId, price, purchaseType, frequency);
                Console.WriteLine("Payment OTP for transaction " + t.Id + " (" + mobile + "): " + t.Otp);
                return Payment(0, "An OTP was sent to confirm the payment.", t.Id);
            });

            ecom.MapGet("validateOTPAPP.php", (string transid, string otp) =>
            {
                if (!server.Options.PaymentsSucceed) return Unpaid();
                var t = store.FindTransaction(transid);
                if (t == null) return Payment(6, "Unknown transaction.");
                if (!store.Pay(t, otp)) return Payment(7, "Invalid OTP.", t.Id);
                Deliver(server, t);
                return Payment(0, "Payment successful.", t.Id);
            });

            ecom.MapGet("regenerateOTPAPP.php", (string transid) =>
            {
                if (!server.Options.PaymentsSucceed) return Unpaid();
                var t = store.FindTransaction(transid);
                if (t == null || store.PendingPaymentOtp(t.Id) == null) return Payment(6, "Unknown or finished transaction.");
                Console.WriteLine("Payment OTP for transaction " + t.Id + " (" + t.Mobile + "): " + store.NewPaymentOtp(t));
                return Payment(0, "The OTP was sent again.", t.Id);
            });

            // Ends the renewal of a running pack subscription; it stays readable until its end date.
            ecom.MapGet("unsubscribe.php", (HttpRequest request) =>
            {
                var user = store.UserByMobile(request.Query["mobile_number"].ToString());
                var packId = request.Query["product_id"].ToString();
                if (!store.Unsubscribe(user, packId))
                    return Payment(8, "There is no running subscription to this pack.");
                return Payment(0, "Unsubscribed.", store.FindOwned(user, packId).Ponid);
            });
        }
    }
}
