/*
 * Maps task status ids to drawable resource names for the Android side. The rest of status
 * handling comes from the shared base class, which receives the status repository.
 */
using System;
using ArrangeV3.Models.Entities;
using ArrangeV3.DBsX.Repos.V4;
using Arrange.Services.Interfaces;
using StatusServiceX = ArrangeV3.ServicesX.StatusServiceX;

namespace ArrangeV3.Droid.Services.Implementations
{
    public class StatusService : StatusServiceX, IStatusService
    {
        public StatusService(StatusRepo statusRepo)
            : base(statusRepo)
        {
        }

        /// <summary>
        /// Maps a status id to a drawable resource name. Ids outside the enum cases throw.
        /// </summary>
        public override string GetStatusIcon(int id)
        {
            // Every non-default case assigns iconRes, so null is never returned.
            string iconRes = null;

            // The int is cast with no range check, so any value that matches none of the five
            // listed members falls through to default.
            switch ((TaskItemStatus)id)
            {
                case TaskItemStatus.New:

                    iconRes = "ic_new";

                    break;
                case TaskItemStatus.InProgress:

                    iconRes = "ic_inprogress";

                    break;
                case TaskItemStatus.Blocked:

                    iconRes = "ic_blocked";

                    break;
                case TaskItemStatus.Cancelled:

                    iconRes = "ic_cancelled";

                    break;
                case TaskItemStatus.Finished:

                    iconRes = "ic_finished";

                    break;

                default:
                    // The exception names only the parameter, not the value that was rejected.
                    throw new ArgumentOutOfRangeException(nameof(id));
            }

            return iconRes;
        }
    }
}
