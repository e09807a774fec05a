/*
 * Protector for a missing license: it reports type Missing, -1 days left and an empty serial key,
 * and keeps the base defaults for everything else.
 */
namespace MessageViewer.License {
    public class MissingLicProtector : BaseLicProtector {

        public MissingLicProtector() { }

        public override LicType License() {
            return LicType.Missing;
        }

        public override int DaysLeft() {
            return -1;
        }

        public override string SerialKey() {
            return "";
        }
    }
}
