/*
 * Shows one offer's client, text and creation date as a clickable row.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Offers;

namespace UI.EmailWindow
{
    public class MessageRow : MonoBehaviour
    {
        [SerializeField]
        private Button rowButton;
        [SerializeField]
        private TextMeshProUGUI clientName;
        [SerializeField]
        private TextMeshProUGUI messageText;
        [SerializeField]
        private TextMeshProUGUI messageDate;

        private UnityEngine.Events.UnityAction clickOnButtonAction;

        public void SetData(Offer offer, UnityEngine.Events.UnityAction clickOnButtonAction)
        {
            this.clickOnButtonAction = clickOnButtonAction;

            clientName.text = offer.ClientName;
            messageText.text = offer.Description;
            // The date reads day.month.year from the offer's creation time.
            messageDate.text = NumbersFormatter.FormatNumber(offer.OfferCreatedTime.Day) + "." +
                                                             NumbersFormatter.FormatNumber(offer.OfferCreatedTime.Month) + "." +
                                                             NumbersFormatter.FormatNumber(offer.OfferCreatedTime.Year);
            // The listener is removed only in OnDisable, using the stored action. The row must
            // therefore be disabled between SetData calls to hold a single listener, and
            // EmailWindowController hides rows before reusing them.
            rowButton.onClick.AddListener(clickOnButtonAction);
        }

        private void OnDisable()
        {
            rowButton.onClick.RemoveListener(clickOnButtonAction);
        }
    }
}
