/*
 * Implements the selection half of ILoopingSelectorDataSource and leaves stepping to subclasses
 * through GetNext and GetPrevious. Setting SelectedItem stores the value and then raises
 * SelectionChanged with the old and new items.
 */
using System;
using System.Windows.Controls;
using Microsoft.Phone.Controls.Primitives;

namespace PocketRuler.ViewModels
{
    public abstract class LoopingDataSourceBase : ILoopingSelectorDataSource

    {
        private object selectedItem;

        #region ILoopingSelectorDataSource implementation

        public abstract object GetNext(object relativeTo);
        public abstract object GetPrevious(object relativeTo);

        public object SelectedItem
        {
            get { return selectedItem; }
            set
            {
                // object.Equals compares boxed ints and strings by value, so reassigning an equal
                // item raises no event.
                if (!object.Equals(selectedItem, value))
                {
                    var oldSelectedItem = selectedItem;
                    selectedItem = value;
                    OnSelectionChanged(oldSelectedItem, selectedItem);
                }
            }
        }
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        #endregion

        protected virtual void OnSelectionChanged(object oldSelectedItem, object newSelectedItem)
        {
            // Copying the delegate keeps the null check and the call on the same handler list.
            var handler = SelectionChanged;
            if (handler != null)
            {
                // Each side is a one-element array; the first assignment reports null as the old
                // item.
                handler(this, new SelectionChangedEventArgs(new[] { oldSelectedItem }, new[] { newSelectedItem }));
            }
        }
    }
}
