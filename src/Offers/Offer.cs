/*
 * Models one customer offer. OfferData holds the serializable fields, and Offer wraps it with a
 * sprite, state changes and two events. Each Offer subscribes to the Calendar timer when
 * constructed. On every tick it checks whether a waiting offer has passed its outdated time or an
 * accepted one has passed its end time, and raises onOutdated or onCompleted. Calendar.Instance
 * must exist before an Offer is created, and Reject and CancelOffer detach it from the timer.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using Managers;

namespace Offers
{
    public class Offer
    {
        protected UnityEvent onCompleted = new UnityEvent();
        protected UnityEvent onOutdated = new UnityEvent();

        /// <summary>
        /// Subscribes before SetData runs, so a tick in between finds _data null and is only
        /// logged.
        /// </summary>
        public Offer()
        {
            OfferCreated();
        }

        protected OfferData _data;
        protected Sprite customerIcon;

        public int AnimatorsCount
        {
            get { return _data.animatorsCount; }
        }

        public DateTime StartTime
        {
            get { return _data.startTime; }
        }
        public DateTime EndTime
        {
            get { return _data.endTime; }
        }

        public Sprite CustomerIcon
        {
            get { return customerIcon; }
        }

        public string ClientName
        {
            get { return _data.customerName; }
        }

        public string Description
        {
            get { return _data.description; }
        }

        public DateTime OfferCreatedTime
        {
            get { return _data.offerCreatedTime; }
        }

        public int Reward
        {
            get { return _data.reward; }
        }

        public int OfferNumber
        {
            get {  return _data.offerNumber; }
        }

        public OfferState OfferState
        {
            get { return _data.state; }
        }
        public void SetData(OfferData data, Sprite icon)
        {
            _data = data;
            customerIcon = icon;
        }

        public OfferData GetData()
        {
            return _data;
        }

        /// <summary>
        /// True only while Active; a finished offer is Completed and returns false.
        /// </summary>
        public bool IsAccepted()
        {
            return _data.state == OfferState.Active;
        }

        public void OfferCreated()
        {
            Calendar.Instance.SubscribeOnTimer(CalendarTimeChanged);
        }

        public void AcceptOffer()
        {
            _data.state = OfferState.Active;
        }

        public void Reject()
        {
            Calendar.Instance.UnSubscribeOnTimer(CalendarTimeChanged);
            _data.state = OfferState.Rejected;
        }

        /// <summary>
        /// Only detaches from the timer; the state is left as it was.
        /// </summary>
        public void CancelOffer()
        {
            Calendar.Instance.UnSubscribeOnTimer(CalendarTimeChanged);
        }

        public void SubscribeOnCompleted(UnityAction callback)
        {
            onCompleted.AddListener(callback);
        }

        public void UnSubscribeOnCompleted(UnityAction callback)
        {
            onCompleted.RemoveListener(callback);
        }

        public void SubscribeOnOutdated(UnityAction callback)
        {
            onOutdated.AddListener(callback);
        }

        public void UnSubscribeOnOutdated(UnityAction callback)
        {
            onOutdated.RemoveListener(callback);
        }

        public void CalendarTimeChanged(DateTime dateTime)
        {
            OfferData data = GetData();
            if (data == null)
            {
                Debug.LogError(" data is null");
                return;
            }

            // Only Created offers can outdate and only Active ones can complete. Each branch
            // changes the state it tests, so the next tick does not raise the same event again.
            if (data.state == OfferState.Created
                && data.outdatedTime <= dateTime)
            {
                Debug.Log("Outdated");
                data.state = OfferState.Outdated;
                onOutdated.Invoke();
            }
            else if (data.state == OfferState.Active
                && data.endTime <= dateTime)
            {
                Debug.Log("completed");
                data.state = OfferState.Completed;
                onCompleted.Invoke();
            }
        }
    }

    /// <summary>
    /// Shared base holding the ID and the event interval; OfferData adds the rest.
    /// </summary>
    [System.Serializable]
    public class OfferTime
    {
        public Guid ID;
        public DateTime startTime;
        public DateTime endTime;
    }

    [System.Serializable]
    public class OfferData : OfferTime
    {
        /// <summary>
        /// Every new OfferData gets a fresh random ID, and animatorsCount starts at 1.
        /// </summary>
        public OfferData()
        {
            ID = Guid.NewGuid();
        }
        
        public OfferState state;
        public string customerIconID;
        public string customerName;
        public string description;

        public DateTime offerCreatedTime;
        public DateTime outdatedTime;

        public int reward;
        public int offerNumber;
        public int animatorsCount = 1;
    }
}
