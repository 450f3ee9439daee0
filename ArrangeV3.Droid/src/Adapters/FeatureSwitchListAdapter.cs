/*
 * Supplies the rows of a list of on/off functions, each showing a name, a description and a switch
 * bound to a FunctionSwitchItem kept in an in-memory list. A switch toggle, or a call to
 * FlipIsEnabled, sets the item's enabled flag and reports the function id and new state through
 * the status callback. A tap on the name or description reports the row position through the text
 * callback. Switches carry the function id as a string tag and text views carry the position, so
 * the listener methods can find the row from the tapped view alone.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using ArrangeV3.Droid.ViewModels;
using ArrangeV3.UtilitiesX;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArrangeV3.Droid.Adapters
{
    /// <summary>
    /// For use with options that have an on/off state.
    /// </summary>
    public class FeatureSwitchListAdapter : BaseAdapter<FunctionSwitchItem>, CompoundButton.IOnCheckedChangeListener, View.IOnClickListener
    {
        /// <summary>
        /// Either callback may be null; every call uses ?. so a missing callback is skipped.
        /// </summary>
        private Action<Guid, bool> _onFeatureStatusChanged;
        private Action<int> _onItemTextTapped;
        private Context _context;
        private List<FunctionSwitchItem> _data;

        public FeatureSwitchListAdapter(Context context, Action<Guid, bool> onFeatureStatusChanged, Action<int> onItemTextTapped)
        {
            _context = Arguments.IsNotNull(context, "context");
            _data = new List<FunctionSwitchItem>();
            _onFeatureStatusChanged = onFeatureStatusChanged;
            _onItemTextTapped = onItemTextTapped;
        }

        /// <summary>
        /// Does not call NotifyDataSetChanged, so items added after the list is shown appear only
        /// after a later refresh.
        /// </summary>
        public void AddItem(FunctionSwitchItem newItem)
        {
            _data.Add(newItem);
        }

        /// <summary>
        /// An out-of-range position throws from the list indexer. The refresh redraws the rows so
        /// each switch shows the flipped state.
        /// </summary>
        public void FlipIsEnabled(int position)
        {
            var item = _data[position];
            item.IsFunctionEnabled = !item.IsFunctionEnabled;
            _onFeatureStatusChanged?.Invoke(item.FunctionId, item.IsFunctionEnabled);
            NotifyDataSetChanged();
        }

        public override FunctionSwitchItem this[int position] => _data[position];

        public override int Count => _data.Count;

        /// <summary>
        /// The row position doubles as the id.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Inflates a new row on every call and ignores convertView, so each row's tags and
        /// listeners belong to its current item.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            /*
             * Inflate rowView and assign label/switch values.
             */
            var rowView = ((LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.ListViewRowOption, null);
            var switchName = rowView.FindViewById<TextView>(Resource.Id.featureSwitchName);
            var switchDescription = rowView.FindViewById<TextView>(Resource.Id.featureSwitchDescription);
            var featureSwitch = rowView.FindViewById<Android.Widget.Switch>(Resource.Id.featureSwitchViewId);
            var dataItem = _data[position];
            rowView.Tag = dataItem.FunctionId.ToString();

            // Set name/value/position for the switch
            featureSwitch.Checked = dataItem.IsFunctionEnabled;
            featureSwitch.Tag = dataItem.FunctionId.ToString(); // Make it easy to identify when the switch is tapped
            // The listener is attached after Checked is set, so setting the initial state does not
            // call OnCheckedChanged.
            featureSwitch.SetOnCheckedChangeListener(this);

            // Set value/position for the text
            switchName.Text = dataItem.FunctionName;
            switchName.Tag = position; // Same idea as the switch above, but for the text part
            switchName.SetOnClickListener(this);

            switchDescription.Text = dataItem.FunctionDescription;
            switchDescription.Tag = position; // Same idea as the switch above, but for the text part
            switchDescription.SetOnClickListener(this);

            return rowView;
        }

        internal IEnumerable<FunctionSwitchItem> GetItems()
        {
            return _data;
        }

        public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
        {
            if (buttonView.Id == Resource.Id.featureSwitchViewId)
            {
                // The tag is the Guid string from GetView. First throws if no item has that id,
                // and with duplicate ids only the first match is updated.
                string tag = buttonView.Tag.ToString();
                Guid featureId = new Guid(tag);
                _onFeatureStatusChanged?.Invoke(featureId, isChecked);
                _data.First(item => item.FunctionId.Equals(featureId)).IsFunctionEnabled = isChecked;
            }
        }

        public void OnClick(View v)
        {
            int index = 0;

            // Taps on other view ids fall through without a callback.
            switch (v.Id)
            {
                case Resource.Id.featureSwitchName:
                    {
                        // Unboxes the int position stored in GetView.
                        index = (int)v.Tag;
                        _onItemTextTapped?.Invoke(index);
                        break;
                    }

                case Resource.Id.featureSwitchDescription:
                    {
                        index = (int)v.Tag;
                        _onItemTextTapped?.Invoke(index);
                        break;
                    }
            }
        }
    }
}
