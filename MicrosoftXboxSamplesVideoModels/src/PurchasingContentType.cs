namespace Microsoft.Xbox.Samples.Video.Models
{
    /// <summary>
    /// How a video is paid for.
    /// </summary>
    public enum PurchasingContentType
    {
        FreeContent,

        Paid,

        Purchase,

        Streaming,

        Premium,

        PerItem,

        Rent,

        Buy,
    }
}
