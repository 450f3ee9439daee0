#pragma warning disable 1591

namespace ArrangeV3.Droid.Services {
    
    
    public partial class Resource {
        
        public partial class String {
            
            // aapt resource value: 0x7f0d00c9
            public const int RT_Feature0IsDisabled = 2131558601;
            
            // aapt resource value: 0x7f0d00c7
            public const int RT_SyncToOneDriveFeatureTitle = 2131558599;
            
            // aapt resource value: 0x7f0d00c8
            public const int enable_feature_0 = 2131558600;
            
            // aapt resource value: 0x7f0d00a6
            public const int sync_back = 2131558566;
            
            // aapt resource value: 0x7f0d00a4
            public const int sync_downloaded_file = 2131558564;
            
            // aapt resource value: 0x7f0d00a3
            public const int sync_downloading_file = 2131558563;
            
            // aapt resource value: 0x7f0d00a7
            public const int sync_finished = 2131558567;
            
            // aapt resource value: 0x7f0d00a5
            public const int sync_merged = 2131558565;
            
            // aapt resource value: 0x7f0d00a1
            public const int sync_stage_initial = 2131558561;
            
            static String() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private String() {
            }
        }
    }
}
#pragma warning restore 1591
