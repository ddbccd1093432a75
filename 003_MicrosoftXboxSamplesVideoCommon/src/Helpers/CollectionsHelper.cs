namespace Microsoft.Xbox.Samples.Video.Common.Helpers
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Collections helper class.
    /// </summary>
    public static class CollectionsHelper
    {
        /// <summary>
        /// Copies the list items into a new observable collection.
        /// </summary>
        /// <typeparam name="T">The item type.</typeparam>
        /// <param name="list">The source list.</param>
        /// <returns>Observable collection with the list items.</returns>
        public static ObservableCollection<T> ToObservableCollection<T>(this List<T> list)
        {
            // Items are added one by one, so the result holds the same references in the same
            // order; a null list throws.
            ObservableCollection<T> collection = new ObservableCollection<T>();

            foreach (T item in list)
            {
                collection.Add(item);
            }

            return collection;
        }
    }
}
