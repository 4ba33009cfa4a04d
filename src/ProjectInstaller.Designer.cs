namespace QuavaTor
{
    partial class ProjectInstaller
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.VelvirexProcessInstaller = new System.ServiceProcess.ServiceProcessInstaller();
            this.VelvirexInstaller = new System.ServiceProcess.ServiceInstaller();
            // 
            // VelvirexProcessInstaller
            // 
            this.VelvirexProcessInstaller.Account = System.ServiceProcess.ServiceAccount.LocalService;
            this.VelvirexProcessInstaller.Password = null;
            this.VelvirexProcessInstaller.Username = null;
            // 
            // VelvirexInstaller
            // 
            this.VelvirexInstaller.Description = "QuavaTor Connect";
            this.VelvirexInstaller.DisplayName = "QuavaTor";
            this.VelvirexInstaller.ServiceName = "QuavaTor";
            this.VelvirexInstaller.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            this.VelvirexInstaller.AfterInstall += new System.Configuration.Install.InstallEventHandler(VelvirexInstaller_AfterInstall);
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.VelvirexProcessInstaller,
            this.VelvirexInstaller});

        }
        #endregion

        private System.ServiceProcess.ServiceProcessInstaller VelvirexProcessInstaller;
        private System.ServiceProcess.ServiceInstaller VelvirexInstaller;

        public string ServiceName
        {
            get
            {
                return VelvirexInstaller.ServiceName;
            }
        }

        private void serviceProcessInstaller1_AfterInstall(object sender, System.Configuration.Install.InstallEventArgs e)
        {
            System.ServiceProcess.ServiceController service = new System.ServiceProcess.ServiceController(VelvirexInstaller.ServiceName);
            service.Start();
        }

        private void VelvirexInstaller_AfterInstall(object sender, System.Configuration.Install.InstallEventArgs e)
        {
            bool IsRun = false;
            System.ServiceProcess.ServiceController[] services = System.ServiceProcess.ServiceController.GetServices();
            foreach (System.ServiceProcess.ServiceController service in services)
            {
                if (service.ServiceName.ToLower() == VelvirexInstaller.ServiceName.ToLower())
                {
                    IsRun = service.Status == System.ServiceProcess.ServiceControllerStatus.Running;
                    break;
                }
            }
            if (IsRun)
            {
                return;
            }
            try
            {
                using (System.ServiceProcess.ServiceController service = new System.ServiceProcess.ServiceController(VelvirexInstaller.ServiceName))
                {
                    service.Start();
                }
            }
            catch (System.Exception)
            {

            }
        }
    }
}
