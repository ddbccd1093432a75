namespace Microsoft.Xbox.Samples.Video.Controls
{
    /// <summary>
    /// An item of the sample view model's list; the samples show only how many there are.
    /// </summary>
    public class TestObject
    {
    }
}
