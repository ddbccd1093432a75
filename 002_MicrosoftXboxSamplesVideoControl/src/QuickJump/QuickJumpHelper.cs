/*
 * Helpers for a quick-jump list. They classify the root visual's aspect ratio, detect design mode,
 * and build a list of half-hour DateTime slots. GetSegmentMarkerItemsIndiciesForDateTimeItemsList
 * reads that list and returns the indices of midnight entries.
 */
using System; 
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace Microsoft.Xbox.Samples.Video.Controls.QuickJump
{
    public static class QuickJumpHelper
    {
        public static AspectRatio GetCurrentAspectRatio
        {
            get
            {
                // Stays Unknown when there is no root visual or it has no size yet, such as before
                // layout.
                AspectRatio selectedAspectRatio = AspectRatio.Unknown;
                FrameworkElement container = Application.Current.RootVisual as FrameworkElement;
                if (container != null && container.ActualWidth > 0 && container.ActualHeight > 0)
                {
                    // The ratio is truncated to thousandths so that near matches compare equal.
                    // For example, 1280x720 gives 1777, which matches floor(16/9*1000). 1024x768
                    // gives 1333 for 4:3. 1920x1200 gives 1600, which is Other.
                    int ratio = (int)Math.Floor((container.ActualWidth / container.ActualHeight) * 1000.0);
                    if ((ratio).Equals((int)Math.Floor((16.0 / 9.0) * 1000.0)))
                    {
                        selectedAspectRatio = AspectRatio.SixteenByNine;
                    }
                    else if ((ratio).Equals((int)Math.Floor((4.0 / 3.0) * 1000.0)))
                    {
                        selectedAspectRatio = AspectRatio.FourByThree;
                    }
                    else
                    {
                        selectedAspectRatio = AspectRatio.Other;
                    }
                }

                return selectedAspectRatio;
            }
        }

        public static bool IsDesignMode()
        {
            // Also true when the running application is the base Application type rather than a
            // derived one.
            return Application.Current == null || Application.Current.GetType() == typeof(Application) || DesignerProperties.IsInDesignTool;
        }

        public static List<object> GetDateTimeItemsList(DateTime startDateTime, TimeSpan duration)
        {
            List<object> dateTimeItemsList = new List<object>();

            // The start is truncated to its hour, and the end is 23:30 on the day that start plus
            // duration falls on, inclusive. For example, a start of 14:20 with one day's duration
            // runs from 14:00 to 23:30 the next day, in 30-minute steps.
            for (DateTime currentDateTime = startDateTime.Date.AddHours(startDateTime.Hour),
                end = currentDateTime.Add(duration).Date.AddHours(23).AddMinutes(30);
                currentDateTime <= end; currentDateTime = currentDateTime.Add(TimeSpan.FromMinutes(30)))
            {
                dateTimeItemsList.Add(currentDateTime);
            }

            return dateTimeItemsList;
        }

        public static List<int> GetSegmentMarkerItemsIndiciesForDateTimeItemsList(List<object> itemsList)
        {
            var indexList = new List<int>();

            if (itemsList != null)
            {
                for (int i = 0, count = itemsList.Count; i < count; i++)
                {
                    if (itemsList[i] is DateTime)
                    {
                        DateTime dateTime = (DateTime)itemsList[i];
                        // Midnight entries mark day boundaries. Non-DateTime items are skipped,
                        // and a null list yields an empty result.
                        if (dateTime.Hour == 0 && dateTime.Minute == 0)
                        {
                            indexList.Add(i);
                        }
                    }
                }
            }

            return indexList;
        }
    }
}
