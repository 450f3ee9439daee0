/*
 * Declares one asynchronous sync run that reports SyncProgress values and can be cancelled through
 * the token.
 */
using ArrangeV3.Models.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Arrange.Services.Interfaces
{
    public interface ISyncService
    {
        /// <summary>
        /// True when the sync completed.
        /// </summary>
        Task<bool> SyncAsync(IProgress<SyncProgress> progress, CancellationToken cancellationToken = default(CancellationToken));
    }
}
