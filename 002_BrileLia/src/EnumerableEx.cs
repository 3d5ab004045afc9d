/*
 * Copies any sequence into a new observable collection, adding items one at a time in enumeration
 * order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BrileLia
{
    public static class EnumerableEx
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> obj)
        {
            ObservableCollection<T> coll=new ObservableCollection<T>();
            // The source is enumerated once, and an empty source yields an empty collection.
            foreach (var o in obj )
            {
                coll.Add(o);
            }
            return coll;
        }
    }
}
