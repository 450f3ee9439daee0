/*
 * Runs a two-way sync against one compressed file on OneDrive. It downloads the remote dataspace
 * when it has changed since the ETag stored at the last sync, and merges that dataspace into the
 * local tasks. It then builds a fresh dataspace from all local services, compresses and uploads
 * it, and stores the new ETag. Progress is reported at 1, 40, 60, 70, 80 and 100 percent with
 * localized stage text, and cancellation is checked after each report. Every exception, including
 * cancellation, is logged and turned into a false result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ArrangeV3.Models.DataContracts.V3;
using ArrangeV3.Models.Entities;
using Arrange.Services.Interfaces;
using ArrangeV3.Droid.Services.Interfaces;
using ArrangeV3.OneDrive;
using ArrangeV3.OneDrive.Authentications;
using ArrangeV3.OneDrive.ObjectModel;
using ArrangeV3.UtilitiesX;
using Arguments = ArrangeV3.UtilitiesX.Arguments;
using ArrangeConstants = ArrangeV3.Models.ConstInfo.Sync;
using ISyncService = Arrange.Services.Interfaces.ISyncService;
using Log = Android.Util.Log;

namespace ArrangeV3.Droid.Services.Implementations
{
    public class LiveSyncService : ISyncService
    {
        private static readonly string TAG = $"X:{nameof(LiveSyncService)}";

        private readonly IArrangeUtilitiesX _utilities;
        private readonly ICategoryService _categoryService;
        private readonly IChecklistService _checklistService;
        private readonly ICurrentContextHolder _contextHolder;
        private readonly IDataspaceFactory _dataspaceFactory;
        private readonly IMessageServiceX _messageService;
        private readonly IRecurrenceServiceExt _recurrenceService;
        private readonly ITaskServiceX _taskService;
        private readonly ITaskTagService _tagService;
        private readonly IArrangeSettingsServiceExt _settingsService;
        private readonly IHyperlinkService _hyperlinkService;

        /// <summary>
        /// Each parameter defaults to null, yet each is passed through IsNotNull with its own name.
        /// </summary>
        public LiveSyncService(ICurrentContextHolder contextHolder = null,
            IArrangeUtilitiesX utilities = null,
            ITaskServiceX taskService = null,
            IDataspaceFactory dataspaceFactory = null,
            IChecklistService checklistService = null,
            ICategoryService categoryService = null,
            IRecurrenceServiceExt recurrenceService = null,
            ITaskTagService tagService = null, IMessageServiceX messageService = null, IArrangeSettingsServiceExt settingsService = null, IHyperlinkService hyperlinkService = null)
        {
            _contextHolder = contextHolder.IsNotNull(nameof(contextHolder));
            _utilities = utilities.IsNotNull(nameof(utilities));
            _taskService = taskService.IsNotNull(nameof(taskService));
            _dataspaceFactory = dataspaceFactory.IsNotNull(nameof(dataspaceFactory));
            _checklistService = checklistService.IsNotNull(nameof(checklistService));
            _categoryService = categoryService.IsNotNull(nameof(categoryService));
            _recurrenceService = recurrenceService.IsNotNull(nameof(recurrenceService));
            this._tagService = tagService.IsNotNull(nameof(tagService));
            this._messageService = messageService.IsNotNull(nameof(messageService));
            this._settingsService = settingsService.IsNotNull(nameof(settingsService));
            this._hyperlinkService = hyperlinkService.IsNotNull(nameof(hyperlinkService));
        }

        /// <summary>
        /// Returns true only when an upload finished and gave back an item. An authentication
        /// failure, a download or decompression error, or a cancellation all end in the outer catch
        /// and return false.
        /// </summary>
        public async Task<bool> SyncAsync(IProgress<SyncProgress> progress, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                // An unauthenticated client raises AuthenticationFailedException, which the outer
                // catch turns into false.
                if (!OneDriveClient.Current.IsAuthenticated)
                {
                    throw new AuthenticationFailedException("OneDrive Authentication Fails.");
                }

                ReportProgress(progress, 1, Resource.String.sync_stage_initial, cancellationToken);

                if (!OneDriveClient.Current.IsAuthenticated)
                {
                    throw new AuthenticationFailedException("OneDrive Authentication Fails.");
                }

                _utilities.CheckCancellation(cancellationToken);

                bool importSuccess = false;

                OneDriveItem fileItem = null;
                try
                {
                    fileItem = await OneDriveClient.Current.GetItemByPath(ArrangeConstants.SyncFilePath);
                }
                // Only a missing file (404) counts as none; any other failure fails the sync.
                catch (InvalidOperationException exception) when (exception.Message == "404")
                {
                    fileItem = null;
                }

                // isChanged starts as true, so with no stored ETag (the first sync on this device)
                // the file's existence alone decides whether it is downloaded.
                bool isChanged = true;

                var lastETag = _settingsService.LastSyncETag;

                // The remote ETag is kept from before the upload and is later passed to
                // UploadToItemByPath.
                var oldFileETag = fileItem?.ETag;
                if (!string.IsNullOrEmpty(lastETag))
                {
                    if (fileItem?.Id != null)
                    {
                        isChanged = await OneDriveClient.Current.IsFileChangedById(fileItem?.Id, lastETag);

                        Log.Debug(nameof(LiveSyncService), $"File changed: {isChanged}");
                    }
                }

                ReportProgress(progress, 40, Resource.String.sync_downloading_file, cancellationToken);

                ArrangeDataspace3 imported = null;
                // The file is downloaded only when it exists and has changed. Otherwise there is
                // nothing to merge, and importSuccess is still set true so local data is uploaded.
                // For example, when the stored ETag matches the remote one, isChanged is false,
                // the download is skipped, and only the upload happens.
                if (fileItem?.Id != null & isChanged)
                {
                    byte[] downloadedData = await OneDriveClient.Current.DownloadByIdAsync(fileItem.Id);

                    try
                    {
                        imported = await this._utilities.DecompressObjectAsync<ArrangeDataspace3>(downloadedData);
                        importSuccess = true;
                    }
                    catch (Exception exception)
                    {
                        // The stack trace is logged and the exception is rethrown, so the outer
                        // catch returns false and nothing is uploaded.
                        Log.Error("Sync", exception.StackTrace);
                        importSuccess = false;
                        throw;
                    }
                }
                else
                {
                    importSuccess = true;
                }

                ReportProgress(progress, 60, Resource.String.sync_downloaded_file, cancellationToken);

                if (imported != null)
                {
                    importSuccess = _taskService.MergeData(imported);
                    // A failed merge is logged and nothing is uploaded, so the sync fails.
                    if (!importSuccess)
                    {
                        Log.Warn(TAG, $"Merge Result returns: {importSuccess}");
                    }
                }

                ReportProgress(progress, 70, Resource.String.sync_merged, cancellationToken);

                // uploadToItem stays null unless the upload below runs, which is what makes a
                // failed merge return false.
                OneDriveItem uploadToItem = null;

                ReportProgress(progress, 80, Resource.String.sync_back, cancellationToken);

                if (importSuccess)
                {
                    // The dataspace is built after the merge, so the uploaded file holds the
                    // merged local state.
                    var dataSpace = await this._dataspaceFactory.CreateAsync(_taskService, _checklistService, _categoryService, _recurrenceService, _tagService, this._messageService, _hyperlinkService);

                    var compressedData = await _utilities.CompressDataAsync(dataSpace, cancellationToken);

                    uploadToItem = await OneDriveClient.Current.UploadToItemByPath(compressedData, "ArrangeSync.arg", "ArrangeSync", oldFileETag);

                    // The ETag of this device's own upload is stored, so the next sync sees the
                    // file as changed only when another writer replaced it. If the upload throws,
                    // the old ETag stays.
                    _settingsService.LastSyncETag = uploadToItem.ETag;
                }

                ReportProgress(progress, 100, Resource.String.sync_finished, cancellationToken);

                return uploadToItem != null;
            }
            catch (Exception exception)
            {
                Log.Error(TAG, exception.ToString());

                return false;
            }
        }

        /// <summary>
        /// Builds a SyncProgress from the percentage and a stage string looked up through the
        /// current context's resources, then checks cancellation after reporting. The stage is
        /// therefore shown before a pending cancellation aborts the sync. The reporter must not be
        /// null.
        /// </summary>
        private void ReportProgress(IProgress<SyncProgress> reporter, int newProgress, int stageResId, CancellationToken cancellationToken)
        {
            var progress=new SyncProgress();
            progress.SetProgress(newProgress, _contextHolder.Current.Resources.GetString(stageResId));
            
            reporter.Report(progress);

           
            _utilities.CheckCancellation(cancellationToken);
        }
    }
}
