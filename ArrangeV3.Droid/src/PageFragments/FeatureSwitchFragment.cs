/*
 * Shows a list of feature switches and stores each change through the feature switch service. The
 * adapter calls back with a feature id and its new state, which becomes an enable or disable call.
 * Tapping an item's text flips its switch through the same path. Only one item is listed: the
 * OneDrive sync feature.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using ArrangeV3.Droid.Adapters;
using ArrangeV3.Models.ConstInfo;
using Arrange.Services.Interfaces;
using CommonServiceLocator;
using ArrangeV3.Droid.ViewModels;

namespace ArrangeV3.Droid.PageFragments
{
    public class FeatureSwitchFragment : Android.Support.V4.App.Fragment
    {
        private Context _context;
        private ListView _listView;
        private IFeatureSwitchService _featureSwitchService;
        private FeatureSwitchListAdapter _listViewAdapter;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this._featureSwitchService = ServiceLocator.Current.GetInstance<IFeatureSwitchService>();
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_featureswitch, container, attachToRoot: false);
            // The inflated layout's root is expected to be the ListView itself, and it is returned
            // as the fragment's view.
            this._listView = view as ListView;

            // _context is set in OnAttach, which runs before OnCreateView, so the adapter gets the
            // attached context.
            this._listViewAdapter = new FeatureSwitchListAdapter(this._context, onFeatureStatusChanged: (id, isEnabled) =>
            {
                if (isEnabled)
                {
                    this._featureSwitchService.EnableFeature(id);
                }
                else
                {
                    this._featureSwitchService.DisableFeature(id);
                }
            }, onItemTextTapped: which =>
            {
                // Tapping the bar flips the switch. The adapter reports the change back through
                // onFeatureStatusChanged, which writes it to the service.
                this._listViewAdapter.FlipIsEnabled(which);
            });

            // The starting state is read from the service and defaults to enabled when nothing is
            // stored for this feature.
            this._listViewAdapter.AddItem(new FunctionSwitchItem()
            {
                FunctionId = FeatureIDs.SyncToOneDrive,
                FunctionName = this.GetString(Resource.String.featureswitch_onedrivename),
                FunctionDescription = this.GetString(Resource.String.featureswitch_onedrivedescription),
                IsFunctionEnabled = this._featureSwitchService.IsFeatureEnabled(FeatureIDs.SyncToOneDrive, defaultValue: true)
            });

            this._listView.Adapter = this._listViewAdapter;

            return this._listView;
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            this._context = context;
        }
    }
}
