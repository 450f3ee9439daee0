/*
 * Registers the app's services in the MvvmLight SimpleIoc container and makes that container the
 * CommonServiceLocator provider. The static constructor runs first, once per process: it sets the
 * provider, registers the SQLite connection and creates the database before any service can be
 * resolved. The instance constructor, reached through Instance, then registers the repositories
 * and services without building them. Each one is built on its first resolve, and its constructor
 * dependencies are resolved from the container at that point. Several interfaces are aliases that
 * resolve through another registration, so they share one instance.
 */
using Arrange.LiveSDKProvider;
using Arrange.Services.Interfaces;
using ArrangeV3.DBsDroid;
using ArrangeV3.DBsX.Databases;
using ArrangeV3.DBsX.Interfaces;
using ArrangeV3.DBsX.Repos.V4;
using ArrangeV3.Droid.Services.Implementations;
using ArrangeV3.Droid.Services.Interfaces;
using ArrangeV3.ServicesX.DateAnnotationProviders;
using CommonServiceLocator;
using GalaSoft.MvvmLight.Ioc;
using System;
using System.Collections.Generic;

namespace ArrangeV3.ServicesX.Core
{
    public sealed class DroidServiceLocator
    {
        /// <summary>
        /// Lazy makes the constructor's registrations run on the first Instance.Value and not again
        /// through this field.
        /// </summary>
        public static Lazy<DroidServiceLocator> Instance = new Lazy<DroidServiceLocator>(() => new DroidServiceLocator());

        static DroidServiceLocator()
        {
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

            // The true flag makes the container call the factory now instead of on first resolve.
            SimpleIoc.Default.Register(() => SQLiteConnectionFactory.Instance.Connection, true);

            SimpleIoc.Default.Register<IDBInitializer, DBInitializer>();
            // Resolving right after registering builds the initializer and creates the database
            // before the instance constructor registers any repository.
            SimpleIoc.Default.GetInstance<IDBInitializer>().CreateDB();
        }

        public DroidServiceLocator()
        {
            // False for every registration below, so nothing is constructed here, only on the
            // first GetInstance.
            bool createInstances = false;
            SimpleIoc.Default.Register<GraphServiceProvider>(
                () =>
                {
                    var clientId = "YOUR-CLIENT-ID";
                    var appScopes = new List<string>
                    {
                        OfficeServiceScopes.Files.ReadWrite
                    };
                    // The provider is built from a client id and a scope list holding only file
                    // read-write access.
                    return new GraphServiceProvider(clientId, appScopes);
                }
                , createInstances);

            SimpleIoc.Default.Register<ICurrentContextHolder, ContextHolder>(createInstances);
            SimpleIoc.Default.Register<IArrangeUtilitiesX, ArrangeUtilities>(createInstances);
            SimpleIoc.Default.Register<CategoryRepo>(createInstances);
            SimpleIoc.Default.Register<StatusRepo>(createInstances);
            SimpleIoc.Default.Register<TaskRepo>(createInstances);
            SimpleIoc.Default.Register<DeletedTaskRepo>(createInstances);
            SimpleIoc.Default.Register<ChecklistItemRepo>(createInstances);
            SimpleIoc.Default.Register<IRecurrenceRepo, RecurrenceRepo>(createInstances);
            SimpleIoc.Default.Register<ITaskTagRepoExt, TaskTagRepo>(createInstances);
            SimpleIoc.Default.Register<IHyperlinkRepo, HyperlinkRepo>(createInstances);
            SimpleIoc.Default.Register<IArrangeSettingsServiceExt, ArrangeSettingsServiceExt>(createInstances);
            SimpleIoc.Default.Register<IActiveNotificationService, ActiveNotificationService>(createInstances);

            // Both settings interfaces resolve to the IArrangeSettingsServiceExt registration, so
            // local, roaming and extended settings share one cached object.
            SimpleIoc.Default.Register<IArrangeLocalSettingsService>(
                () => ServiceLocator.Current.GetInstance<IArrangeSettingsServiceExt>(), createInstances);
            SimpleIoc.Default.Register<IArrangeRoamingSettingsService>(
                () => ServiceLocator.Current.GetInstance<IArrangeSettingsServiceExt>(), createInstances);
            SimpleIoc.Default.Register<IFinishedDateFilterService, FinishedDateFilterService>(createInstances);
            // Registered under the key "DueDateAnnotationProviderX", so a resolve must pass that
            // key or ask for all instances.
            SimpleIoc.Default.Register<IDateAnnotationProvider>(() => new DueDateAnnotationProviderX(), nameof(DueDateAnnotationProviderX), createInstances);
            SimpleIoc.Default.Register<ICategoryService, CategoryService>(createInstances);

            SimpleIoc.Default.Register<IStatusService, StatusService>(createInstances);
            SimpleIoc.Default.Register<IChecklistService, ChecklistService>(createInstances);
            SimpleIoc.Default.Register<IMessageServiceX, MessageService>(createInstances);
            // IMessageService has no type of its own here: it resolves the IMessageServiceX
            // instance and casts it, so that object must also implement IMessageService.
            SimpleIoc.Default.Register<IMessageService>(() => (IMessageService)ServiceLocator.Current.GetInstance<IMessageServiceX>(), createInstances);
            SimpleIoc.Default.Register<IAuthenticationService, AuthenticationService>(createInstances);
            SimpleIoc.Default.Register<IFeatureSwitchService, FeatureSwitchService>(createInstances);
            SimpleIoc.Default.Register<IRecurrenceServiceExt, RecurrenceServiceExt>(createInstances);
            // The same alias pattern: the base recurrence contract returns the
            // IRecurrenceServiceExt instance.
            SimpleIoc.Default.Register<IRecurrenceService>(
                () => ServiceLocator.Current.GetInstance<IRecurrenceServiceExt>(), createInstances);
            SimpleIoc.Default.Register<ITaskTagService, TaskTagService>(createInstances);
            SimpleIoc.Default.Register<IHyperlinkService, HyperlinkService>(createInstances);
            SimpleIoc.Default.Register<ITaskServiceX, TaskService>(createInstances);
            SimpleIoc.Default.Register<IDataspaceFactory, ArrangeDataspaceFactory>(createInstances);
            SimpleIoc.Default.Register<ISyncService, LiveSyncService>(createInstances);
            SimpleIoc.Default.Register<IReviewService, ReviewService>(createInstances);
            SimpleIoc.Default.Register<IAlarmManageService, AlarmManageService>(createInstances);
        }
    }
}
