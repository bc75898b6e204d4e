/*
 * One step indicator in a list of steps, showing a title, a detail line and a state image. Setting
 * ImageIndex, including from the constructor, restyles the box. At 0 it hides both images and the
 * detail, with grey text. At 1 it shows the step image with a black title. At 2 it shows the OK
 * image and the detail, coloured from an application resource.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;

namespace BOT
{
    /// <summary>
    /// Interaction logic for Step
    /// </summary>
    public partial class StepBox : UserControl
    {
        private int nImageIndex = 0;

        public StepBox(string strStepTilte, string strStepDetail, int nImageIndex)
        {
            InitializeComponent();

            StepTilte  = strStepTilte;
            StepDetail = strStepDetail;
            // Assigning through the property draws the initial state straight away.
            ImageIndex = nImageIndex;
        }

        public String StepTilte
        {
            get { return TbStepTitle.Text; }
            set { TbStepTitle.Text = value; }
        }

        public String StepDetail
        {
            get { return TbStepDetail.Text; }
            set { TbStepDetail.Text = value; }
        }


        public int ImageIndex
        {
            get { return nImageIndex; }
            set
            {
                nImageIndex = value;
                SetStepImage(nImageIndex);
            }
        }

        /// <summary>
        /// Any index other than 0, 1 or 2 changes nothing and keeps the previous look.
        /// </summary>
        private void SetStepImage(int nImageIndex)
        {
            if (nImageIndex == 0)
            {
                imageStep.Visibility   = Visibility.Hidden;
                imageStepOK.Visibility = Visibility.Hidden;
                TbStepDetail.Visibility = Visibility.Hidden;
                TbStepTitle.Foreground  = Brushes.LightGray;
                TbStepDetail.Foreground = Brushes.LightGray;
            }
            else if (nImageIndex == 1)
            {
                imageStep.Visibility = Visibility.Visible;
                imageStepOK.Visibility = Visibility.Hidden;
                TbStepDetail.Visibility = Visibility.Hidden;
                // State 1 sets only the title colour, so the detail keeps the colour an earlier
                // state gave it.
                TbStepTitle.Foreground = Brushes.Black;
            }
            else if (nImageIndex == 2)
            {
                imageStep.Visibility = Visibility.Hidden;
                imageStepOK.Visibility = Visibility.Visible;
                TbStepDetail.Visibility = Visibility.Visible;
                // TryFindResource returns null for a missing key, and the as cast also yields null
                // if the resource is not a SolidColorBrush.
                TbStepTitle.Foreground  = Application.Current.TryFindResource("StepCompletedFontColor") as SolidColorBrush;
                TbStepDetail.Foreground = Application.Current.TryFindResource("StepCompletedFontColor") as SolidColorBrush;
            }
        }
    }
}
