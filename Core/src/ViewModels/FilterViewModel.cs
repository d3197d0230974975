/*
 * Presents one FilterGroups set to a picker as a list of titles and maps the chosen title back to
 * its FilterGroup. SelectedItem holds the title. Each change to it, from the picker or from code,
 * reruns the lookup that sets SelectedFilter, so titles act as keys and the first group with a
 * matching title wins.
 */
using System;
using Xamarin.Forms;
using System.Linq;
using System.Collections.ObjectModel;
using Glad.Api.Models;

namespace Core.ViewModels
{
	public class FilterViewModel : ViewModel
	{
        private string _SelectedItem;
        private FilterGroup _SelectedFilter;
        private FilterGroups _filterGroups;
        private ObservableCollection<string> _Items;

        public FilterViewModel(FilterGroups filterGroups, string filterGroupId)
        {
            _filterGroups = filterGroups;
            Title = filterGroups.Title;
            // Items keeps the order of Groups, so a picker index matches the position in Groups.
            Items = new ObservableCollection<string>(filterGroups.Groups.Select(f => f.Title).ToList());

            if(filterGroupId.HasValue())
            {
                var selectedFilter = filterGroups.Groups.Where(f => f.Id == filterGroupId).FirstOrDefault();

                if(selectedFilter != null)
                {
                    // This is set before SelectedItem, because the SelectedItem change reruns the
                    // title lookup. With duplicate titles, that lookup can replace this group,
                    // found by id, with the first group that has the same title.
                    SelectedFilter = selectedFilter;
                    SelectedItem = selectedFilter.Title;
                }
            }
        }

		public void Clear()
		{
			SelectedFilter = null;
			// Clearing the title also reruns the lookup, which finds no title equal to null and
			// leaves SelectedFilter null.
			SelectedItem = null;
		}

		protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);

			if (e.PropertyName.Equals("SelectedItem"))
			{
				SelectedFilter = _filterGroups.Groups.Where(f => f.Title.Equals(SelectedItem)).FirstOrDefault();
			}
		}

		public string GetTitle(string id)
		{
			var item = FilterGroups.Groups.FirstOrDefault(g => g.Id == id);

			if(item != null)
			{
				return item.Title;
			}

			// An unknown id gives an empty string, not null.
			return string.Empty;
		}

		#region Properties
		public string SelectedItem
		{
			get
			{
				return _SelectedItem;
			}
			set
			{
				if (string.Equals(_SelectedItem, value, StringComparison.Ordinal))
                    return;

                SetProperty(ref _SelectedItem, value);
			}
		}

		public FilterGroup SelectedFilter
		{
			get
			{
				return _SelectedFilter;
			}
			set
			{
				if (_SelectedFilter == value)
                    return;

                SetProperty(ref _SelectedFilter, value);
			}
		}

		public FilterGroups FilterGroups
		{
			get
			{
				return _filterGroups;
			}
			set
			{
				if (_filterGroups == value)
					return;

				SetProperty(ref _filterGroups, value);
			}
		}

		public ObservableCollection<string> Items
		{
			get
			{
				return _Items;
			}
			set
			{
				if (_Items == value)
					return;

				SetProperty(ref _Items, value);
				// HasItems is derived from Items, so its change notice is raised here by hand.
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("HasItems"));
			}
		}

		public bool HasItems
		{
			get
			{
				return Items != null && Items.Count > 0;
			}
		}
		#endregion
	}
}
