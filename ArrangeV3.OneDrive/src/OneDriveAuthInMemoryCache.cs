/*
 * A single process-wide store of authentication results, keyed by string and created on first
 * access to Instance. The indexer returns null for unknown keys and Remove ignores them, so
 * callers can probe it without exceptions.
 */
using Arrange.LiveSDKProvider;
using System;
using System.Collections.Generic;

namespace ArrangeV3.OneDrive
{
    public sealed class OneDriveAuthInMemoryCache
    {
        private IDictionary<string, AuthenticationResultWrapper> Container { get; } = new Dictionary<string, AuthenticationResultWrapper>();

        /// <summary>
        /// Lazy in its default mode builds the one instance in a thread-safe way on first use.
        /// </summary>
        static Lazy<OneDriveAuthInMemoryCache> _instance = new Lazy<OneDriveAuthInMemoryCache>(()=> {
            return new OneDriveAuthInMemoryCache();
        });

        public static OneDriveAuthInMemoryCache Instance => _instance.Value;

        public AuthenticationResultWrapper this[string key]
        {
            get
            {
                if (Container.ContainsKey(key))
                    return Container[key];
                return null;
            }
            set
            {
                // Assigning to an existing key replaces its entry rather than throwing.
                this.Container[key] = value;
            }
        }

        public bool Exists(string key)
            => Container.ContainsKey(key);

        public void Remove(string key)
        {
            if (Container.ContainsKey(key))
                Container.Remove(key);
        }
    }
}
