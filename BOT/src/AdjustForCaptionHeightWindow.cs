using System.Windows;
using System.Windows.Controls;

namespace BOT
{
    public class AdjustForCaptionHeightWindow : Window
    {
        public const double defaultCaptionHeight = 21;

        public AdjustForCaptionHeightWindow()
        {
            // Adjust the height of the window for Caption height over the default 21.

            // If a different size theme is selected later, the caption height may change.
            // Then the window is not redrawn; it keeps its initial size.

            Loaded += AdjustForCaptionHeightWindow_Loaded;
        }

        private void AdjustForCaptionHeightWindow_Loaded(
           object sender, RoutedEventArgs e)
        {
            // NaN means no explicit height, so nothing adjusts.
            if (!double.IsNaN(Height))
            {
                // Whole-pixel comparison; skip if the displayed height already differs from the
                // set one.
                if ((int)Height != (int)ActualHeight)
                    return;

                // Caption 25 adds 4 pixels; a caption under 21 shrinks the window.
                Height += SystemParameters.CaptionHeight - defaultCaptionHeight;
            }
       }
    }
}
