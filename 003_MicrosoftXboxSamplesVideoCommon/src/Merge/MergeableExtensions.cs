namespace Microsoft.Xbox.Samples.Video.Common.Merge
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Mergeable extensions for IList and others.
    /// </summary>
    public static class MergeableExtensions
    {
        /// <summary>
        /// Merges this instance with collection specified. The instances should have the same
        /// type.
        /// </summary>
        /// <typeparam name="T">The collection item type.</typeparam>
        /// <param name="oldCollection">The old collection.</param>
        /// <param name="newCollection">A source list of elements to merge elements from.</param>
        public static void Merge<T>(this IList<T> oldCollection, IList<T> newCollection)
        {
            // Calls the non-generic overload with its defaults, so new items go to the front and
            // unmatched old items are removed.
            Merge(oldCollection as IList, newCollection as IList);
        }

        /// <summary>
        /// Merges this instance with collection specified. The instances should have the same
        /// type.
        /// </summary>
        /// <param name="oldCollection">The old collection.</param>
        /// <param name="newCollection">A source list of elements to merge elements from.</param>
        /// <param name="insertNewInstancesFirst">if set to <c>true</c> [insert new instances first].</param>
        /// <param name="removeUnupdatedOldInstances">
        /// if set to <c>true</c> [remove unupdated old instances].
        /// </param>
        public static void Merge(
            this IList oldCollection,
            IList newCollection,
            bool insertNewInstancesFirst = true,
            bool removeUnupdatedOldInstances = true)
        {
            var processedOldInstances = new List<object>();
            int insertIndex = 0;

            foreach (object newInstance in newCollection)
            {
                bool merged = false;

                // Cost is the product of the two list sizes; one new item may match and merge into
                // several old items.
                foreach (object oldInstance in oldCollection)
                {
                    // Items of different runtime types never match, and a null item throws here.
                    if (newInstance.GetType() == oldInstance.GetType())
                    {
                        IMergeable mergeableNewInstance = newInstance as IMergeable;
                        IMergeable mergeableOldInstance = oldInstance as IMergeable;

                        if (mergeableNewInstance != null && mergeableOldInstance != null)
                        {
                            // new instance and old instance are Mergeable, use explicit merge
                            if (mergeableOldInstance.MergeIdentifier == mergeableNewInstance.MergeIdentifier)
                            {
                                Merge(mergeableOldInstance, mergeableNewInstance);
                                merged = true;
                                processedOldInstances.Add(mergeableOldInstance);
                            }
                        }
                        else if (newInstance.Equals(oldInstance))
                        {
                            // not both Mergeable, so equal instances are merged by default compare
                            Merge(oldInstance, newInstance);
                            merged = true;
                            processedOldInstances.Add(oldInstance);
                        }
                    }
                }

                if (!merged)
                {
                    if (insertNewInstancesFirst)
                    {
                        // New items go to the front in the order they arrive.
                        oldCollection.Insert(insertIndex++, newInstance);
                    }
                    else
                    {
                        oldCollection.Add(newInstance);
                    }

                    // Added items are recorded as processed so the removal pass below keeps them.
                    processedOldInstances.Add(newInstance);
                }
            }

            if (removeUnupdatedOldInstances)
            {
                var unprocessedOldInstances = new List<object>();

                foreach (object oldInstance in oldCollection)
                {
                    // Removals are collected first because removing during the foreach would
                    // invalidate the enumerator.
                    if (!processedOldInstances.Contains(oldInstance))
                    {
                        unprocessedOldInstances.Add(oldInstance);
                    }
                }

                foreach (object oldInstance in unprocessedOldInstances)
                {
                    oldCollection.Remove(oldInstance);
                }
            }
        }

        /// <summary>
        /// Merges the specified old instance with new instance specified. Both instances should be of the same type.
        /// </summary>
        /// <param name="oldCopy">The old copy.</param>
        /// <param name="newCopy">The new copy.</param>
        /// <exception cref="System.ArgumentException">Thrown when the instances have different types.</exception>
        public static void Merge(this object oldCopy, object newCopy)
        {
            // Both arguments must be non-null; a null throws NullReferenceException before this
            // check.
            if (oldCopy.GetType() != newCopy.GetType())
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Could not merge type {0} with type {1}", oldCopy.GetType().Name, newCopy.GetType().Name));
            }

            // iterate through all properties with CAN read AND CAN write
            foreach (var property in oldCopy.GetType().GetProperties().Where(p => p.GetGetMethod() != null && p.GetSetMethod() != null))
            {
                // check if the property is IList, because a direct assign would force a full full copy
                if (typeof(IList).IsAssignableFrom(property.PropertyType))
                {
                    // strong cast old property to List
                    var oldList = (IList)property.GetValue(oldCopy, null);

                    // strong cast new property to List
                    var newList = (IList)property.GetValue(newCopy, null);

                    // special case that avoids full copy in case the property can be merged
                    if (oldList != null && newList != null)
                    {
                        // The nested merge uses the defaults, so old list items missing from the
                        // new list are removed.
                        Merge(oldList, newList);
                    }
                    else
                    {
                        // full copy
                        var newPropertyValue = property.GetValue(newCopy, null);
                        property.SetValue(oldCopy, newPropertyValue, null);
                    }
                }
                else
                {
                    // full copy
                    var newPropertyValue = property.GetValue(newCopy, null);
                    property.SetValue(oldCopy, newPropertyValue, null);
                }
            }
        }
    }
}
