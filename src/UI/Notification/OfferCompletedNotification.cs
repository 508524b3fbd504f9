/*
 * Fills a notification for a finished order with the client's icon and name, the reward prefixed
 * with a plus sign and an order number message.
 */
using Offers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Notification
{
    public class OfferCompletedNotification : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI clientName;
        [SerializeField] private TextMeshProUGUI messageText;
        [SerializeField] private TextMeshProUGUI rewardText;
        [SerializeField] private Image clientIcon;

        public void SetInformation( Offer offer )
        {
            clientIcon.sprite = offer.CustomerIcon;
            rewardText.text = "+" + offer.Reward.ToString();
            messageText.text = "Order #" + offer.OfferNumber.ToString() + " done :)";
            clientName.text = offer.ClientName;
        }
    }
}
