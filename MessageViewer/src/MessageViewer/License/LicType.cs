/*
 * License states, numbered explicitly from Permanent (0) to Missing (3).
 */
namespace MessageViewer.License
{
	public enum LicType
	{
		Permanent = 0,
		Evaluation = 1,
		Expired = 2,
		Missing = 3,
	}
}
