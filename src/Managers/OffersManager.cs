/*
 * Tracks offers by state. The offers list holds every live offer, createdOffers, acceptedOffers
 * and completedOffers hold those in each stage, and dataManager.Offers holds the saved OfferData.
 * On load, Offer objects are rebuilt from the save and sorted into the state lists; created offers
 * are removed when they become outdated, and accepted ones pass to CompleteOffer when done.
 * Accepting, completing, rejecting, closing and cancelling move an offer between these lists, and
 * because the saved list is changed directly, it is written at the next save.
 */
using System.Collections.Generic;
using Costumes;
using Employees;
using Offers;
using UnityEngine;
using UnityEngine.Events;
using Utils;

namespace Managers
{
    public class OffersManager : MonoBehaviour
    {
        [SerializeField] private IconConfig customersIcons;
        
        protected List<Offer> offers = new List<Offer>();
        private List<Offer> acceptedOffers = new List<Offer>();
        private List<Offer> createdOffers = new List<Offer>();
        private List<Offer> completedOffers = new List<Offer>();

        private DataManager dataManager;

        private void Start()
        {
            dataManager = DataManager.Instance;
            
            dataManager.SubscribeOnLoad(() =>
            {
                foreach (var data in dataManager.Offers)
                {
                    Offer offer = new Offer();
                    offer.SetData(data, customersIcons.GetSpriteByID(data.customerIconID));
                    offers.Add(offer);
                }

                acceptedOffers = offers.FindAll(x => x.IsAccepted());
                createdOffers = offers.FindAll(x => x.OfferState == OfferState.Created);
                completedOffers = offers.FindAll(x => x.OfferState == OfferState.Completed);
                
                createdOffers.ForEach(offer =>
                {
                    offer.SubscribeOnOutdated(() =>
                    {
                        RemoveOffer(offer);
                    });
                });
                
                acceptedOffers.ForEach(offer =>
                {
                    offer.SubscribeOnCompleted(() =>
                    {
                        CompleteOffer(offer);
                    });
                });
            });
        }

        public void AcceptOffer(Offer offer)
        {
            offer.AcceptOffer();

            acceptedOffers.Add(offer);
            createdOffers.Remove(offer);

            offer.SubscribeOnCompleted(() =>
            {
                CompleteOffer(offer);
            });
        }

        public void RejectOffer(Offer offer)
        {
            offer.Reject();
            
            RemoveOffer(offer);
            createdOffers.Remove(offer);
        }

        public void CompleteOffer(Offer offer)
        {
            // Completed offers stay in offers and the saved list until CloseOffer; the reward goes
            // through both setters, each of which saves when saveOnChange is set.
            acceptedOffers.Remove(offer);
            completedOffers.Add(offer);

            GameManager.Instance.SendOrderNotification(offer);
            DataManager.Instance.Budget += offer.Reward;
            DataManager.Instance.EarnedMoney += offer.Reward;
        }

        public void AddNewOffer(Offer offer)
        {
            offers.Add(offer);
            createdOffers.Add(offer);
            
            dataManager.Offers.Add(offer.GetData());
            
            offer.SubscribeOnOutdated(() =>
            {
                RemoveOffer(offer);
            });
        }

        /// <summary>
        /// Clears the offer only from offers, the saved list and createdOffers; callers drop it
        /// from the accepted or completed list themselves.
        /// </summary>
        private void RemoveOffer(Offer offer)
        {
            offer.CancelOffer();
            offers.Remove(offer);
            dataManager.Offers.Remove(offer.GetData());
            createdOffers.Remove(offer);
        }

        public void CloseOffer(Offer offer)
        {
            RemoveOffer(offer);
            completedOffers.Remove(offer);
        }
        
        public void CancelOffer(Offer offer)
        {
            offer.CancelOffer();
            
            RemoveOffer(offer);
            acceptedOffers.Remove(offer);
        }

        /// <summary>
        /// These return the live lists, so changes made by a caller alter this manager's state.
        /// </summary>
        public List<Offer> GetCreatedOffers()
        {
            return createdOffers;
        }

        public List<Offer> GetAcceptedOffers()
        {
            return acceptedOffers;
        }

        public List<Offer> GetCompletedOffers()
        {
            return completedOffers;
        }
    }
}
