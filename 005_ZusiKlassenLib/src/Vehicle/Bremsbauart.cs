/*
 * Lists brake construction types; zero, the enum default, means Undefined.
 */
namespace ZusiKlassenLib.Vehicle
{
    public enum Bremsbauart
    {
        Undefined = 0,
        Disc = 1,
        GreyIronShoe = 2,
        K_Shoe = 3,
        LL_Shoe = 4,
        Matrossow = 5
    }
}
