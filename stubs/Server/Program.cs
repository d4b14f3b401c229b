// Stands in for the app's web server, which is not reachable here: the main API (EBooksAPI/apiV1/index.php/),
// the reader API (API/) and the e-commerce API (ecomapi/) that 001_CALLENEXDataLib/src/API/Config.cs names, and the
// app's other addresses that follow the same setting (Config.OnServer): the update's APK and the preview's web reader.
// It answers those paths on 127.0.0.1 only, from the catalogue in Data/catalogue.json and the book folders in
// Data/books, and keeps users, tokens and libraries in memory. Its sign-in is a plain stand-in of an OTP service
// (the code is printed on this console) and its carrier billing answers unpaid: only code in the same process
// can set ServerOptions.PaymentsSucceed, or fail a pack's daily charge (Store.FailDailyCharge).
//
//   dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080
//   export CALLENEX_SERVER=http://127.0.0.1:5080/
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Encodings.Web;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace CALLENEX.Server
{
    /// <summary>
    /// Options of one server. They are set in code only: no request, setting, environment variable or
    /// command-line switch reads or changes them.
    /// </summary>
    public class ServerOptions
    {
        /// <summary>
        /// When false (always, for the program), carrier billing answers unpaid. A test that starts the
        /// server in-process may set it to let an order, its OTP and its payment go through.
        /// </summary>
        public bool PaymentsSucceed { get; set; }

        /// <summary>
        /// The folder holding catalogue.json and books/; by default the Data folder beside this assembly.
        /// </summary>
        public string DataFolder { get; set; }
    }

    /// <summary>
    /// A started server: its base address (for CALLENEX_SERVER), its state and a way to stop it.
    /// </summary>
    public sealed class RunningServer : IAsyncDisposable
    {
        private readonly WebApplication app;

        internal RunningServer(WebApplication app, Uri baseAddress, Store store, ServerOptions options)
        {
            this.app = app;
            BaseAddress = baseAddress;
            Store = store;
            Options = options;
        }

        /// <summary>For example http://127.0.0.1:5080/ (ends in "/").</summary>
        public Uri BaseAddress { get; }

        public Store Store { get; }

        public ServerOptions Options { get; }

        public async Task StopAsync()
        {
            await app.StopAsync();
            await app.DisposeAsync();
        }

        /// <summary>Waits for Ctrl+C or SIGTERM, then stops.</summary>
        internal async Task WaitForShutdownAsync()
        {
            await app.WaitForShutdownAsync();
            await app.DisposeAsync();
        }

        public ValueTask DisposeAsync()
        {
            return new ValueTask(StopAsync());
        }
    }

    /// <summary>
    /// What every endpoint file shares: the catalogue, the state, the options and the book folders.
    /// </summary>
    internal sealed class ServerContext
    {
        public ServerContext(Catalogue catalogue, Store store, ServerOptions options, string dataFolder)
        {
            Catalogue = catalogue;
            Store = store;
            Options = options;
            BooksFolder = Path.Combine(dataFolder, "books");
        }

        public Catalogue Catalogue { get; }
        public Store Store { get; }
        public ServerOptions Options { get; }
        public string BooksFolder { get; }

        /// <summary>This server as the request reached it, e.g. "http://127.0.0.1:5080/".</summary>
        public static string Origin(HttpRequest request)
        {
            return request.Scheme + "://" + request.Host.Value + "/";
        }

        /// <summary>The Security-Token header (header names are matched without regard to case).</summary>
        public static string Token(HttpRequest request)
        {
            var value = request.Headers["Security-Token"].ToString();
            return string.IsNullOrWhiteSpace(value) ? null : value.Trim();
        }
    }

    public static class ReaderServer
    {
        public const string MainBase = "/EBooksAPI/apiV1/index.php";
        public const string ReaderBase = "/API";
        public const string ECommerceBase = "/ecomapi";

        /// <summary>
        /// Builds and starts the server on a loopback URL such as "http://127.0.0.1:0" (port 0 picks a
        /// free port). Any host in the URL is ignored: the server listens on 127.0.0.1 only.
        /// </summary>
        public static async Task<RunningServer> StartAsync(string url = "http://127.0.0.1:0", ServerOptions options = null)
        {
            options = options ?? new ServerOptions();
            var port = new Uri(url).Port;
            var dataFolder = options.DataFolder ?? Path.Combine(Path.GetDirectoryName(typeof(ReaderServer).Assembly.Location), "Data");
            var catalogue = Catalogue.Load(Path.Combine(dataFolder, "catalogue.json"));
            var store = new Store();

            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = dataFolder, Args = new string[0] });
            builder.Logging.ClearProviders();
            builder.Logging.AddConsole();
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.ConfigureKestrel(kestrel => kestrel.Listen(IPAddress.Loopback, port));
            builder.Services.ConfigureHttpJsonOptions(json =>
            {
                json.SerializerOptions.PropertyNamingPolicy = null;
                json.SerializerOptions.DictionaryKeyPolicy = null;
                json.SerializerOptions.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
            });

            var app = builder.Build();
            var context = new ServerContext(catalogue, store, options, dataFolder);
            CatalogueEndpoints.Map(app.MapGroup(MainBase), app, context);
            AccountEndpoints.Map(app.MapGroup(MainBase), context);
            LibraryEndpoints.Map(app.MapGroup(MainBase), app.MapGroup(ReaderBase), app, context);
            BillingEndpoints.Map(app.MapGroup(ECommerceBase), context);

            await app.StartAsync();
            var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            return new RunningServer(app, new Uri(address.TrimEnd('/') + "/"), store, options);
        }
    }

    internal static class Program
    {
        private static async Task<int> Main(string[] args)
        {
            var url = "http://127.0.0.1:5080";
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--urls" && i + 1 < args.Length)
                    url = args[++i].Split(';')[0];
                else if (args[i].StartsWith("--urls="))
                    url = args[i].Substring("--urls=".Length).Split(';')[0];
            }

            var server = await ReaderServer.StartAsync(url, new ServerOptions());
            Console.WriteLine("Listening on " + server.BaseAddress + " (set CALLENEX_SERVER to this address). Ctrl+C stops.");

            await server.WaitForShutdownAsync();
            return 0;
        }
    }
}
