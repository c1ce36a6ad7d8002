/*
 * Extends ObservableCollection with AddRange, which appends to the inner Items list without
 * raising an event per item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace VelsaRo.GuiPart.ViewModels.Helpers
{
    /// <summary>
    /// Observable collection that adds many items with one Reset notice.
    /// </summary>
    public class RangeObservableCollection<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
                Items.Add(item);
            // The Count and indexer notices come first, then Reset tells bound views to reread the
            // whole list. An empty input still raises all three.
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
