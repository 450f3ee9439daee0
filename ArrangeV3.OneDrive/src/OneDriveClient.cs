using Arrange.LiveSDKProvider;
using ArrangeV3.OneDrive.Authentications;
using ArrangeV3.OneDrive.ObjectModel;
using ArrangeV3.UtilitiesX;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ArrangeV3.OneDrive
{
    public class OneDriveClient
    {
        private static OneDriveClient _oneDriveClient;

        static ManualResetEvent _creatingWaiter = new ManualResetEvent(false);

        readonly IOneDriveAuthService _authService;

        readonly Uri _rootUri;

        public static OneDriveClient Current
        {
            get => _oneDriveClient;
            set
            {
                _oneDriveClient = value;
                if (_oneDriveClient != null)
                    _creatingWaiter.Set();
                else
                    _creatingWaiter.Reset();
            }
        }

        public static OneDriveClient Create(IOneDriveAuthService authService, Uri rootUri = null)
        {
            var client = new OneDriveClient(authService.IsNotNull<IOneDriveAuthService>(nameof(authService)), rootUri);
            Current = client;
            return client;
        }

        public static void Destroy()
        {
            _creatingWaiter.Reset();
            Current = null;
        }

        public static Task WaitUntilCreatedAsync()
            => Task.Run(() =>
            {
                _creatingWaiter.WaitOne();
            });

        OneDriveClient(IOneDriveAuthService authService, Uri rootUri = null)
        {
            _authService = authService.IsNotNull<IOneDriveAuthService>(nameof(authService));
            _rootUri = rootUri ?? new Uri(CloudUrl.Resolve("https://api.onedrive.com/v1.0"));
        }

        public void ClearCache()
        {
            OneDriveAuthInMemoryCache.Instance.Remove(_rootUri.AbsoluteUri);
        }

        public async Task<bool> AuthenticateAsync(string scope, bool force = false, Func<Task<string>> invokeAuthHost = null)
        {
            try
            {
                if (!force)
                {
                    var result = OneDriveAuthInMemoryCache.Instance[_rootUri.AbsoluteUri];
                    if (result != null && !result.IsAccessTokenExpired)
                        return true;
                    ClearCache();
                }

                scope.IsNotNullOrEmpty(nameof(scope));

                AuthenticationResultWrapper authenticationResult = null;
                if (invokeAuthHost == null)
                    authenticationResult = await _authService.GetAuthenticationResultAsync(scope);
                else
                {
                    var authCode = (await invokeAuthHost());
                    if (string.IsNullOrEmpty(authCode))
                        throw new AuthenticationFailedException("OneDrive Authentication Fails.");
                    authenticationResult = await _authService.GetAuthenticationResultWithAuthCodeAsync(authCode);
                }
                OneDriveAuthInMemoryCache.Instance[_rootUri.AbsoluteUri] = authenticationResult;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        async Task<T> GetAsync<T>(string url, string errorMessage = null, Func<string, T> deserializer = null)
        {
            url = GetRequestUrl(url);
            using (var httpClient = new HttpClient())
            {
                string accessToken = EnsureAuthentication();
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                var response = await httpClient.GetAsync(url);
                if (response.IsSuccessStatusCode)
                {
                    var responseContent = await response.Content.ReadAsStringAsync();
                    deserializer = deserializer ?? (input => JsonConvert.DeserializeObject<T>(input));
                    return deserializer(responseContent);
                }
                else
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    this.ClearCache();
                }
                errorMessage = errorMessage ?? $"{(int)response.StatusCode}";
            }
            if (!string.IsNullOrEmpty(errorMessage))
                throw new InvalidOperationException(errorMessage);
            else
                throw new InvalidOperationException();
        }

        public bool IsAuthenticated
        {
            get
            {
                try
                {
                    this.EnsureAuthentication();
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        string EnsureAuthentication()
        {
            var result = OneDriveAuthInMemoryCache.Instance[_rootUri.AbsoluteUri];
            string accessToken = null;
            if (result == null)
            {
                accessToken = _authService?.GetAccessTokenAsync("").Result;
                if (accessToken == null)
                    throw new AuthenticationFailedException("Call authenticate on the client first!");
            }
            else
            {

                if (result.IsAccessTokenExpired)
                    throw new AccessTokenExpiredException("Access Token Expired.");
                accessToken = result.AccessToken;
            }
            return accessToken;
        }

        string GetRequestUrl(string relativeUrl)
        {
            relativeUrl.IsNotNullOrEmpty(nameof(relativeUrl));
            string absUrl = _rootUri.AbsoluteUri;
            while(absUrl.EndsWith(@"/"))
                absUrl = absUrl.Substring(0, absUrl.Length-1);
            if (Uri.IsWellFormedUriString(relativeUrl, UriKind.Absolute))
                return relativeUrl;
            while(relativeUrl.StartsWith(@"/",StringComparison.Ordinal))
                relativeUrl = relativeUrl.Substring(1);
            return string.Join(@"/", absUrl, relativeUrl);
        }

        public async Task<Drive> GetDriveAsync(string id = null)
        {
            string url = "drive";
            if (!string.IsNullOrEmpty(id))
                url = string.Join(@"/", "drives", id);
            return await GetAsync<Drive>(url, "Fail to get drive.");
        }

        public async Task<IEnumerable<Drive>> ListMyDrivesAsync()
        {
            string url = "drives";
            return (await GetAsync<ObjectCollection<Drive>>(url, "Failed to get drive list.")).Value;
        }

        public async Task<IEnumerable<OneDriveItem>> ListFolderItems(string id = null)
        {
            string parentUrl = string.IsNullOrEmpty(id) ? @"/drive/root/children" : string.Format(@"drive/items/{0}/children", id);
            var page = await GetAsync<ObjectCollection<OneDriveItem>>(parentUrl, "Fail to get children in folder");
            List<OneDriveItem> result = page.Value.ToList();
            while (!string.IsNullOrEmpty(page.NextUrl))
            {
                page = await GetAsync<ObjectCollection<OneDriveItem>>(page.NextUrl, "Fail to get chiendren in folder");
                result.AddRange(page.Value);
            }
            return result;
        }

        public async Task<IEnumerable<OneDriveItem>> ListSubFolders(string folderId = null)
            => (await ListFolderItems(folderId).ConfigureAwait(false)).Where(item => item.IsDirectory);

        public async Task<IEnumerable<OneDriveItem>> ListFiles(string folderId = null, bool includeRemoteItem = false, bool includePackages = false)
        {
            var items = await ListFolderItems(folderId).ConfigureAwait(false);
            var files = items.Where(item => item.IsFile);

            if(includeRemoteItem)
                files = files.Union(items.Where(item => item.IsRemoteItem && item.RemoteItem.IsFile));

            if (includePackages)
                files = files.Union(items.Where(item => item.IsPackage));

            return files;
        }

        public Task<OneDriveItem> GetItemByPath(string itemPath)
        {
            itemPath.IsNotNullOrEmpty(nameof(itemPath));
            string relativeUrl = string.Format(@"drive/root:/{0}", itemPath);
            return GetAsync<OneDriveItem>(relativeUrl);
        }

        public Task<OneDriveItem> GetItemById(string id)
        {
            id.IsNotNullOrEmpty(nameof(id));
            string relativeUrl = string.Format(@"drive/items/{0}", id);
            return GetAsync<OneDriveItem>(relativeUrl);
        }

        public Task<bool> IsFileChangedByPath(string itemPath, string cTagOrETag)
        {
            itemPath.IsNotNullOrEmpty(nameof(itemPath));
            cTagOrETag.IsNotNullOrEmpty(nameof(cTagOrETag));
            string relativeUrl = string.Format(@"drive/root:/{0}", itemPath);
            return IsFileChangedAsync(cTagOrETag, relativeUrl);
        }

        public Task<bool> IsFileChangedById(string id, string cTagOrETag)
        {
            id.IsNotNullOrEmpty(nameof(id));
            cTagOrETag.IsNotNullOrEmpty(nameof(cTagOrETag));
            string relativeUrl = string.Format(@"drive/items/{0}", id);
            return IsFileChangedAsync(cTagOrETag, relativeUrl);
        }

        private async Task<bool> IsFileChangedAsync(string cTagOrETag, string path)
        {
            string url = GetRequestUrl(path);
            var handler = new HttpClientHandler();
            handler.AllowAutoRedirect = false;
            using (var httpClient = new HttpClient(handler))
            {
                try
                {
                    string accessToken = EnsureAuthentication();
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                    string encodedName, encodedValue;
                    this.HeaderNameValueEncode("if-none-match", string.Format(@"""{0}""", cTagOrETag), out encodedName, out encodedValue);
                    httpClient.DefaultRequestHeaders.TryAddWithoutValidation(encodedName, encodedValue);
                    var response = await httpClient.GetAsync(url);
                    if (response.IsSuccessStatusCode)
                        return true;
                    if (response.StatusCode == HttpStatusCode.NotModified)
                        return false;
                    return true;
                }
                catch
                {
                    return true;
                }
            }
        }

        public Task<string> GetDownloadUrlByPath(string itemPath)
        {
            string relativeUrl = string.Format(@"drive/root:/{0}:/content", itemPath.IsNotNullOrEmpty(nameof(itemPath)));
            return GetLocationHeader(relativeUrl);
        }

        public Task<string> GetDownloadUrlById(string id)
        {
            string relativeUrl = string.Format(@"drive/items/{0}/content", id.IsNotNullOrEmpty(nameof(id)));
            return GetLocationHeader(relativeUrl);
        }

        public async Task<byte[]> DownloadByIdAsync(string id)
        {
            var url = await GetDownloadUrlById(id);
            return await Download(url);
        }

        public async Task<byte[]> DownloadByPathAsync(string path)
        {
            var url = await GetDownloadUrlByPath(path);
            return await Download(url);
        }

        public async Task<OneDriveItem> UploadToItemByPath(byte[] content, string fileName, string parentPath, string eTag = null)
        {
            string relativeUrl = string.Format(@"drive/root:/{0}/{1}:/content", parentPath, fileName);
            return await UploadAsync(content, relativeUrl, eTag);
        }

        public Task<bool> CopyItem(string fromFolder, string fromFileName, string toFolder, string toFileName = null)
        {
            if (!fromFolder.EndsWith(@"/"))
                fromFolder += @"/";
            string fromUrl = string.Format(@"/drive/root:/{0}{1}:/copy", fromFolder, fromFileName);
            toFileName = toFileName ?? fromFileName;
            return CopyItemImp(fromUrl, toFolder, toFileName);
        }

        private async Task<bool> CopyItemImp(string relativeUrl, string toFolder, string toFileName)
        {
            string requestUrl = GetRequestUrl(relativeUrl);
            using (var httpClient = new HttpClient())
            {
                string accessToken = this.EnsureAuthentication();
                var content = new StringContent($"{{\r\n  parentReference: {{\r\n    path: \"/drive/root:/{toFolder}\"\r\n  }},\r\n  name: \"{toFileName}\"\r\n}}");
                content.Headers.ContentType = new MediaTypeWithQualityHeaderValue("application/json");
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                httpClient.DefaultRequestHeaders.Add("Prefer", "respond-async");
                var response = await httpClient.PostAsync(requestUrl, content).ConfigureAwait(false);
                if (response.IsSuccessStatusCode && response.StatusCode == HttpStatusCode.Accepted)
                    return true;
                return false;
            }
        }

        public Task<OneDriveItem> MoveItem(string fromFolder, string fromFileName, string toFolder, string toFileName = null)
        {
            if (!fromFolder.EndsWith(@"/"))
                fromFolder += @"/";
            string fromUrl = string.Format(@"/drive/root:/{0}{1}", fromFolder, fromFileName);
            toFileName = toFileName ?? fromFileName;
            return MoveItemImp(fromUrl, toFolder, toFileName);
        }

        private async Task<OneDriveItem> MoveItemImp(string relativeUrl, string toFolder, string toFileName)
        {
            string requestUrl = GetRequestUrl(relativeUrl);
            using (var httpClient = new HttpClient())
            {
                string accessToken = this.EnsureAuthentication();
                var content = new StringContent($"{{\r\n  parentReference: {{\r\n    path: \"/drive/root:/{toFolder}\"\r\n  }},\r\n  name: \"{toFileName}\"\r\n}}");
                content.Headers.ContentType = new MediaTypeWithQualityHeaderValue("application/json");
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                var request = new HttpRequestMessage();
                request.Method = new HttpMethod("PATCH");
                request.RequestUri = new Uri(requestUrl);
                request.Content = content;
                var response = await httpClient.SendAsync(request).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                    return JsonConvert.DeserializeObject<OneDriveItem>(await response.Content.ReadAsStringAsync());
                throw new InvalidOperationException(requestUrl);
            }
        }

        public async Task<OneDriveItem> UploadToItemById(byte[] content, string fileName, string parentId, string eTag = null)
        {
            string relativeUrl = string.Format(@"/drive/items/{0}:/{1}:/content", parentId, fileName);
            return await UploadAsync(content, relativeUrl, eTag);
        }

        public Task<bool> DeleteItemByIdAsync(string id)
        {
            string requestUrl = GetRequestUrl(string.Format(@"/drive/items/{0}", id));
            return DeleteItem(requestUrl);
        }

        public Task<bool> DeleteItemByPathAsync(string itemPath)
        {
            string requestUrl = GetRequestUrl(string.Format(@"/drive/root:/{0}", itemPath));
            return DeleteItem(requestUrl);
        }

        private async Task<bool> DeleteItem(string requestUrl)
        {

            using (var deleteClient = new System.Net.Http.HttpClient())
            {
                string accessToken = this.EnsureAuthentication();
                deleteClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                var response = await deleteClient.DeleteAsync(requestUrl).ConfigureAwait(false);
                if (response.IsSuccessStatusCode && response.StatusCode == HttpStatusCode.NoContent)
                    return true;
                return false;
            }
        }

        private async Task<OneDriveItem> UploadAsync(byte[] content, string relativePath, string etag = null)
        {
            string requestUrl = GetRequestUrl(relativePath);
            using (var uploadClient = new HttpClient())
            {
                string accessToken = EnsureAuthentication();
                var request = new HttpRequestMessage(HttpMethod.Put, requestUrl);
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                request.Headers.TryAddWithoutValidation("if-match", etag);
                request.Content = new ByteArrayContent(content);
                var response = await uploadClient.SendAsync(request).ConfigureAwait(false);
                if (response.IsSuccessStatusCode)
                    return JsonConvert.DeserializeObject<OneDriveItem>(await response.Content.ReadAsStringAsync());
                throw new InvalidOperationException($"{(int)response.StatusCode}");
            }
        }

        private async Task<byte[]> Download(string url)
        {
            using (var downloadClient = new HttpClient())
            {
                var getResponse = await downloadClient.GetAsync(url);
                if (getResponse.IsSuccessStatusCode)
                    return await getResponse.Content.ReadAsByteArrayAsync();
                throw new FileNotFoundException(url);
            }
        }

        private async Task<string> GetLocationHeader(string path)
        {
            var url = GetRequestUrl(path);
            var headerHandler = new HttpClientHandler();
            headerHandler.AllowAutoRedirect = false;
            using (var httpClient = new HttpClient(headerHandler))
            {
                var token = EnsureAuthentication();
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                var response = await httpClient.GetAsync(url);
                if (response.StatusCode == HttpStatusCode.Found)
                    return response.Headers.Location.AbsoluteUri;
                throw new FileNotFoundException(url);
            }
        }

        private void HeaderNameValueEncode(string headerName, string headerValue, out string encodedHeaderName, out string encodedHeaderValue)
        {

            if (string.IsNullOrEmpty(headerName))
                encodedHeaderName = headerName;
            else
                encodedHeaderName = OneDriveClient.EncodeHeaderString(headerName);
            if (string.IsNullOrEmpty(headerValue))
                encodedHeaderValue = headerValue;
            else
                encodedHeaderValue = OneDriveClient.EncodeHeaderString(headerValue);

        }
        private static void StringBuilderAppend(string text, ref StringBuilder sb)
        {
            if (sb == null)
            {
                sb = new StringBuilder(text);
                return;
            }
            sb.Append(text);
        }

        private static string EncodeHeaderString(string input)
        {
            StringBuilder output = null;
            for (int i = 0; i < input.Length; i++)
            {
                char ch = input[i];
                if (ch < ' ' && ch != '\t' || ch == 127)
                {
                    OneDriveClient.StringBuilderAppend(string.Format(@"%{0:x2}", (int)ch), ref output);
                }
                else
                    OneDriveClient.StringBuilderAppend(ch.ToString(), ref output);
            }
            if (output != null)
                return output.ToString();
            return input;
        }
    }
}
