/*
 * Lifecycle stages of an offer, from creation to completion, outdating or rejection.
 */
namespace Offers
{
    public enum OfferState
    {
        Created,
        Active,
        Completed,
        Outdated,
        Rejected
    }
}
