/*
 * Shows one offer in a row and lets the player close or cancel it through the game manager, after
 * which the row hides itself. SetData must come first, since both actions use the offer it stored.
 */
using Managers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class OfferCellController : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI durationText;
        [SerializeField] private TextMeshProUGUI dateText;
        [SerializeField] private TextMeshProUGUI rewardText;
        [SerializeField] private TextMeshProUGUI animatorsCount;
        [SerializeField] private TextMeshProUGUI clientName;
        [SerializeField] private Image clientIcon;

        private Offers.Offer offerData;

        public void SetData( Offers.Offer offer )
        {
            offerData = offer;

            // The duration is cut to whole minutes, then split: 150 minutes gives 2 for hours and
            // 30 for minutes.
            int durationMinute = (int)( offer.EndTime - offer.StartTime ).TotalMinutes;
            durationText.text = NumbersFormatter.FormatNumber(durationMinute / 60) + "h " + NumbersFormatter.FormatNumber( durationMinute % 60 ) + "m";
            // The date uses the start time only, in day.month.year order.
            dateText.text = NumbersFormatter.FormatNumber( offer.StartTime.Day ) + "." + NumbersFormatter.FormatNumber( offer.StartTime.Month ) + "." + NumbersFormatter.FormatNumber( offer.StartTime.Year );
            rewardText.text = offer.Reward.ToString() + "$";
            animatorsCount.text = offer.AnimatorsCount.ToString();
            clientName.text = offer.ClientName;
            clientIcon.sprite = offer.CustomerIcon;
        }

        public void CloseOffer()
        {
            GameManager.Instance.CloseOffer( offerData );
            // The row is only deactivated, not destroyed, so the window's pool can show it again.
            this.gameObject.SetActive( false );
            Sound.SoundController.Instance.Play( SoundType.UIClick );
        }

        public void CancelOffer()
        {
            GameManager.Instance.CancelOffer( offerData );
            this.gameObject.SetActive( false );
            Sound.SoundController.Instance.Play( SoundType.UIClick );
        }
    }
}
