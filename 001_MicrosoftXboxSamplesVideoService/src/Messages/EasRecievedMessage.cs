/*
 * Messenger message with an alert text and expiry; IsExpired converts the expiration date to UTC
 * and compares it with the current UTC time.
 */
namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    using System;
    using GalaSoft.MvvmLight.Messaging;

    public class EasRecievedMessage : MessageBase
    {
        public TimeSpan ExpirationTime { get; set; }

        public string Message { get; set; }

        public DateTime ExpirationDate { get; set; }

        public bool IsExpired()
        {
            return ExpirationDate.ToUniversalTime() < DateTime.UtcNow;
        }
    }
}
