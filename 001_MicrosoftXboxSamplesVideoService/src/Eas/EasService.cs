using System;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Common.Helpers;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Ninject;

namespace Microsoft.Xbox.Samples.Video.Services.Eas
{
    /// <summary>
    /// This can be used as a guidance for other applications to receive and react to Emergency Alert System/Service messages from the network.
    /// Their end to end flow would be similar to the EasService, however their alert messages should be displayed differently.
    /// 
    /// Get the bootstrap url for fetching EAS.
    /// Make a web request to get the data.
    /// Parse the results.
    /// Design an ESA message which contains the AlertMessageType Enum {OrangeFunctional, RedFunctional} 
    /// Send out a message for the listening xbox applications "EasRecievedMessage"
    /// The xbox applications will get the message and take appropriate action. 
    ///Expected action: Consumer may want to show OrangeFunctional Alerts differently than RedFunctional
    /// OrangeFunctional alerts are of lower importance than RedFunctional alerts.
    /// </summary>
    public class EasService : IEasService
    {
        /// <summary>
        /// The interval is set only when EasInitializedMessage arrives; until then the timer is not
        /// started.
        /// </summary>
        private DispatcherTimer easTimer = new DispatcherTimer();
        private int lastSequenceId;

        /// <summary>
        /// Gets or sets the EasDataProvider instance,
        /// </summary>
        [Inject]
        public IEasDataProvider EasDataProvider { get; set; }

        /// <summary>
        /// Registration only; polling waits for EasInitializedMessage, which supplies the interval.
        /// </summary>
        public void StartService()
        {
            Messenger.Default.Register<EasInitializedMessage>(this, OnEasInitialized);
            this.easTimer.Tick += this.easTimer_Tick;
        }

        private void OnEasInitialized(EasInitializedMessage easInitializedMessage)
        {
            // The timer is touched on the UI thread because the message may be sent from
            // elsewhere.
            DispatcherHelper.BeginInvoke(
                () =>
                    {
                        this.easTimer.Interval = easInitializedMessage.PollInterval;
                        this.easTimer.Start();
                    });
        }

        private void easTimer_Tick(object sender, EventArgs e)
        {
            // Getting the latest EasMessage
            this.EasDataProvider.GetLatestEasMessage(
                (EasModel easMessage, bool isValidHash) =>
                    {
                        // A repeated sequence or an alert whose end time has passed is dropped;
                        // comparing in UTC avoids time-zone shifts.
                        if (this.lastSequenceId != easMessage.Sequence && easMessage.EventEndTime.ToUniversalTime() >= DateTime.UtcNow)
                        {   
                            // An alert failing the hash check is not recorded, so a later valid
                            // copy with the same sequence is still sent.
                            if (isValidHash)
                            {
                                this.LastBroadcastedMessage = new EasRecievedMessage()
                                {
                                    Message = easMessage.AlertText,
                                    ExpirationTime = easMessage.AlertTimeRemaining,
                                    ExpirationDate = easMessage.EventEndTime.ToUniversalTime()
                                };

                                // The sequence is stored only after a valid alert, so each valid
                                // sequence is broadcast once.
                                this.lastSequenceId = easMessage.Sequence;

                                // send a message that need to be received by consumers.
                                Messenger.Default.Send<EasRecievedMessage>(this.LastBroadcastedMessage);
                            }
                        }
                    });
        }

        public void StopService()
        {
            Messenger.Default.Unregister<EasInitializedMessage>(this, OnEasInitialized);
            this.easTimer.Tick -= this.easTimer_Tick;
        }

        /// <summary>
        /// Gets the last broadcasted message.
        /// </summary>
        /// <value>The last broadcasted message.</value>
        public EasRecievedMessage LastBroadcastedMessage { get; private set; }
    }
}
