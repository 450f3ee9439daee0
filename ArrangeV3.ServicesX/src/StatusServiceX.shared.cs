/*
 * Looks up task statuses in the status repository by numeric ID or by name, and subclasses supply
 * the icon for a status ID.
 */
using Arrange.Services.Interfaces;
using ArrangeV3.DBsX.Repos.V4;
using ArrangeV3.Models.Entities;
using ArrangeV3.UtilitiesX;
using System;
using System.Linq;

namespace ArrangeV3.ServicesX
{
    public abstract class StatusServiceX : IStatusService
    {
        private readonly StatusRepo _statusRepo;

        public StatusServiceX( StatusRepo statusRepo )
        {
            _statusRepo = Arguments.IsNotNull( statusRepo, "statusRepo" );
        }

        public abstract string GetStatusIcon( int id );

        public Status GetStatusById(int id)
        {
            return _statusRepo.Select(id);
        }

        public Status GetStatusByName(string statusName)
        {
            Arguments.IsNotNullOrEmpty(statusName, nameof(statusName));
            // The name match ignores case and returns the first match, or null when none matches.
            return _statusRepo.Select(s => s.StatusName.Equals(statusName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        }
    }
}
