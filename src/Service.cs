/*
 * Service class that either the service control manager or Main drives. OnStart starts a Bluetooth
 * discovery socket server and sets Started, and OnStop stops the server.
 */
using Velvirex.Bluetooth;
using System.ServiceProcess;

namespace QuavaTor
{
    public partial class Service : ServiceBase
    {
        public Service()
        {
            InitializeComponent();
        }

        public void Start()
        {
            // OnStart never reads its arguments, so this placeholder array has no effect.
            string[] argv = new string[] { "0" };
            this.OnStart(argv);
        }

        /// <summary>
        /// Whether OnStart has run, from Start or from the service control manager.
        /// </summary>
        public bool Started { get; private set; }

        public void Stop()
        {
            this.OnStop();
        }

        protected override void OnStart(string[] args)
        {
            Started = true;
            BleDiscoveryService.Instance.InitStartSocketServer();
        }

        protected override void OnStop()
        {
            BleDiscoveryService.Instance.StopSocketServer();
        }
    }
}
