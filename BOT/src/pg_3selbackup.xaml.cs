/*
 * Restore page that lets the user pick one source disk or partition from a backup and one
 * destination on this computer, depending on the restore type passed to the constructor. On load
 * it queries restore data for curProjectID and fills the two combo boxes. For each combo row it
 * records which disk and partition array slots the row stands for, because filtering means rows do
 * not line up with array positions. The selection handlers clear every selection flag in the
 * matching volume tree and set only the chosen item, so prjDR describes exactly one source and one
 * destination; changing the source also preselects the smallest destination large enough to hold
 * it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using BOTEngineWrapper;

namespace BOT
{
    /// <summary>
    /// Restore Source/Destination selection page
    /// </summary>
    public partial class Pg_3SelBackup : StepPage
    {
        /// <summary>
        /// Links a combo row to the disk and partition array slots it shows. nPartitionArrayIndex
        /// is -1 for a row that stands for a whole empty destination disk.
        /// </summary>
        private struct PartitionIDStruct
        {
            public int nCmbIndex;
            public int nDiskArrayIndex;
            public int nPartitionArrayIndex;
        }

        /// <summary>
        /// Links a combo row to the disk array slot it shows.
        /// </summary>
        private struct HardDiskIDStruct
        {
            public int nCmbIndex;
            public int nDiskArrayIndex;
        }

        //Class members.
        private RESTORE_TYPE mRestoreType;
        private ArrayList arrayHardVolumes = new ArrayList();

        /// <summary>
        /// Set by the caller before the page loads; InitFromSelectedPrj uses it to query the
        /// project's restore data.
        /// </summary>
        public UInt32 curProjectID = 0;
        public ProjectHistory_Interop curHistory = new ProjectHistory_Interop();
        /// <summary>
        /// Collects the restore request: the backup description with its volume tree as the source,
        /// and this computer's volume tree as the destination. The combo handlers rewrite the
        /// selection flags in both trees.
        /// </summary>
        public ProjectRestoreData_Interop prjDR = new ProjectRestoreData_Interop();
        /// <summary>
        /// Must hold at least one history entry before the page loads, because the first and last
        /// entries are read.
        /// </summary>
        public HistoryArray_Interop curHistoryArray = new HistoryArray_Interop();

        //For IR and Restoration
        public Int16 driveLetter = -1;

        /// <summary>
        /// Row-to-slot maps for the source and destination combos. Each list is rebuilt together
        /// with its combo, and rows and entries are added in the same order.
        /// </summary>
        private ArrayList arySrcPartitionID = new ArrayList();
        private ArrayList arySrcHardDiskID = new ArrayList();
        private ArrayList aryDestPartitionID = new ArrayList();
        private ArrayList aryDestHardDiskID = new ArrayList();

        public Pg_3SelBackup(RESTORE_TYPE inRestoreType)
        {
            mRestoreType = inRestoreType;
            InitializeComponent();
        }

        #region Private Interfaces

        /// <summary>
        /// Adds one combo row per listed partition and records its disk and partition slots. With
        /// OnlyAddSelected set, as for the source, only items flagged in the volume tree are
        /// listed. On the destination combo, a disk with no partitions appears as one whole-disk
        /// row with partition slot -1. On the source combo such a disk adds no row, because the
        /// partition loop runs zero times.
        /// </summary>
        private void FillPartition(ref ComboBox cmb, ref ArrayList aryPartitionID, ref EntireComputerInf_Interop volsInfo_cs, Boolean OnlyAddSelected)
        {
            for (int nDisk = 0; nDisk < volsInfo_cs.nDiskCount; nDisk++)
            {
                // Destination rules are chosen by comparing the combo reference with cmbDest.
                if ((0 == volsInfo_cs.arrDiskInf[nDisk].nPartCount) && (cmb == cmbDest))
                {
                    // An empty disk is passed with drive letter 0 and partition index -1, so
                    // AddPartitionToCmb falls through to its whole-disk format.
                    if (!OnlyAddSelected || volsInfo_cs.arrDiskInf[nDisk].bSelected)
                    {
                        //Empty volume, do not list the free partition and XSeries, only list empty hard disk.
                        AddPartitionToCmb(ref cmb, volsInfo_cs.arrDiskInf[nDisk].nDiskIndex, -1, 0, "", volsInfo_cs.arrDiskInf[nDisk].nDiskTotalBytes);
                        // Count - 1 is the index of the row just added, which keeps the map
                        // aligned with the combo.
                        AddToPartitionIDList(ref aryPartitionID, cmb.Items.Count - 1, nDisk, -1);
                    }
                }
                else
                {
                    for (int nPart = 0; nPart < volsInfo_cs.arrDiskInf[nDisk].nPartCount; nPart++)
                    {
                        if (!OnlyAddSelected || volsInfo_cs.arrDiskInf[nDisk].arrPartInf[nPart].bSelected)
                        {
                            // Source rows are never filtered here; destination rows are skipped
                            // when their drive holds busy system files.
                            if ((cmb != cmbDest) || (!Valletra.WPF.Windows.Interop.Win32.DoesDriveHaveBusySystemFiles(volsInfo_cs.arrDiskInf[nDisk].arrPartInf[nPart].chDriveLetter)))
                            {
                                //Don't list the volume if it is the hard disk that the boot manager of the system locates and the partition is locked 
                                AddPartitionToCmb(ref cmb,
                                                    volsInfo_cs.arrDiskInf[nDisk].nDiskIndex,
                                                    volsInfo_cs.arrDiskInf[nDisk].arrPartInf[nPart].nPartIndex,
                                                    volsInfo_cs.arrDiskInf[nDisk].arrPartInf[nPart].chDriveLetter,
                                                    volsInfo_cs.arrDiskInf[nDisk].arrPartInf[nPart].szDriveLabel,
                                                    volsInfo_cs.arrDiskInf[nDisk].arrPartInf[nPart].nPartTotalBytes);
                                AddToPartitionIDList(ref aryPartitionID, cmb.Items.Count - 1, nDisk, nPart);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one combo row per disk, filtered by the selection flag when OnlyAddSelected is set,
        /// and records each row's disk slot. Destination disks that hold any partition with busy
        /// system files are skipped entirely. The row text lists every partition's label, using the
        /// local-disk resource text for unlabeled ones, followed by the size.
        /// </summary>
        private void FillHardDisk(ref ComboBox cmb, ref ArrayList aryHardDiskID, ref EntireComputerInf_Interop volsInfo_cs, Boolean OnlyAddSelected)
        {
            for (int nDisk = 0; nDisk < volsInfo_cs.nDiskCount; nDisk++)
            {
                if (!OnlyAddSelected || volsInfo_cs.arrDiskInf[nDisk].bSelected)
                {
                    //Don't fill the hard disk if it has one or more system volumes and if it for the target selection
                    if (cmb == cmbDest)
                    {
                        Boolean bHasSystemVolume = false;
                        for (int nPart = 0; nPart < volsInfo_cs.arrDiskInf[nDisk].nPartCount; nPart++)
                        {
                            if (Valletra.WPF.Windows.Interop.Win32.DoesDriveHaveBusySystemFiles(volsInfo_cs.arrDiskInf[nDisk].arrPartInf[nPart].chDriveLetter))
                            {
                                bHasSystemVolume = true;
                                break;
                            }
                        }

                        if (bHasSystemVolume == true)
                        {
                            // The disk is skipped before any row or map entry is added, so the
                            // combo and the map stay aligned.
                            continue;
                        }
                    }

                    string strLocalDisk = Application.Current.TryFindResource("strTextLocalDiskVolumeLabel") as String;
                    String strVolLabels = "";
                    for (int nPart = 0; nPart < volsInfo_cs.arrDiskInf[nDisk].nPartCount; nPart++)
                    {
                        if (!String.IsNullOrEmpty(volsInfo_cs.arrDiskInf[nDisk].arrPartInf[nPart].szDriveLabel))
                        {
                            strVolLabels += volsInfo_cs.arrDiskInf[nDisk].arrPartInf[nPart].szDriveLabel;
                        }
                        else
                        {
                            strVolLabels += strLocalDisk;
                        }
                        // Each label is followed by a separator, so partitions labelled Data and
                        // unlabeled give "Data, " plus the local-disk text and ", ".
                        // AddHardDiskToCmb then appends the size directly; a disk with no
                        // partitions shows only the size.
                        strVolLabels += ", ";
                    }

                    AddHardDiskToCmb(ref cmb,
                                        volsInfo_cs.arrDiskInf[nDisk].nDiskIndex,
                                        strVolLabels,
                                        volsInfo_cs.arrDiskInf[nDisk].nDiskTotalBytes);
                    AddToHardDiskIDList(ref aryHardDiskID, cmb.Items.Count - 1, nDisk);
                }
            }
        }

        /// <summary>
        /// Builds a row from the partition format resource using the disk index, a drive such as E:
        /// (69 cast to char) or else the partition number, the label or local-disk text, and the
        /// formatted size. With no positive drive letter and no positive partition index it adds a
        /// whole-disk row instead, so exactly one row is added in every case.
        /// </summary>
        private void AddPartitionToCmb(ref ComboBox cmb, int nDiskIndex, int nPartitionIndex, Int32 nDriveLetter, string strDriveLabel, UInt64 ulSize)
        {
            String strFmt = Application.Current.TryFindResource("strPartitionRestoreDest") as String;
            String strDrvLabel = String.IsNullOrEmpty(strDriveLabel) ? Application.Current.TryFindResource("strTextLocalDiskVolumeLabel") as String : strDriveLabel;

            String str;
            if (0 < nDriveLetter)
            {
                String strDrv = String.Format("{0}:", (char)nDriveLetter);
                str = String.Format(strFmt, nDiskIndex, strDrv, strDrvLabel, Utils.FormatByteCount(ulSize));
            }
            else if (0 < nPartitionIndex)
            {
                str = String.Format(strFmt, nDiskIndex, nPartitionIndex.ToString(), strDrvLabel, Utils.FormatByteCount(ulSize));
            }
            else
            {
                AddHardDiskToCmb(ref cmb, nDiskIndex, "", ulSize);
                return;
            }

            cmb.Items.Add(str);
        }

        /// <summary>
        /// Formats a disk row from the disk index and a text made of the volume labels followed
        /// directly by the formatted size.
        /// </summary>
        private void AddHardDiskToCmb(ref ComboBox cmb, int nDiskIndex, string strVolLabels, UInt64 ulSize)
        {
            String strFmt = Application.Current.TryFindResource("strHardDiskRestoreDest") as String;

            String strSize = strVolLabels + Utils.FormatByteCount(ulSize);

            String str = String.Format(strFmt, nDiskIndex, strSize);
            cmb.Items.Add(str);
        }

        private void AddToPartitionIDList(ref ArrayList aryPartitionID, int nCmbIndex, int nDiskArrayIndex, int nPartitionArrayIndex)
        {
            PartitionIDStruct id = new PartitionIDStruct();
            id.nCmbIndex = nCmbIndex;
            id.nDiskArrayIndex = nDiskArrayIndex;
            id.nPartitionArrayIndex = nPartitionArrayIndex;
            aryPartitionID.Add(id);
        }

        /// <summary>
        /// Linear search that takes the first entry for the row. If nothing matches, the ref
        /// outputs keep their incoming values, which is why callers start them at -1.
        /// </summary>
        private void GetFromPartitionIDList(ref ArrayList aryPartitionID, int nCmbIndex, ref int nDiskArrayIndex, ref int nPartitionArrayIndex)
        {
            foreach (PartitionIDStruct id in aryPartitionID)
            {
                if (id.nCmbIndex == nCmbIndex)
                {
                    nDiskArrayIndex = id.nDiskArrayIndex;
                    nPartitionArrayIndex = id.nPartitionArrayIndex;
                    break;
                }
            }
        }

        /// <summary>
        /// Reverse lookup from array slots to a combo row, where the first match wins; nCmbIndex is
        /// left unchanged when nothing matches.
        /// </summary>
        private void GetCmbIndexFromPartitionIDList(ref ArrayList aryPartitionID, ref int nCmbIndex, int nDiskArrayIndex, int nPartitionArrayIndex)
        {
            foreach (PartitionIDStruct id in aryPartitionID)
            {
                if ((nDiskArrayIndex == id.nDiskArrayIndex) && (nPartitionArrayIndex == id.nPartitionArrayIndex))
                {
                    nCmbIndex = id.nCmbIndex;
                    break;
                }
            }
        }

        private void AddToHardDiskIDList(ref ArrayList aryHardDiskID, int nCmbIndex, int nDiskArrayIndex)
        {
            HardDiskIDStruct id = new HardDiskIDStruct();
            id.nCmbIndex = nCmbIndex;
            id.nDiskArrayIndex = nDiskArrayIndex;
            aryHardDiskID.Add(id);
        }

        /// <summary>
        /// Same first-match search for disk rows; nDiskArrayIndex is left unchanged if the row is
        /// not found.
        /// </summary>
        private void GetFromHardDiskIDList(ref ArrayList aryHardDiskID, int nCmbIndex, ref int nDiskArrayIndex)
        {
            foreach (HardDiskIDStruct id in aryHardDiskID)
            {
                if (id.nCmbIndex == nCmbIndex)
                {
                    nDiskArrayIndex = id.nDiskArrayIndex;
                    break;
                }
            }
        }

        /// <summary>
        /// Reverse lookup from a disk slot to its combo row; nCmbIndex is left unchanged if nothing
        /// matches.
        /// </summary>
        private void GetCmbIndexFromHardDiskIDList(ref ArrayList aryHardDiskID, ref int nCmbIndex, int nDiskArrayIndex)
        {
            foreach (HardDiskIDStruct id in aryHardDiskID)
            {
                if (nDiskArrayIndex == id.nDiskArrayIndex)
                {
                    nCmbIndex = id.nCmbIndex;
                    break;
                }
            }
        }

        /// <summary>
        /// Preselects the smallest destination that is at least as large as the current source,
        /// comparing disk sizes in hard drive mode and partition sizes in partition mode. If the
        /// source row cannot be resolved or no destination fits, the current destination selection
        /// is left as it is. For example, a 200 GB source with destinations of 100, 500 and 250 GB
        /// picks the 250 GB row.
        /// </summary>
        private void SetDefaultDestSelectedIndex()
        {
            EntireComputerInf_Interop srcVols = prjDR.prjDesc.volsInfo_cs;
            EntireComputerInf_Interop destVols = prjDR.volsInfo_cs;

            if (RESTORE_TYPE.RESTORE_TYPE_HARDDRIVE == mRestoreType)
            {
                int nSrcDiskIndex = -1;
                GetFromHardDiskIDList(ref arySrcHardDiskID, cmbSrc.SelectedIndex, ref nSrcDiskIndex);
                // Stops if the source row has no mapping or its slot lies outside the backed-up
                // disk array.
                if ((nSrcDiskIndex < 0) || (nSrcDiskIndex >= srcVols.nDiskCount))
                {
                    return;
                }

                HardDiskIDStruct idxBestFit = new HardDiskIDStruct();
                idxBestFit.nDiskArrayIndex = -1;
                idxBestFit.nCmbIndex = -1;
                UInt64 ulSize = 0;

                foreach (Pg_3SelBackup.HardDiskIDStruct idxIt in aryDestHardDiskID)
                {
                    if ((idxIt.nDiskArrayIndex >= 0) && (idxIt.nDiskArrayIndex < destVols.nDiskCount))
                    {
                        if (destVols.arrDiskInf[idxIt.nDiskArrayIndex].nDiskTotalBytes >= srcVols.arrDiskInf[nSrcDiskIndex].nDiskTotalBytes)
                        {
                            // The first fitting candidate is taken whatever ulSize holds, since it
                            // starts at 0. A later candidate replaces it only if strictly smaller,
                            // so among equal sizes the earlier row wins.
                            if (idxBestFit.nDiskArrayIndex < 0 || ulSize > destVols.arrDiskInf[idxIt.nDiskArrayIndex].nDiskTotalBytes)
                            {
                                idxBestFit = idxIt;
                                ulSize = destVols.arrDiskInf[idxIt.nDiskArrayIndex].nDiskTotalBytes;
                            }
                        }
                    }
                }

                if (idxBestFit.nDiskArrayIndex >= 0 && idxBestFit.nCmbIndex >= 0)
                {
                    cmbDest.SelectedIndex = idxBestFit.nCmbIndex;
                    return;
                }
            }
            else if (RESTORE_TYPE.RESTORE_TYPE_PARTITION == mRestoreType)
            {
                int nSrcDiskIndex = -1;
                int nSrcPartIndex = -1;
                GetFromPartitionIDList(ref arySrcPartitionID, cmbSrc.SelectedIndex, ref nSrcDiskIndex, ref nSrcPartIndex);
                if ((nSrcDiskIndex < 0) || (nSrcDiskIndex >= srcVols.nDiskCount) || (nSrcPartIndex < 0) || (nSrcPartIndex >= srcVols.arrDiskInf[nSrcDiskIndex].nPartCount))
                {
                    return;
                }

                PartitionIDStruct idxBestFit = new PartitionIDStruct();
                idxBestFit.nDiskArrayIndex = -1;
                idxBestFit.nCmbIndex = -1;
                idxBestFit.nPartitionArrayIndex = -1;
                UInt64 ulSize = 0;
                foreach (PartitionIDStruct idxIt in aryDestPartitionID)
                {
                    if ((idxIt.nDiskArrayIndex >= 0) && (idxIt.nDiskArrayIndex < destVols.nDiskCount))
                    {
                        // A whole empty disk row is measured by its disk size; rows on disks that
                        // have partitions use the partition size.
                        UInt64 ulMdSize = destVols.arrDiskInf[idxIt.nDiskArrayIndex].nDiskTotalBytes;
                        if (0 < destVols.arrDiskInf[idxIt.nDiskArrayIndex].nPartCount)
                        {
                            // Skips entries whose partition slot is out of range for that disk.
                            if ((idxIt.nPartitionArrayIndex < 0) || (idxIt.nPartitionArrayIndex >= destVols.arrDiskInf[idxIt.nDiskArrayIndex].nPartCount))
                            {
                                continue;
                            }

                            ulMdSize = destVols.arrDiskInf[idxIt.nDiskArrayIndex].arrPartInf[idxIt.nPartitionArrayIndex].nPartTotalBytes;
                        }

                        if (ulMdSize >= srcVols.arrDiskInf[nSrcDiskIndex].arrPartInf[nSrcPartIndex].nPartTotalBytes)
                        {
                            if (idxBestFit.nDiskArrayIndex < 0 || ulSize > ulMdSize)
                            {
                                idxBestFit = idxIt;
                                ulSize = ulMdSize;
                            }
                        }
                    }
                }

                if (idxBestFit.nDiskArrayIndex >= 0 && idxBestFit.nCmbIndex >= 0)
                {
                    cmbDest.SelectedIndex = idxBestFit.nCmbIndex;
                }
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Clearing the maps together with their combos keeps rows and entries aligned when the
        /// page loads again; a cleared source combo reports index -1, which its handler ignores.
        /// </summary>
        private void StepPage_Loaded(object sender, RoutedEventArgs e)
        {
            arySrcHardDiskID.Clear();
            arySrcPartitionID.Clear();
            cmbSrc.Items.Clear();
            aryDestHardDiskID.Clear();
            aryDestPartitionID.Clear();
            cmbDest.Items.Clear();

            // Must run before the fills, because they read the volume trees it stores in prjDR.
            InitFromSelectedPrj();

            // The source lists only items flagged in the backup description, while the destination
            // lists every item on this computer, subject to the busy-system-file filters.
            if (RESTORE_TYPE.RESTORE_TYPE_HARDDRIVE == mRestoreType)
            {
                //Fill the source cmb box
                FillHardDisk(ref cmbSrc, ref arySrcHardDiskID, ref prjDR.prjDesc.volsInfo_cs, true);

                //Fill the destination cmb box
                FillHardDisk(ref cmbDest, ref aryDestHardDiskID, ref prjDR.volsInfo_cs, false);
            }
            else if (RESTORE_TYPE.RESTORE_TYPE_PARTITION == mRestoreType)
            {
                //Fill the source cmb box
                FillPartition(ref cmbSrc, ref arySrcPartitionID, ref prjDR.prjDesc.volsInfo_cs, true);

                //Fill the destination cmb box
                FillPartition(ref cmbDest, ref aryDestPartitionID, ref prjDR.volsInfo_cs, false);
            }

            //Select the default first item from the source cmb box
            cmbSrc.SelectedIndex = 0;
            //and select the smallest fitting item from the destination cmb box
            SetDefaultDestSelectedIndex();
        }

        /// <summary>
        /// Queries restore information for curProjectID and driveLetter, then copies the backup
        /// description and this computer's volume tree into prjDR. The first history entry is
        /// stored as the last full volume backup, and the last entry's run time stamp as the
        /// restore point.
        /// </summary>
        private void InitFromSelectedPrj()
        {
            ProjectRestoreInfo_Interop cs_inf = new ProjectRestoreInfo_Interop();
            ProjectManager.TheOnlyManager.QueryProjectRestoreInfo(curProjectID, ref cs_inf, driveLetter);
            prjDR.prjDesc = cs_inf.prjDesc;
            prjDR.lastFullVolumeBackup = (ProjectHistory_Interop)curHistoryArray.historyArray.GetValue(0);
            prjDR.rstTimeStamp = (((ProjectHistory_Interop)curHistoryArray.historyArray.GetValue(curHistoryArray.historyArray.Length - 1))).runTimeStamp;
            prjDR.volsInfo_cs = cs_inf.volsInfo;
            prjDR.prjHistoryList = curHistoryArray;
            return;
        }

        /// <summary>
        /// Index -1 occurs while the combo is cleared on load; it is ignored so the flags stay
        /// untouched.
        /// </summary>
        private void cmbSrc_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (0 > cmbSrc.SelectedIndex)
            {
                return;
            }

            int nDiskArrayIndex = -1;

            if (RESTORE_TYPE.RESTORE_TYPE_HARDDRIVE == mRestoreType)
            {
                GetFromHardDiskIDList(ref arySrcHardDiskID, cmbSrc.SelectedIndex, ref nDiskArrayIndex);
                // Clearing all source flags before setting one leaves exactly one selected source
                // item in the backup description.
                FillVolsInfoAsUnselected(ref prjDR.prjDesc.volsInfo_cs);
                if (nDiskArrayIndex >= 0)
                {
                    prjDR.prjDesc.volsInfo_cs.arrDiskInf[nDiskArrayIndex].bSelected = true;
                }
            }
            else if (RESTORE_TYPE.RESTORE_TYPE_PARTITION == mRestoreType)
            {
                int nPartitionArrayIndex = -1;
                GetFromPartitionIDList(ref arySrcPartitionID, cmbSrc.SelectedIndex, ref nDiskArrayIndex, ref nPartitionArrayIndex);
                FillVolsInfoAsUnselected(ref prjDR.prjDesc.volsInfo_cs);
                if ((nDiskArrayIndex >= 0) && (nPartitionArrayIndex >= 0))
                {
                    prjDR.prjDesc.volsInfo_cs.arrDiskInf[nDiskArrayIndex].arrPartInf[nPartitionArrayIndex].bSelected = true;
                }
            }

            // The size requirement has changed, so the default destination is chosen again.
            SetDefaultDestSelectedIndex();
        }

        /// <summary>
        /// There is no -1 guard here. With nothing selected, the lookup finds no entry and every
        /// destination flag is simply cleared.
        /// </summary>
        private void cmbDest_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int nDiskArrayIndex = -1;

            if (RESTORE_TYPE.RESTORE_TYPE_HARDDRIVE == mRestoreType)
            {
                GetFromHardDiskIDList(ref aryDestHardDiskID, cmbDest.SelectedIndex, ref nDiskArrayIndex);
                FillVolsInfoAsUnselected(ref prjDR.volsInfo_cs);
                if (nDiskArrayIndex >= 0)
                {
                    prjDR.volsInfo_cs.arrDiskInf[nDiskArrayIndex].bSelected = true;
                }
            }
            else if (RESTORE_TYPE.RESTORE_TYPE_PARTITION == mRestoreType)
            {
                int nPartitionArrayIndex = -1;
                GetFromPartitionIDList(ref aryDestPartitionID, cmbDest.SelectedIndex, ref nDiskArrayIndex, ref nPartitionArrayIndex);
                FillVolsInfoAsUnselected(ref prjDR.volsInfo_cs);
                if ((nDiskArrayIndex >= 0) && (nPartitionArrayIndex >= 0))
                {
                    prjDR.volsInfo_cs.arrDiskInf[nDiskArrayIndex].arrPartInf[nPartitionArrayIndex].bSelected = true;
                }
                else if (nDiskArrayIndex >= 0)
                {
                    // A whole empty disk row has partition slot -1, so the disk itself is marked.
                    prjDR.volsInfo_cs.arrDiskInf[nDiskArrayIndex].bSelected = true;
                }
            }
        }

        /// <summary>
        /// Clears the top-level flag and every disk and partition flag in the tree, ready for a
        /// single new selection.
        /// </summary>
        private void FillVolsInfoAsUnselected(ref EntireComputerInf_Interop volsInfo_cs)
        {
            volsInfo_cs.bSelected = false;
            for (int nDisk = 0; nDisk < volsInfo_cs.nDiskCount; nDisk++)
            {
                volsInfo_cs.arrDiskInf[nDisk].bSelected = false;
                for (int nPart = 0; nPart < volsInfo_cs.arrDiskInf[nDisk].nPartCount; nPart++)
                {
                    volsInfo_cs.arrDiskInf[nDisk].arrPartInf[nPart].bSelected = false;
                }
            }
        }
        #endregion

    }
}
