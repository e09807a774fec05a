/*
 * Protector for a permanent license: it reports -1 days left and a fixed serial key, and keeps the
 * base defaults for everything else.
 */
namespace MessageViewer.License
{
	public class PermanentLicProtector : BaseLicProtector
	{
		public PermanentLicProtector()
		{
		}

		public override LicType License()
		{
			return LicType.Permanent;
		}

		public override int DaysLeft()
		{
			return -1;
		}

		public override string SerialKey()
		{
			return "PERL-ZSSU-KSWV-TFMP-WLSD";
		}
	}
}
