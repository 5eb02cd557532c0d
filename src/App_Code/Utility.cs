/*
 * Prepends the site's bin folder to the process PATH once, and scales an image size to fit a box
 * while keeping its aspect ratio.
 */
using System;
using System.Drawing;
using System.Web;

namespace UtilityClass
{
    public class Utility
    {
        static bool dllImportPathSet = false;

        // The site's bin folder holds the label DLLs.
        public static void setDllImportPath()
        {
            if (dllImportPathSet)
                return;
            // The bin folder goes first, so it is searched before the existing PATH entries.
            Environment.SetEnvironmentVariable("PATH", HttpRuntime.BinDirectory + System.IO.Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            dllImportPathSet = true;
        }

        public static void calculatePreviewSize(ref Size size, uint width, uint height, Size box)
        {
            // The smaller ratio makes both sides fit; for example, 400x200 in a 100x100 box gives
            // a scale of 0.25 and a size of 100x50.
            double scale = Math.Min((double)box.Width / width, (double)box.Height / height);
            // Rounding a tiny side could give zero, so each side is kept at least one pixel.
            size.Width = Math.Max(1, (int)Math.Round(width * scale));
            size.Height = Math.Max(1, (int)Math.Round(height * scale));
        }
    }
}
