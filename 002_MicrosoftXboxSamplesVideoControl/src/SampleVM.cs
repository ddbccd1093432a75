namespace Microsoft.Xbox.Samples.Video.Controls
{
    using System;
    using System.Collections.Generic;
    using GalaSoft.MvvmLight;
    using Microsoft.Xbox.Samples.Video.Common.Helpers;

    /// <summary>
    /// Sample view model
    /// </summary>
    public class SampleVM : ViewModelBase
    {
        /// <summary>
        /// Test objects
        /// </summary>
        private List<TestObject> testObjects;

        /// <summary>
        /// Initializes a new instance of the SampleVM class.
        /// </summary>
        public SampleVM()
        {
            // After a two second delay the list is replaced with eight new items. This
            // demonstrates a late-arriving data change that a bound view must pick up through
            // property change notification.
            DispatcherTimerHelper.On(TimeSpan.FromSeconds(2), () =>
                {
                    TestObjects =
                        new List<TestObject> { new TestObject(), new TestObject(), new TestObject(), new TestObject(), new TestObject(), new TestObject(), new TestObject(), new TestObject() };
                });
        }

        /// <summary>
        /// Gets or sets TestObjects
        /// </summary>
        public List<TestObject> TestObjects
        {
            get
            {
                return this.testObjects;
            }

            set
            {
                // Change is announced only when the whole list is replaced. Adding to or removing
                // from the existing list raises nothing, because List is not an observable
                // collection.
                this.testObjects = value;
                this.RaisePropertyChanged("TestObjects");
            }
        }
    }
}
