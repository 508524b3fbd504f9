/*
 * Sex options for generated people; None is the default zero value.
 */
namespace Peoples
{
    public enum Sex
    {
        None,
        Male,
        Female,
    }
}
