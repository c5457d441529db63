// Stand-in for Managed DirectX's Microsoft.DirectX.Direct3D, which no package registry serves.
// It is not a graphics device: it holds only the members the launcher calls, and reports the
// screen that Windows Forms sees, with the common display modes that fit on it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.DirectX.Direct3D
{
    public enum Format
    {
        R5G6B5 = 23,
        X8R8G8B8 = 22
    }

    public enum DeviceType
    {
        Hardware = 1
    }

    public struct DisplayMode
    {
        public int Width;
        public int Height;
        public int RefreshRate;
        public Format Format;

        public DisplayMode(int width, int height, int refreshRate, Format format)
        {
            Width = width;
            Height = height;
            RefreshRate = refreshRate;
            Format = format;
        }
    }

    public struct Caps
    {
        public Version PixelShaderVersion;
    }

    public class AdapterInformation
    {
        private static readonly Size[] CommonSizes =
        {
            new Size(800, 600), new Size(1024, 768), new Size(1280, 720), new Size(1280, 1024),
            new Size(1366, 768), new Size(1600, 900), new Size(1920, 1080), new Size(2560, 1440)
        };

        public DisplayMode CurrentDisplayMode
        {
            get
            {
                Size screen = Screen.PrimaryScreen.Bounds.Size;
                return new DisplayMode(screen.Width, screen.Height, 60, Format.X8R8G8B8);
            }
        }

        // Each size comes at two refresh rates and in two formats, as an adapter lists them.
        public List<DisplayMode> SupportedDisplayModes
        {
            get
            {
                var modes = new List<DisplayMode>();
                Size screen = Screen.PrimaryScreen.Bounds.Size;
                foreach (Size size in CommonSizes)
                {
                    if (size.Width <= screen.Width && size.Height <= screen.Height)
                    {
                        modes.Add(new DisplayMode(size.Width, size.Height, 60, Format.R5G6B5));
                        modes.Add(new DisplayMode(size.Width, size.Height, 60, Format.X8R8G8B8));
                        modes.Add(new DisplayMode(size.Width, size.Height, 75, Format.X8R8G8B8));
                    }
                }
                return modes;
            }
        }
    }

    public static class Manager
    {
        public static readonly AdapterInformation[] Adapters = { new AdapterInformation() };

        public static Caps GetDeviceCaps(int adapter, DeviceType deviceType)
        {
            return new Caps { PixelShaderVersion = new Version(3, 0) };
        }
    }
}
