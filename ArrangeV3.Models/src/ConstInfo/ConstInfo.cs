using System;

namespace ArrangeV3.Models.ConstInfo
{
    public static class FeatureIDs
    {
        /// <summary>
        /// A settings key: the value must never change.
        /// </summary>
        public static readonly Guid SyncToOneDrive = new Guid("3c0e8d52-6f4b-4a8e-9b1d-5a7f2c9e41b6");
    }

    public class Sync
    {
        /// <summary>
        /// The sync file on OneDrive, relative to the drive's root.
        /// </summary>
        public const string SyncFilePath = "ArrangeSync/ArrangeSync.arg";
    }
}
