/*
 * Shows one offer in full and lets the player accept or reject it through GameManager. SetData
 * moves the outdated subscription from the previous offer to the new one, sets which buttons are
 * usable and fills the labels. Buttons are disabled after a choice, and also when the shown offer
 * becomes outdated while open.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Offers;
using Managers;
using Sound;

namespace UI.EmailWindow
{
    public class OppenedMessageController : MonoBehaviour
    {
        [SerializeField]
        private Button rejectButton;
        [SerializeField]
        private Button acceptButton;

        [SerializeField]
        private Image clientIcon;
        [SerializeField]
        private TextMeshProUGUI clientName;
        [SerializeField]
        private TextMeshProUGUI offerCreatedTime;
        [SerializeField]
        private TextMeshProUGUI studioName;
        [SerializeField]
        private TextMeshProUGUI messageText;
        [SerializeField]
        private TextMeshProUGUI animatorsCount;
        [SerializeField]
        private TextMeshProUGUI eventDate;
        [SerializeField]
        private TextMeshProUGUI eventDuration;
        [SerializeField]
        private TextMeshProUGUI rewardText;

        private Offer oppenedOffer;

        public void SetData(Offer offer)
        {
            // Dropping the old subscription keeps an earlier offer's outdating from locking the
            // buttons for this one.
            if (oppenedOffer != null)
            {
                oppenedOffer.UnSubscribeOnOutdated(BlockActions);
            }

            gameObject.SetActive(true);

            oppenedOffer = offer;
            oppenedOffer.SubscribeOnOutdated(BlockActions);

            // Reject is allowed only while the offer still waits; whether accept is allowed is
            // left to GameManager.
            rejectButton.interactable = offer.OfferState == OfferState.Created;
            acceptButton.interactable = GameManager.Instance.CanAcceptOffer(offer);

            // Duration in whole minutes, split into hours and minutes below: 150 gives 2 and 30.
            int eventMinutes = (int)(offer.EndTime - offer.StartTime).TotalMinutes;

            clientIcon.sprite = offer.CustomerIcon;
            clientName.text = offer.ClientName;
            offerCreatedTime.text = NumbersFormatter.FormatNumber(offer.OfferCreatedTime.Hour) + ":" +
                                    NumbersFormatter.FormatNumber(offer.OfferCreatedTime.Minute);

            studioName.text = DataManager.Instance.AgencyName;

            messageText.text = offer.Description;

            animatorsCount.text = offer.AnimatorsCount.ToString();
            eventDate.text = NumbersFormatter.FormatNumber(offer.StartTime.Day) + "." +
                            NumbersFormatter.FormatNumber(offer.StartTime.Month) + "." +
                            NumbersFormatter.FormatNumber(offer.StartTime.Year);
            eventDuration.text = NumbersFormatter.FormatNumber(eventMinutes / 60) + "h " +
                                NumbersFormatter.FormatNumber(eventMinutes % 60) + "m";
            rewardText.text = offer.Reward.ToString() + "$";
        }

        private void BlockActions()
        {
            rejectButton.interactable = false;
            acceptButton.interactable = false;
        }

        public void RejectOffer()
        {
            GameManager.Instance.RejectOffer(oppenedOffer);
            // Disabled right away so this panel cannot act on the same offer twice until SetData
            // runs again.
            BlockActions();
            SoundController.Instance.Play(SoundType.UIClick);
        }

        public void AcceptOffer()
        {
            GameManager.Instance.AcceptOffer(oppenedOffer);
            BlockActions();
            SoundController.Instance.Play(SoundType.UIClick);
        }
    }
}
