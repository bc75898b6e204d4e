/*
 * Loads the pconfig.dcf feature file from the executable's folder once, on first use, and exposes
 * it through Instance. The static feature queries read flags from its "ALL" section and treat only
 * the value "1" as enabled. The OEM splash helpers use the NEC flag to choose and load the splash
 * image.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace BOT
{
  internal class PConfig
  {
    /// <summary>
    /// A cached wrapper that stays null while loading fails, so every Instance access retries the
    /// load until it succeeds.
    /// </summary>
    static private BOTEngineWrapper.PConfigFeaturesWrapper pconfig = null;

    static public BOTEngineWrapper.PConfigFeaturesWrapper Instance
    {
      get
      {
        try
        {
          if (pconfig == null)
          {
            string exepath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            // Scans back to the last backslash to strip the file name: "C:\App\BOT.exe" becomes
            // "C:\App", and then "C:\App\pconfig.dcf".
            for (int i = exepath.Length - 1; i >= 0; --i)
            {
              if (exepath[i] == '\\')
              {
                exepath = exepath.Substring(0, i);
                break;
              }
            }
            exepath += "\\pconfig.dcf";
            pconfig = new BOTEngineWrapper.PConfigFeaturesWrapper(exepath);
          }
        }
        catch
        {
        }
        // Any exception during the load is swallowed, so callers get null rather than an error.
        return pconfig;
      }
    }

    public static bool IsEnableNECOnly()
    {
      // Only the exact string "1" enables the feature.
      // A config that could not be loaded enables nothing.
      if (Instance == null) return false;
      string value = Instance.GetValue("ALL", "NECOnlyFeature");
      return (value == "1") ? true : false;
    }

    public static bool IsEnableCALTETIXOnly()
    {
      if (Instance == null) return false;
      // Same rule as IsEnableNECOnly: only "1" enables it, and a missing config enables nothing.
      string value = Instance.GetValue("ALL", "CALTETIXOnlyFeature");
      return (value == "1") ? true : false;
    }

    public static string GetOemSplashRelativePath()
    {
      // The NEC flag alone picks which image is returned.
      return (!IsEnableNECOnly()) ? "images/Splash.png" : "images/Splash-NEC.png";
    }

    public static void SetOemSplash(ref Image tgtImage)
    {
      // Without the NEC flag the target keeps whatever image it already shows.
      if (!IsEnableNECOnly()) return;
      
      BitmapImage image = new BitmapImage();
      image.BeginInit();
      // A relative pack URI that loads the image from resources compiled into the BackOnTrack
      // assembly.
      image.UriSource = new Uri("/BackOnTrack;component/" + GetOemSplashRelativePath(), UriKind.Relative);
      image.EndInit();
      tgtImage.Source = image;
    }

  }
}
