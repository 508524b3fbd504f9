/*
 * Spawns a notification under a container for a completed offer or a paid salary and fills it
 * through its SetInformation. It then plays the notification sound and schedules the object's
 * destruction.
 */
using UnityEngine;

namespace UI.Notification
{
    public class NotificationManager : MonoBehaviour
    {
        [SerializeField] private Transform notificationContainer;
        [SerializeField] private GameObject offerComplitedNotification;
        [SerializeField] private GameObject salaryNotification;

        /// <summary>
        /// Seconds a notification stays before Destroy removes it; each one is timed separately
        /// from its own creation.
        /// </summary>
        [SerializeField] private float notificationLiveTime = 5f;

        public void SendOfferCompletedNotification(Offers.Offer offer)
        {
            OfferCompletedNotification notification = Instantiate( offerComplitedNotification, notificationContainer ).GetComponent<OfferCompletedNotification>();
            notification.SetInformation( offer );
            Destroy( notification.gameObject, notificationLiveTime );
            Sound.SoundController.Instance.Play( SoundType.Notification );
        }

        public void SendSalaryNotification( int salary )
        {
            SalaryNotification notification = Instantiate( salaryNotification, notificationContainer ).GetComponent<SalaryNotification>();
            notification.SetInformation( salary );
            Destroy( notification.gameObject, notificationLiveTime );
            Sound.SoundController.Instance.Play( SoundType.Notification );
        }
    }
}
