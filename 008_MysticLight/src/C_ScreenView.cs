using System;
using System.Windows;

namespace Mystic_Light
{
    /// <summary>
    /// Fits a window that is laid out for a design size to the screen's work area.
    /// </summary>
    internal static class C_ScreenView
    {
        internal static double ActualWidth => SystemParameters.WorkArea.Width;
        internal static double ActualHeight => SystemParameters.WorkArea.Height;

        /// <summary>
        /// Scales the design size down to the work area, keeping its aspect ratio, and gives the
        /// window that size.
        /// </summary>
        internal static Size TransferWindowSize(Window window, double DesignWidth, double DesignHeight)
        {
            double scale = Math.Min(1.0, Math.Min(ActualWidth / DesignWidth, ActualHeight / DesignHeight));
            window.Width = DesignWidth * scale;
            window.Height = DesignHeight * scale;
            return new Size(window.Width, window.Height);
        }

        /// <summary>
        /// Centres the window on the work area, moved by the given offsets.
        /// </summary>
        internal static void TransferWindowPostion(Window window, double OffsetX, double OffsetY)
        {
            window.Left = SystemParameters.WorkArea.Left + (ActualWidth - window.Width) / 2 + OffsetX;
            window.Top = SystemParameters.WorkArea.Top + (ActualHeight - window.Height) / 2 + OffsetY;
        }
    }
}
