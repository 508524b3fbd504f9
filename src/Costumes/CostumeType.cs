/*
 * The costume kinds that can be bought, sold and booked.
 */
namespace Costumes
{
    public enum CostumeType
    {
        Rabbit,
        Bear,
        MickeyMouse,
        Superman,
        Pikachu,
        Carrot,
        Minion,
        SpiderMan,
        Tomato
    }
}
