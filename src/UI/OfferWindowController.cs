/*
 * Lists accepted offers followed by completed ones in one container, reusing row objects kept in
 * two pools. On each update every pooled row is hidden first. Rows are then reactivated or created
 * to match the game manager's current lists, filled with offer data and ordered by sibling index.
 * Accepted offers call UpdateOrders when they complete, so the list redraws itself while the
 * window is enabled.
 */
using Managers;
using Offers;
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    public class OfferWindowController : MonoBehaviour
    {
        [SerializeField] private GameObject acceptedPrefab;
        [SerializeField] private GameObject completedPrefab;
        [SerializeField] private Transform cellsContainer;

        private List<OfferCellController> acceptedPool = new List<OfferCellController>();
        private List<OfferCellController> completedPool = new List<OfferCellController>();

        private void OnEnable()
        {
            UpdateOrders();
        }

        public void UpdateOrders()
        {
            acceptedPool.ForEach( x => x.gameObject.SetActive( false ) );
            var acceptedList = GameManager.Instance.GetAcceptedOffers();
            // The pool size is taken before the loop, so rows created inside it are not mistaken
            // for reused ones.
            var acceptedPoolCount = acceptedPool.Count;
            for( int i = 0; i < acceptedList.Count; i++ )
            {
                OfferCellController cell = null;
                if( acceptedPoolCount > i )
                {
                    cell = acceptedPool[i];
                    cell.gameObject.SetActive( true );
                }
                else
                {
                    cell = Instantiate( acceptedPrefab, cellsContainer ).GetComponent<OfferCellController>();
                    acceptedPool.Add( cell );
                }

                Offer offer = acceptedList[i];
                cell.SetData( offer );

                // Completion of this offer triggers a full rebuild of both lists.
                offer.SubscribeOnCompleted( UpdateOrders );

                cell.transform.SetSiblingIndex( i );

            }

            completedPool.ForEach( x => x.gameObject.SetActive( false ) );
            var completedList = GameManager.Instance.GetCompletedOffers();
            var completedPoolCount = completedPool.Count;
            for( int i = 0; i < completedList.Count; i++ )
            {
                OfferCellController cell = null;
                if( completedPoolCount > i )
                {
                    cell = completedPool[i];
                    cell.gameObject.SetActive( true );
                }
                else
                {
                    cell = Instantiate( completedPrefab, cellsContainer ).GetComponent<OfferCellController>();
                    completedPool.Add( cell );
                }

                Offer offer = completedList[i];
                cell.SetData( offer );

                // Completed rows are placed after all accepted rows: with 2 accepted offers, the
                // first completed row gets sibling index 2.
                cell.transform.SetSiblingIndex( i + acceptedList.Count );

            }
        }

        private void OnDisable()
        {
            // Unsubscribes from the offers accepted at this moment; enabling the window again runs
            // OnEnable and subscribes anew.
            GameManager.Instance.GetAcceptedOffers()
                .ForEach( x =>
                    x.UnSubscribeOnCompleted( UpdateOrders )
                );
        }
    }
}
