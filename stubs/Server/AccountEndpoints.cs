// Part of the stand-in for the app's web server (see Program.cs): sign-in, sign-out, the profile name and the
// event log. Sign-in is a plain stand-in of the OTP service (there is no SMS gateway here): the code is printed on
// this console and kept in the Store, where a test in the same process can read it. The carrier's number
// look-up (getMSISDN, header enrichment) finds no number, as off the carrier's network.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace CALLENEX.Server
{
    internal static class AccountEndpoints
    {
        private static readonly Regex MobileNumber = new Regex(@"^\+?[0-9]{6,15}$");

        /// <summary>The DataLib's ResponseModel: one ResponseFormatModel row under Result (error 1 = done).</summary>
        public static IResult Response(int error, int code, string msg, JsonObject fields = null)
        {
            var row = fields ?? new JsonObject();
            row["error"] = error;
            row["code"] = code;
            row["msg"] = msg;
            return Results.Json(new JsonObject { ["Result"] = new JsonArray(row) });
        }

        public static IResult TokenNotFound()
        {
            return Response(0, 401, "Token Not found.");
        }

        private static string[] Slots(string slots)
        {
            return (slots ?? "").Split('/').Select(Uri.UnescapeDataString).ToArray();
        }

        public static void Map(RouteGroupBuilder api, ServerContext server)
        {
            var store = server.Store;

            Func<string, IResult> sendOtp = mobile =>
            {
                if (!MobileNumber.IsMatch(mobile ?? ""))
                    return Response(0, 400, "Invalid mobile number.");
                var code = store.SendOtp(mobile);
                Console.WriteLine("OTP for " + mobile + ": " + code);
                return Response(1, 200, "OTP sent.", new JsonObject { ["mobile_number"] = mobile });
            };
            api.MapGet("NoHESendOTP/{mobile}/{device?}", (string mobile) => sendOtp(mobile));
            api.MapGet("sendotp/{mobile}/{device?}", (string mobile) => sendOtp(mobile));

            // Slots: mobile, otp, device id, source, notification registration id (may be empty).
            api.MapGet("NoHEAuthenticateOTP/{**slots}", (string slots) =>
            {
                var values = Slots(slots);
                if (values.Length < 2)
                    return Response(0, 400, "Mobile number and OTP are needed.");
                var user = store.SignIn(values[0], values[1], out var token);
                if (user == null)
                    return Response(0, 401, "Invalid or expired OTP.");
                return Response(1, 200, "Signed in.", new JsonObject
                {
                    ["mobile_number"] = user.Mobile, ["user_id"] = user.Id, ["token"] = token, ["user_name"] = user.Name, ["userSelectedlanguage"] = ""
                });
            });

            // Header enrichment signs in the number the carrier vouches for; none is vouched for here.
            api.MapGet("HESignUpAndSignIn/{**slots}", () =>
                Response(0, 403, "The carrier reported no mobile number for this connection; sign in with an OTP."));

            api.MapGet("getMSISDN", () => Results.Json(new JsonObject
            {
                ["Result"] = new JsonArray(new JsonObject { ["MSISDN"] = "", ["MSISDN_found"] = 0, ["msg"] = "No mobile number was found for this connection." })
            }));

            api.MapGet("logout", (HttpRequest request) =>
                store.SignOut(ServerContext.Token(request)) ? Response(1, 200, "Logged out.") : TokenNotFound());

            api.MapGet("updateusername/{mobile}/{name}", (string mobile, string name, HttpRequest request) =>
            {
                var user = store.UserByToken(ServerContext.Token(request));
                if (user == null || user.Mobile != mobile)
                    return TokenNotFound();
                if (string.IsNullOrWhiteSpace(name))
                    return Response(0, 400, "The name is empty.");
                store.Rename(user, name.Trim());
                return Response(1, 200, "Name updated.", new JsonObject { ["user_name"] = user.Name, ["mobile_number"] = user.Mobile });
            });

            // Slots: event id, description, mobile, category, series id, product id, source. The
            // description may itself hold '/', '?' or '#', so the fixed slots are counted from both ends.
            api.MapGet("eventlog/{**slots}", (string slots, HttpRequest request) =>
            {
                var values = Slots(slots + (request.QueryString.HasValue ? Uri.UnescapeDataString(request.QueryString.Value) : ""));
                if (values.Length < 7)
                    return Response(0, 400, "An event has seven slots.");
                var n = values.Length;
                store.LogEvent(values[n - 5], values[0], string.Join("/", values.Skip(1).Take(n - 6)), values[n - 4], values[n - 3], values[n - 2], values[n - 1]);
                return Response(1, 200, "Event logged.");
            });
        }
    }
}
