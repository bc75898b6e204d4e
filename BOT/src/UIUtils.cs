/*
 * Provides small helpers that read localized strings from application resources, and a tree root
 * view model that holds a single EntireComputerViewModel. EntireComputers exposes that inner list.
 * The class's own inherited collection is never filled here.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Timers;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Management;
using System.Net.NetworkInformation;
using BackOnTrack.View;
using System.Security.Principal;
using System.IO.Pipes;

namespace BOT
{
    class UIUtils
    {
        /// <summary>
        /// True picks the strBackup resource and false picks strSaveSetting. A missing key gives
        /// null, because TryFindResource returns null and the cast passes it through.
        /// </summary>
        public static string GetBackupSettingButtonText(bool inIsRunOnce)
        {
            string s = "";

            if (inIsRunOnce)
            {
                s = (string)Application.Current.TryFindResource("strBackup");
            }
            else
            {
                s = (string)Application.Current.TryFindResource("strSaveSetting");
            }

            return s;
        }

        public static string GetSchedulingOrReminderstring(bool isOpticalDest)
        {
            // Returns the strSchedule_Occurrence resource whatever the argument.
            return (string)Application.Current.TryFindResource("strSchedule_Occurrence");
        }
    }

    class TreeRootViewModel : ObservableCollection<EntireComputerViewModel>
    {
        readonly ObservableCollection<EntireComputerViewModel> _entireComputerViewModelList =
            new ObservableCollection<EntireComputerViewModel>();
        public TreeRootViewModel(EntireComputerViewModel entireComputer)
        {
            // The given model becomes the only entry of EntireComputers.
            _entireComputerViewModelList.Add(entireComputer);
        }

        public ObservableCollection<EntireComputerViewModel> EntireComputers
        {
            get { return _entireComputerViewModelList; }
        }
    }
}
