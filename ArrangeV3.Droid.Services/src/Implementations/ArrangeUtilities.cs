/*
 * Gunzips byte payloads and deserializes the UTF-8 JSON inside them, opens URLs through a view
 * intent when an installed activity can handle them, and reports whether an active network is
 * connected. The Android-facing methods read the Context from the injected holder on each call, so
 * they use whatever context was last switched in, and a context must have been switched in before
 * they run.
 */
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading.Tasks;
using Android.Content.PM;
using ArrangeV3.Droid.Services.Interfaces;
using ArrangeV3.UtilitiesX;
using Newtonsoft.Json;
using Arguments = ArrangeV3.UtilitiesX.Arguments;
using ArrangeUtilitiesX = ArrangeV3.UtilitiesX.ArrangeUtilitiesX;
using IArrangeUtilitiesX = Arrange.Services.Interfaces.IArrangeUtilitiesX;

namespace ArrangeV3.Droid.Services.Implementations
{
    public class ArrangeUtilities : ArrangeUtilitiesX, IArrangeUtilitiesX
    {
        private readonly ICurrentContextHolder _contextHolder;

        /// <summary>
        /// When no holder is passed, one is resolved from the service locator; only the holder is
        /// stored, never a context.
        /// </summary>
        public ArrangeUtilities(ICurrentContextHolder contextHolder)
        {
            this._contextHolder = contextHolder ?? CommonServiceLocator.ServiceLocator.Current.GetInstance<ICurrentContextHolder>();

        }

        /// <summary>
        /// Data flows from the compressed bytes through a GZipStream into a memory buffer, then to
        /// a UTF-8 string, and finally into Json.NET. Bad gzip or bad JSON surfaces as an exception
        /// to the caller; LiveSyncService logs such an exception and rethrows it.
        /// </summary>
        public override async Task<T> DecompressObjectAsync<T>(byte[] compressedData)
        {
            using (var compressedStream = new MemoryStream(compressedData))
            {
                using (var uncompressedStream = new MemoryStream())
                {
                    // The GZipStream's using block ends before the buffer is read, so it is
                    // disposed by the time the bytes are taken.
                    using (var gZipStream = new GZipStream(compressedStream, CompressionMode.Decompress))
                    {
                        await gZipStream.CopyToAsync(uncompressedStream).ConfigureAwait(false);
                        await gZipStream.FlushAsync().ConfigureAwait(false);
                    }

                    uncompressedStream.Position = 0;

                    var jsonString = Encoding.UTF8.GetString(uncompressedStream.ToArray());

                    // Deserialization runs through Task.Run, so the parsing work happens on a
                    // thread-pool thread rather than the caller's.
                    return await Task.Run(() => JsonConvert.DeserializeObject<T>(jsonString)).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Reports false rather than throwing when no installed activity resolves the intent, for
        /// example a market URL on a device with no store app; ReviewService passes that result
        /// straight back. Both outcomes are already-completed tasks.
        /// </summary>
        public override Task<bool> InvokeUrlAsync(string url)
        {
            var context = _contextHolder.Current;

            PackageManager packageManager = context.PackageManager;

            Android.Net.Uri uri = Android.Net.Uri.Parse(url);
            Android.Content.Intent browserIntent = new Android.Content.Intent(Android.Content.Intent.ActionView, uri);

            if (browserIntent.ResolveActivity(packageManager) != null)
            {
                context.StartActivity(browserIntent);

                return Task.FromResult(true);
            }

            return Task.FromResult(false);
        }

        /// <summary>
        /// Returns true only when an active network exists and reports itself connected. Any
        /// exception, such as a null context, is reported as no connection.
        /// </summary>
        public override bool IsInternetGood()
        {
            try
            {
                var connectivityManager = (Android.Net.ConnectivityManager)_contextHolder.Current.GetSystemService(Android.Content.Context.ConnectivityService);
                var activeConnection = connectivityManager.ActiveNetworkInfo;
                return (activeConnection != null) && activeConnection.IsConnected;
            }
            catch
            {
                return false;
            }
        }
    }
}
