/*
 * Json.NET models for OneDrive API responses: drives with their owner and quota, items, and paged
 * collections that carry a next-page link. An item's kind is not read from a type field; it comes
 * from which optional facet object (file, folder, package or remoteItem) is present in the JSON.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ArrangeV3.OneDrive.ObjectModel
{
    [JsonObject]
    public class Drive
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("driveType")]
        public string DriveType { get; set; }
        [JsonProperty("owner")]
        public Owner Owner { get; set; }
        [JsonProperty("quota")]
        public Quota Quota { get; set; }
        /// <summary>
        /// Chains through Owner, so a drive with no owner or no user yields null instead of
        /// throwing.
        /// </summary>
        public User User => this.Owner?.User;
        public string UserId => this.User?.Id;
        public string UserDisplayName => this.User?.DisplayName;
    }

    [JsonObject]
    public class FileInfo
    {
        [JsonProperty("mimeType")]
        public string MIMEType { get; set; }
    }

    [JsonObject]
    public class OneDriveItem
    {
        /// <summary>
        /// NullValueHandling.Ignore leaves these members out when they are null on serialization,
        /// and skips explicit JSON nulls when reading.
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("size")]
        public long Size { get; set; }
        [JsonProperty("file", NullValueHandling = NullValueHandling.Ignore)]
        public FileInfo FileInfo { get; set; }
        [JsonProperty("folder", NullValueHandling = NullValueHandling.Ignore)]
        public FolderInfo FolderInfo { get; set; }
        /// <summary>
        /// A remote item nests another OneDriveItem, and that item's own facets describe the
        /// referenced target.
        /// </summary>
        [JsonProperty("remoteItem", NullValueHandling = NullValueHandling.Ignore)]
        public OneDriveItem RemoteItem { get; set; }
        [JsonProperty("package", NullValueHandling = NullValueHandling.Ignore)]
        public Package Package { get; set; }
        [JsonProperty("cTag", NullValueHandling = NullValueHandling.Ignore)]
        public string CTag { get; set; }
        [JsonProperty("eTag", NullValueHandling = NullValueHandling.Ignore)]
        public string ETag { get; set; }
        [JsonProperty("webUrl")]
        public string WebUrl { get; set; }
        /// <summary>
        /// Each check is true when its facet is non-null; the checks are independent, so more than
        /// one can be true for the same item.
        /// </summary>
        public bool IsDirectory => this.FolderInfo != null;
        public bool IsFile => this.FileInfo != null;
        public bool IsPackage => this.Package != null;
        public bool IsRemoteItem => this.RemoteItem != null;
    }

    [JsonObject]
    public class FolderInfo
    {
        [JsonProperty("childCount")]
        public long ChildCount { get; set; }
    }

    [JsonObject]
    public class ObjectCollection<T>
    {
        [JsonProperty("value")]
        public IEnumerable<T> Value { get; set; }
        [JsonProperty("@odata.nextLink")]
        public string NextUrl { get; set; }
    }

    [JsonObject]
    public class Owner
    {
        [JsonProperty("user")]
        public User User { get; set; }
    }

    [JsonObject]
    public class Package
    {
        [JsonProperty("type")]
        public string Type { get; set; }
    }
}
