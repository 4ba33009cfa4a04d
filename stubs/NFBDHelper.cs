// Stand-in for the Bluetooth LE advertiser (a device these machines lack): it only records
// whether advertising is on and logs each change.
using Velvirex.Helper;

namespace Velvirex.Bluetooth.NFBD
{
    public class NFBDHelper
    {
        public static readonly NFBDHelper Instance = new NFBDHelper();
        private bool advertising;

        public void StartAdvertisment()
        {
            if (!advertising)
            {
                advertising = true;
                Log.D("advertising started");
            }
        }

        public void StopAdvertisment()
        {
            if (advertising)
            {
                advertising = false;
                Log.D("advertising stopped");
            }
        }
    }
}
