/// <summary>
/// An enumeration of four ratio values plus RatioUnset, five members in all.
/// </summary>
public enum ScreenRatio
{
	Ratio43,
	Ratio32,
	Ratio1610,
	Ratio169,
	RatioUnset
}
