/*
 * Fills the email window with one row per offer returned by GameManager.GetCreatedOffers and opens
 * the first offer in the detail panel. Row objects are reused across refreshes, and a refresh
 * happens each time the window is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using Offers;
using Managers;

namespace UI.EmailWindow
{
    public class EmailWindowController : MonoBehaviour
    {
        private List<MessageRow> messagesRowsPool = new List<MessageRow>();

        [SerializeField]
        private OppenedMessageController messageController;
        [SerializeField]
        private GameObject messageRowPrefab;
        [SerializeField]
        private Transform messagesContainer;

        private void OnEnable()
        {
            UpdateEmails();
        }

        public void UpdateEmails()
        {
            messageController.gameObject.SetActive(false);

            // All rows are hidden first, and rows beyond the current message count stay hidden.
            // For example, 3 pooled rows and 5 messages reuse 3 rows and instantiate 2.
            messagesRowsPool.ForEach(x => x.gameObject.SetActive(false));
            var messages = GameManager.Instance.GetCreatedOffers();
            int poolSize = messagesRowsPool.Count;
            Offer firstOffer = null;
            for (int i = 0; i < messages.Count; i++)
            {
                MessageRow row = null;
                if (poolSize > i)
                {
                    row = messagesRowsPool[i];
                    row.gameObject.SetActive(true);
                }
                else
                {
                    row = Instantiate(messageRowPrefab, messagesContainer).GetComponent<MessageRow>();
                    messagesRowsPool.Add(row);
                }
                var orderInfo = messages[i];
                // orderInfo is declared inside the loop, so each row's click opens its own offer.
                row.SetData(orderInfo, () =>
                {
                    messageController.SetData(orderInfo);
                });
                // Keeps the on-screen order equal to the list order, even for reused rows.
                row.transform.SetSiblingIndex(i);
                if (i == 0)
                {
                    firstOffer = orderInfo;
                }
            }
            // With no offers, the detail panel stays hidden.
            if (firstOffer != null)
            {
                messageController.SetData(firstOffer);
            }
        }
    }
}
