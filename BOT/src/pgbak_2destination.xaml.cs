/*
 * Runs the backup wizard's destination step by handing the window and options to the lstDest list.
 * The list is filled once on first load. Later loads only re-filter DR destinations when the
 * shared source-changed flag is set, then clear that flag. UpdateUIFromEngine must run before the
 * page loads, because Page_Loaded and GetStepDetail both read projectInfo.
 */
using System.Windows;
using System.Windows.Controls;
using BOTEngineWrapper;


namespace BOT
{
    public partial class PgBak_2Destination : StepPage
    {
        /// <summary>
        /// Set after the first load, so data sources are fetched only once and later loads only
        /// refresh the list.
        /// </summary>
        bool isSeted = false;
        bool isDR = false;

        ProjectInfo projectInfo;
        public PgBak_2Destination(Window parentWindow, bool enableNetworkDestType, bool isDR)
        {
            InitializeComponent();
            this.isDR = isDR;            
            this.parentWindow = parentWindow;
            lstDest.ParentWindow = parentWindow;
            lstDest.enableNetworkDestType = enableNetworkDestType;
            lstDest.IsDR = isDR;
            this.Loaded += new RoutedEventHandler(Page_Loaded);
        }

        public void UpdateUIFromEngine(ProjectInfo projectInfo)
        {
            this.projectInfo = projectInfo;
            lstDest.UpdateUIFromEngine(projectInfo);
        }

        void Page_Loaded(object sender, RoutedEventArgs e)
        {
            if (!isSeted)
            {
                lstDest.GetDataSources();
                lstDest.SetDestination();
                isSeted = true;
            }
            else
            {
                if (isDR && PgBak_1DRSource.isSourceChanged)
                {
                    lstDest.FilterDRDestinaion();
                }

                lstDest.networkCredentials.Password = lstDest.networkCredentials.Password;
            }

            // Cleared whichever branch ran, so one source change causes at most one DR re-filter.
            if (PgBak_1DRSource.isSourceChanged)
            {
                PgBak_1DRSource.isSourceChanged = false;
            }


            // An existing project keeps its saved destination, so it is re-applied on every load.
            // With the NEC-only setting, the title and image say it cannot be changed.
            if (!projectInfo.IsNewProject)
            {
                lstDest.SetDestination();

                if (PConfig.IsEnableNECOnly())
                {
                    tbBakTitle_Step2.Text = this.TryFindResource("strCantChangeDestInPrj") as string;
                    imgCantChangeDestInPrj.Visibility = Visibility.Visible;
                }
            }

            lstDest.CheckDestIsSelected();
        }

        /// <summary>
        /// A new project describes the current list selection; an existing one shows the
        /// destination saved in prjDesc.
        /// </summary>
        public override string GetStepDetail()
        {
            if (projectInfo.IsNewProject)
            {
                strStepDetail = this.lstDest.GetSelected(true);
            }
            else
            {
                strStepDetail = projectInfo.prjDesc.destination;
            }
            return strStepDetail;
        }

        /// <summary>
        /// Only a new project takes the chosen destination and display name. Credentials are stored
        /// for any remote destination, and the password is encrypted by the engine before it
        /// reaches prjDesc.
        /// </summary>
        public void UpdateProjectFromUI(ref ProjectInfo projectInfo)
        {
            if (projectInfo.IsNewProject)
            {
                projectInfo.prjDesc.destination = lstDest.Destination;
                projectInfo.strDestShowName = StepDetail;
            }

            if (Utils.IsRemotePath(lstDest.Destination))
            {
                projectInfo.prjDesc.netWorkUserName = lstDest.networkCredentials.UserName;
                projectInfo.prjDesc.netWorkPassword = Engine.TheOnly.EncryptStringByKey(lstDest.networkCredentials.Password);
            }
        }
    }
}
