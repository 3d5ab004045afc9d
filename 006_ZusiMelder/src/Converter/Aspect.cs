/*
 * Four signal aspects; each numeric value doubles as an index into IconConverter's image array.
 */
namespace ZusiMelder.Converter
{
	public enum Aspect
	{
		VR0 = 0,
		VR2a = 1,
		VR2b = 2,
		VR1 = 3,
	}
}
