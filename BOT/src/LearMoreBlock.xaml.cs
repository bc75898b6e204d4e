/*
 * Fills a panel's title, description and explanation text blocks from string resources, with one
 * public setter per backup kind. A caller picks the kind by calling the matching setter after
 * construction, and a later call overwrites all three texts.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace BOT
{
    /// <summary>
    /// Interaction logic for LearMoreBlock.xaml
    /// </summary>
    public partial class LearMoreBlock : UserControl
    {
        public LearMoreBlock()
        {
            InitializeComponent();
        }

        public void SetFileAndFoldersInfomation()
        {
            // A missing resource key gives null through the as-cast, which leaves that text block
            // blank.
            BackupTypeTitle.Text = TryFindResource("strFFTitle") as String;
            this.tbDescription.Text = TryFindResource("strFFDescription4") as String;
            this.tbWhyWhat.Text = TryFindResource("strWhyMyData") as String;
        }

        private void SetEntireComputerInfomation()
        {
        }

        public void SetIRInfomation()
        {
            BackupTypeTitle.Text = TryFindResource("strIRTitle") as String;
            tbDescription.Text = TryFindResource("strIRDescription1") as String;
            tbWhyWhat.Text = TryFindResource("strWhyIR") as String;
        }
    }
}
