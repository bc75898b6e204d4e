using System;
using System.Collections;
using System.Windows;
using BOTEngineWrapper;

namespace BOT
{
    /// <summary>
    /// Interaction logic for PgBak_1DRSource.xaml: step 1 of the disk and partition backup wizard.
    /// The engine's disks and partitions are shown as a check tree; the check state is kept on the
    /// DiskWrap models, and read back from them.
    /// </summary>
    public partial class PgBak_1DRSource : StepPage
    {
        /// <summary>
        /// Set when the selected volumes change; the destination page refilters its disks and
        /// clears it.
        /// </summary>
        public static bool isSourceChanged = false;
        /// <summary>
        /// One DRPartitionSize per selected partition, for the size estimate.
        /// </summary>
        public ArrayList m_aryDRSelectePartion = new ArrayList();
        /// <summary>
        /// Drive paths ("C:") of the selected partitions that have a drive letter.
        /// </summary>
        public ArrayList m_aryDRSelectedVolume = new ArrayList();

        DiskWrap.ListDisk listDisk = new DiskWrap.ListDisk();
        DiskWrap.EntireComputer entireComputer = new DiskWrap.EntireComputer();
        EntireComputerViewModel computerViewModel;
        MyOneBackup backup;

        public PgBak_1DRSource(BackupWindow parent, MyOneBackup backup)
        {
            InitializeComponent();
            this.parentWindow = parent;
            this.backup = backup;

            listDisk.LoadDRSourceFromEngine();
            // The project's selection is put on the models before the view-models read it.
            SetSelectionFromProject(backup.projectInfo.prjDesc.volsInfo_cs);
            computerViewModel = new EntireComputerViewModel(entireComputer, ref listDisk);
            TreeRootViewModel root = new TreeRootViewModel(computerViewModel);
            tvDRSource.ItemsSource = root.EntireComputers;
        }

        /// <summary>
        /// Disks and partitions are matched by their engine indexes.
        /// </summary>
        void SetSelectionFromProject(EntireComputerInf_Interop vols)
        {
            entireComputer.IsSelected = vols.bSelected;
            foreach (DiskWrap.Disk disk in listDisk)
            {
                foreach (DiskInf_Interop diskInf in vols.arrDiskInf)
                {
                    if (diskInf.nDiskIndex != disk.DiskIndex)
                        continue;
                    disk.IsSelected = diskInf.bSelected;
                    foreach (DiskWrap.Partition part in disk.LogicalDisks)
                    {
                        foreach (PartInf_Interop partInf in diskInf.arrPartInf)
                        {
                            if (partInf.nPartIndex == part.Index)
                                part.IsSelected = partInf.bSelected;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds both lists from the models, and sets isSourceChanged when the volumes differ
        /// from the last call.
        /// </summary>
        void GetSelectedPartitions()
        {
            ArrayList aryVolume = new ArrayList();
            m_aryDRSelectePartion.Clear();
            foreach (DiskWrap.Disk disk in listDisk)
            {
                foreach (DiskWrap.Partition part in disk.LogicalDisks)
                {
                    if (!part.IsSelected)
                        continue;
                    DRPartitionSize partitionSize = new DRPartitionSize();
                    partitionSize.partionUsedSize = part.Size - part.FreeSpace;
                    partitionSize.excludefolderList = new ArrayList();
                    if (part.DrivePath != "")
                    {
                        aryVolume.Add(part.DrivePath);
                        // The project's excluded folders on this volume are left out of the size.
                        foreach (string folder in backup.projectInfo.prjDesc.listExlcudeFolders)
                        {
                            if (folder != null && folder.StartsWith(part.DrivePath, StringComparison.OrdinalIgnoreCase))
                                partitionSize.excludefolderList.Add(folder);
                        }
                    }
                    m_aryDRSelectePartion.Add(partitionSize);
                }
            }

            if (!Utils.ArraystringEqual(aryVolume.ToArray(), m_aryDRSelectedVolume.ToArray()))
            {
                isSourceChanged = true;
            }
            m_aryDRSelectedVolume = aryVolume;
        }

        public bool IsSelectSource()
        {
            GetSelectedPartitions();
            if (m_aryDRSelectePartion.Count == 0)
            {
                Utils.ShowOkMessage("strSelectSourcePartition", parentWindow);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The used bytes of every selected partition.
        /// </summary>
        public ulong GetSpaceRequired()
        {
            ulong size = 0;
            foreach (DRPartitionSize partitionSize in m_aryDRSelectePartion)
            {
                size += partitionSize.partionUsedSize;
            }
            return size;
        }

        /// <summary>
        /// Counted partition by partition, as CalDRSizeDlg does.
        /// </summary>
        public DiscCount GetDiscCount()
        {
            DiscCount discCount = new DiscCount();
            foreach (DRPartitionSize partitionSize in m_aryDRSelectePartion)
            {
                Utils.GetDiscCount(partitionSize.partionUsedSize, ref discCount);
            }
            return discCount;
        }

        /// <summary>
        /// The names of the selected partitions, e.g. "System (C:), Data (D:)".
        /// </summary>
        public override string GetStepDetail()
        {
            string strDetail = "";
            foreach (DiskWrap.Disk disk in listDisk)
            {
                foreach (DiskWrap.Partition part in disk.LogicalDisks)
                {
                    if (!part.IsSelected)
                        continue;
                    if (strDetail != "")
                        strDetail += ", ";
                    strDetail += part.ShowName;
                }
            }
            strStepDetail = strDetail;
            return strStepDetail;
        }

        /// <summary>
        /// Writes the selection into the project: volsInfo_cs is a copy of the engine's volume
        /// information with the chosen disks and partitions flagged, and listFolders holds the root
        /// of each chosen volume, e.g. "C:\".
        /// </summary>
        public void UpdateProjectFromUI(ref MyOneBackup tmpBackup)
        {
            GetSelectedPartitions();

            EntireComputerInf_Interop vols = DiskWrap.ListDisk.volsInfo_cs;
            vols.bSelected = computerViewModel.IsChecked == true;
            // Fresh arrays, so the project does not share them with the engine copy or another
            // project.
            vols.arrDiskInf = new DiskInf_Interop[DiskWrap.ListDisk.volsInfo_cs.arrDiskInf.Length];
            for (int i = 0; i < vols.arrDiskInf.Length; i++)
            {
                // listDisk was built from arrDiskInf and arrPartInf in this order.
                DiskWrap.Disk disk = listDisk[i];
                vols.arrDiskInf[i] = DiskWrap.ListDisk.volsInfo_cs.arrDiskInf[i];
                vols.arrDiskInf[i].bSelected = disk.IsSelected;
                vols.arrDiskInf[i].arrPartInf = (PartInf_Interop[])vols.arrDiskInf[i].arrPartInf.Clone();
                for (int j = 0; j < vols.arrDiskInf[i].arrPartInf.Length; j++)
                {
                    vols.arrDiskInf[i].arrPartInf[j].bSelected = disk.LogicalDisks[j].IsSelected;
                }
            }
            tmpBackup.projectInfo.prjDesc.volsInfo_cs = vols;

            string[] listFolders = new string[m_aryDRSelectedVolume.Count];
            for (int i = 0; i < listFolders.Length; i++)
            {
                listFolders[i] = m_aryDRSelectedVolume[i] + "\\";
            }
            tmpBackup.projectInfo.prjDesc.listFolders = listFolders;
            tmpBackup.projectInfo.strSrcContent = GetStepDetail();
        }
    }
}
