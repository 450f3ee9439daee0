/*
 * Fills the alarm part of the sync snapshot from the settings. Each stored JSON string is turned
 * back into a ScheduledToastDataContract and appended to the new dataspace's ScheduledToasts.
 */
using System.Linq;
using Arrange.Services.Interfaces;
using ArrangeV3.Droid.Services.Interfaces;
using ArrangeV3.Models.DataContracts;
using ArrangeV3.Models.DataContracts.V3;
using ArrangeV3.UtilitiesX;
using ArrangeV3.ViewModels.Services.Implementations;
using Newtonsoft.Json;

namespace ArrangeV3.Droid.Services.Implementations
{
    /// <summary>
    /// Builds the sync snapshot; the alarms come from the settings, where they are stored as JSON.
    /// </summary>
    public class ArrangeDataspaceFactory : ArrangeDataspaceFactoryX, IDataspaceFactory
    {
        private readonly IArrangeSettingsServiceExt _settingsService;

        public ArrangeDataspaceFactory(IArrangeSettingsServiceExt settingsService)
        {
            _settingsService = settingsService.IsNotNull(nameof(settingsService));
        }

        protected override void SetAlarms(IMessageServiceX messageService, ArrangeDataspace3 newDataspace)
        {
            var alarms = _settingsService.Alarms;
            // When no alarms were ever saved, ScheduledToasts is left as it was. Alarms keep the
            // Android ID they were stored with, including the int.MinValue marker.
            if (alarms != null)
            {
                newDataspace.ScheduledToasts.AddRange(alarms.Select(a => JsonConvert.DeserializeObject<ScheduledToastDataContract>(a)));
            }
        }
    }
}
